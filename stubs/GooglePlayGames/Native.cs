// Stand-in for Google Play Games' native wrapper types (compile-only): what src's SDK fragments
// (GetCaptureCapabilitiesResponse.cs, IClientImpl.cs, TokenClient.cs) name. There is no native Play Games library
// here, so the video calls answer with an internal error and no data.
using System;
using System.Runtime.InteropServices;

namespace GooglePlayGames.Native.Cwrapper
{
    public static class Types
    {
    }

    public static class CommonErrorStatus
    {
        public enum ResponseStatus
        {
            ErrorInternal = -2
        }
    }

    public static class VideoManager
    {
        public static void VideoManager_GetCaptureCapabilitiesResponse_Dispose(HandleRef self)
        {
        }

        public static CommonErrorStatus.ResponseStatus VideoManager_GetCaptureCapabilitiesResponse_GetStatus(HandleRef self)
        {
            return CommonErrorStatus.ResponseStatus.ErrorInternal;
        }

        public static IntPtr VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(HandleRef self)
        {
            return IntPtr.Zero;
        }
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public abstract class BaseReferenceHolder
    {
        private readonly HandleRef selfPointer;

        protected BaseReferenceHolder(IntPtr pointer)
        {
            selfPointer = new HandleRef(this, pointer);
        }

        protected abstract void CallDispose(HandleRef selfPointer);

        protected HandleRef SelfPtr()
        {
            return selfPointer;
        }
    }

    public class NativeVideoCapabilities
    {
        private NativeVideoCapabilities()
        {
        }

        public static NativeVideoCapabilities FromPointer(IntPtr pointer)
        {
            return pointer == IntPtr.Zero ? null : new NativeVideoCapabilities();
        }
    }

    public class PlatformConfiguration
    {
    }
}
