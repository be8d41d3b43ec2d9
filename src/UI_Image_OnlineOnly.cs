/*
 * Each time the object is enabled, the attached Image is hidden when Photon is in offline mode and
 * shown otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Image_OnlineOnly : MonoBehaviour
{

    // Use this for initialization
    void OnEnable()
    {
        if (PhotonNetwork.offlineMode)
        {
            this.GetComponent<Image>().enabled = false;
        }
        else
        {
            this.GetComponent<Image>().enabled = true;
        }
    }
}
