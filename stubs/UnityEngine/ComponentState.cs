// Engine support for the stand-in components (not Unity API): clears their static state (physics contacts and gravity,
// renderer visibility, fog settings); Engine.Reset calls it between tests.
namespace UnityEngine
{
    internal static class ComponentState
    {
        internal static void Reset()
        {
            Physics.ResetState();
            Renderer.ResetState();
            RenderSettings.ResetState();
        }
    }
}
