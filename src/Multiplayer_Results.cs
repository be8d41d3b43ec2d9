/*
 * On enable, hides all four result banners and then shows exactly one. In multiplayer it shows a
 * draw when there is no leader, a win when the local player is the leader, and a loss otherwise;
 * any other mode shows level cleared.
 */
using UnityEngine;

public partial class Multiplayer_Results : MonoBehaviour {

    [SerializeField]
    GameObject levelCleared, youWon, youLost, matchDraw;

    void OnEnable()
    {
        levelCleared.SetActive(false);
        youWon.SetActive(false);
        youLost.SetActive(false);
        matchDraw.SetActive(false);

        if(PhotonNetworkManager.ConnectionMode == PhotonNetworkManager.Mode.MultiPlayer)
        {
            PhotonPlayer leader = null;
            leader = ScoreExtensions.GetLeader();

            if (leader == null)
            {
                matchDraw.SetActive(true);
            }
            else if (PhotonNetwork.player == leader)
            {
                youWon.SetActive(true);
            }
            else
            {
                youLost.SetActive(true);
            }
        }
        else
        {
            levelCleared.SetActive(true);
        }
    }
}
