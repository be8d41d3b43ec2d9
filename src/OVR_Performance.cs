/*
 * Sets Oculus CPU and GPU performance levels along with 4x anti-aliasing, applying the medium
 * profile on Awake; the other profiles are public so callers can switch.
 */
using UnityEngine;

public class OVR_Performance : MonoBehaviour {

    OVR_Performance ovrPerformance;

    void Awake()
    {
        ovrPerformance = this;

        MedProfile();
    }

    public void HighProfile()
    {
        OVRPlugin.cpuLevel = 3;
        OVRPlugin.gpuLevel = 3;

        QualitySettings.antiAliasing = 4;
    }

    public void MedProfile()
    {
        OVRPlugin.cpuLevel = 2;
        OVRPlugin.gpuLevel = 2;

        QualitySettings.antiAliasing = 4;
    }

    public void LowProfile()
    {
        // Level 0 is the lowest; high uses 3 and medium 2, and anti-aliasing stays at 4 in all
        // three profiles.
        OVRPlugin.cpuLevel = 0;
        OVRPlugin.gpuLevel = 0;

        QualitySettings.antiAliasing = 4;
    }
}
