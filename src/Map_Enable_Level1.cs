/*
 * Nineteen seconds after being enabled, it marks the first campaign entry completed, saves the
 * score and opens the single-player menu. Disabling the object before then cancels the pending
 * call.
 */
using UnityEngine;

public class Map_Enable_Level1 : MonoBehaviour
{
    float delay = 19f;
    private void OnEnable() 
    {
        Invoke("Action",delay);
    }

    void Action()
    {
        SinglePlayer_Score.singlePlayer_Score.CampaignScore_Completed[0] = true;
        SinglePlayer_Score.singlePlayer_Score.Save();
        PhotonNetworkManager.photonNetworkManager.SingleMenu();
    }

    private void OnDisable() 
    {
        CancelInvoke("Action");
    }
}
