/*
 * Restores the saved quality level on enable and applies it through ChangeQuality, which also
 * saves the level and disables the matching button. It then sets OVRManager performance options.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenderQualitySwitch : MonoBehaviour
{
    [SerializeField]
    private Button highestButton;

    [SerializeField]
    private Button highButton;

    [SerializeField]
    private Button medButton;

    [SerializeField]
    private Button lowButton;

    [SerializeField]
    private int quality;

    private void OnEnable()
    {
        quality = PlayerPrefs.GetInt("Quality");
        // PlayerPrefs.GetInt gives 0 for a missing key, so a first run, or a stored 0, starts at
        // level 3.
        if (quality == 0)
        {
            quality = 3;
        }
        ChangeQuality(quality);
        // On the device matching IsOculusGo, only the tiled multi-res level is set; on other
        // devices the CPU and GPU levels are both set to 2.
        if (IsOculusGo)
        {
            OVRManager.tiledMultiResLevel = OVRManager.TiledMultiResLevel.LMSHigh;
        }
        else
        {
            OVRManager.cpuLevel = 2;
            OVRManager.gpuLevel = 2;
        }
    }

    private bool IsOculusGo => SystemInfo.deviceModel == "Oculus Pacific";

    /// <summary>
    /// Levels 1 to 4 are low, medium, high and highest; the chosen level's button is the one that
    /// cannot be pressed.
    /// </summary>
    public void ChangeQuality(int requestedQuality)
    {
        quality = requestedQuality;
        QualitySettings.SetQualityLevel(quality);
        PlayerPrefs.SetInt("Quality", quality);
        lowButton.interactable = quality != 1;
        medButton.interactable = quality != 2;
        highButton.interactable = quality != 3;
        highestButton.interactable = quality != 4;
    }
}
