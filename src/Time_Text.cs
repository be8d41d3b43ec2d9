/*
 * Refreshes a HUD text once a second with elapsed time, the goal time and kills, or with match
 * time and the leader, depending on the connection mode. Stage data comes from
 * Stage_Clear.stageClear, and multiplayer data from PhotonNetworkManager and ScoreExtensions.
 */
using UnityEngine;
using UnityEngine.UI;

public class Time_Text : MonoBehaviour
{
    Text text;
    [SerializeField]
    Text leader;

    PhotonPlayer leadPlayer;

    void Awake()
    {
        text = GetComponent<Text>();
    }

    void OnEnable()
    {
        // The direct call and the zero-delay InvokeRepeating both update at once, and after that
        // the text changes every second.
        IntervalUpdate();
        InvokeRepeating(StaticStrings.Strings.IntervalUpdate, 0, 1);
    }
    void IntervalUpdate()
    {
        if (PhotonNetworkManager.ConnectionMode == PhotonNetworkManager.Mode.SinglePlayer)
        {
            // Formats seconds as m:ss. For example, 125.7 s gives minutes 2 and seconds 5, shown
            // as "2:05", and the default timetarget of 180 shows as "3:00".
            int minutes = Mathf.FloorToInt(Stage_Clear.stageClear.time / 60f);
            int seconds = Mathf.FloorToInt(Stage_Clear.stageClear.time - minutes * 60);
            string timeString = string.Format("{0:0}:{1:00}", minutes, seconds);
            minutes = Mathf.FloorToInt(Stage_Clear.stageClear.timetarget / 60f);
            seconds = Mathf.FloorToInt(Stage_Clear.stageClear.timetarget - minutes * 60);
            string timeGoalString = string.Format("{0:0}:{1:00}", minutes, seconds);
            text.text = timeString + "\n" + timeGoalString + "\n" + Stage_Clear.stageClear.killedEnemies;
            leader.text = string.Empty;
        }

        // The three mode checks are independent, so a mode not listed leaves the texts as they
        // were.
        if (PhotonNetworkManager.ConnectionMode == PhotonNetworkManager.Mode.MultiPlayer)
        {
            int minutes = Mathf.FloorToInt(PhotonNetworkManager.photonNetworkManager.matchTime / 60f);
            int seconds = Mathf.FloorToInt(PhotonNetworkManager.photonNetworkManager.matchTime - minutes * 60);
            string timeString = string.Format("{0:0}:{1:00}", minutes, seconds);
            text.text = timeString + "\n\n";
            leadPlayer = ScoreExtensions.GetLeader();
            // Clears the leader text when ScoreExtensions finds no leader.
            if (leadPlayer != null)
            {
                leader.text = ScoreExtensions.ShortUserName(leadPlayer.NickName);
            }
            else
            {
                leader.text = string.Empty;
            }
        }
        
        if (PhotonNetworkManager.ConnectionMode == PhotonNetworkManager.Mode.Endless)
        {
            int minutes = Mathf.FloorToInt(Stage_Clear.stageClear.time / 60f);
            int seconds = Mathf.FloorToInt(Stage_Clear.stageClear.time - minutes * 60);
            string timeString = string.Format("{0:0}:{1:00}", minutes, seconds);            
            text.text = timeString + "\n"+ Stage_Clear.stageClear.killedEnemies + "\n" + Stage_Clear.endLessBest;
            leader.text = string.Empty;           
        }
    }

    void OnDisable()
    {
        // Stops the repeating call so a hidden HUD does not keep formatting text.
        CancelInvoke(StaticStrings.Strings.IntervalUpdate);
    }




}
