// Stand-in for the Oculus OVR utilities' OVRPlugin and OVRManager (the headset runtime is not available here): the
// performance levels and the multi-resolution setting the game writes, kept as plain settings.
using UnityEngine;

public static class OVRPlugin
{
    public static int cpuLevel { get; set; } = 2;
    public static int gpuLevel { get; set; } = 2;

    static void HostReset()
    {
        cpuLevel = 2;
        gpuLevel = 2;
    }
}

public class OVRManager : MonoBehaviour
{
    public enum TiledMultiResLevel { Off, LMSHigh }

    /// <summary>The same setting as OVRPlugin.cpuLevel.</summary>
    public static int cpuLevel { get { return OVRPlugin.cpuLevel; } set { OVRPlugin.cpuLevel = value; } }
    public static int gpuLevel { get { return OVRPlugin.gpuLevel; } set { OVRPlugin.gpuLevel = value; } }
    public static TiledMultiResLevel tiledMultiResLevel { get; set; }

    static void HostReset()
    {
        tiledMultiResLevel = TiledMultiResLevel.Off;
    }
}
