// Stand-in for Unity's UnityEngine.XR.XRSettings (engine not available here): plain settings.
namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static float eyeTextureResolutionScale { get; set; } = 1f;

        static void HostReset()
        {
            eyeTextureResolutionScale = 1f;
        }
    }
}
