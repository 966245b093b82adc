/*
 * Wraps a native capture-capabilities response handle and releases it through the native video
 * manager dispose call. It also reads the status and the video capabilities from the native side.
 * FromPointer turns a zero pointer into null, so callers check for null instead of holding an
 * empty handle.
 */
namespace GooglePlayGames.Native.PInvoke
{
    using System;

    internal class GetCaptureCapabilitiesResponse : BaseReferenceHolder
    {
        internal GetCaptureCapabilitiesResponse(IntPtr selfPointer) : base(selfPointer)
        {
        }

        protected override void CallDispose(System.Runtime.InteropServices.HandleRef selfPointer)
        {
            Cwrapper.VideoManager.VideoManager_GetCaptureCapabilitiesResponse_Dispose(SelfPtr());
        }

        internal Cwrapper.CommonErrorStatus.ResponseStatus GetStatus()
        {
            return Cwrapper.VideoManager.VideoManager_GetCaptureCapabilitiesResponse_GetStatus(SelfPtr());
        }

        internal bool RequestSucceeded()
        {
            // Any status value above zero counts as success; zero and negative values count as
            // failure.
            return GetStatus() > 0;
        }

        internal NativeVideoCapabilities GetData()
        {
            return NativeVideoCapabilities.FromPointer(
                Cwrapper.VideoManager.VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(SelfPtr()));
        }

        internal static GetCaptureCapabilitiesResponse FromPointer(IntPtr pointer)
        {
            if (pointer.Equals(IntPtr.Zero))
            {
                return null;
            }

            return new GetCaptureCapabilitiesResponse(pointer);
        }
    }
}
