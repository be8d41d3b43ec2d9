/*
 * Every five seconds, rebuilds the network manager's shared name and score arrays from the room's
 * player list. It then shows the first four entries, followed by the ping, in this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player_List : MonoBehaviour
{
  private Text text;
  private string playerInfo;
  private const float updateInterval = 0.5f;
  private string returnCode = "\n";
  private string longReturnCode = "         ";

  // Use this for initialization
  private void Start()
  {
    text = GetComponent<Text>();
    // The method is invoked by name through this constant, which must match UpdateList. The first
    // call happens at once, then every 5 seconds.
    InvokeRepeating(StaticStrings.Strings.UpdateList, 0f, 5f);
  }

  private void UpdateList()
  {
    // Clearing every slot first leaves the slots of departed players empty instead of stale.
    for (int i = 0; i < PhotonNetworkManager.photonNetworkManager.multiplayers.Length; i++)
    {
      PhotonNetworkManager.photonNetworkManager.multiplayers[i] = string.Empty;
      PhotonNetworkManager.photonNetworkManager.multiplayerScores[i] = string.Empty;
    }

    for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
    {
      // Slots are filled in player-list order, so the arrays must be at least as long as the list.
      PhotonNetworkManager.photonNetworkManager.multiplayers[i] = PhotonNetwork.playerList[i].NickName.ShortUserName();
      PhotonNetworkManager.photonNetworkManager.multiplayerScores[i] = " Score: " + PhotonNetwork.playerList[i].GetScore().ToString();
    }

    // Only slots 0 to 3 are shown, so the arrays need at least four entries. D3 pads the ping, so
    // 42 becomes 042.
    text.text = PhotonNetworkManager.photonNetworkManager.multiplayers[0] + returnCode +  
                PhotonNetworkManager.photonNetworkManager.multiplayerScores[0] + returnCode +  
                PhotonNetworkManager.photonNetworkManager.multiplayers[1] + returnCode +  
                PhotonNetworkManager.photonNetworkManager.multiplayerScores[1] + returnCode +  
                PhotonNetworkManager.photonNetworkManager.multiplayers[2] + returnCode +  
                PhotonNetworkManager.photonNetworkManager.multiplayerScores[2] + returnCode +  
                PhotonNetworkManager.photonNetworkManager.multiplayers[3] + returnCode +   
                PhotonNetworkManager.photonNetworkManager.multiplayerScores[3] + returnCode +   
                returnCode + longReturnCode + PhotonNetwork.GetPing().ToString("D3") ;
  }

}
