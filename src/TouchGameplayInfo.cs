/*
 * Shows touch HUD texts that refresh once a second. Offline, it shows the stage time and kills
 * (with the endless best in Endless mode). Online, it shows match time and the leader's nickname.
 * OnEnable chooses which texts are visible by offline mode, and IntervalUpdate fills them by the
 * same test.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchGameplayInfo : MonoBehaviour
{
    [SerializeField]
    private Text timeRemainingText;

    [SerializeField]
    private Text scoreText;

    [SerializeField]
    private Text leaderText;

    PhotonPlayer leadPlayer;

    void Awake()
    {
    }

    void OnEnable()
    {
        // The direct call and the zero-delay InvokeRepeating both refresh immediately.
        // IntervalUpdate must keep its name because it is invoked by that string.
        IntervalUpdate();
        InvokeRepeating(StaticStrings.Strings.IntervalUpdate, 0, 1);
        // Offline hides the leader line. Online hides the kill line, since IntervalUpdate never
        // writes scoreText there.
        if (PhotonNetwork.offlineMode)
        {
            leaderText.gameObject.SetActive(false);
            scoreText.gameObject.SetActive(true);
            timeRemainingText.gameObject.SetActive(true);
        }
        else
        {
            leaderText.gameObject.SetActive(true);
            scoreText.gameObject.SetActive(false);
            timeRemainingText.gameObject.SetActive(true);
        }
    }
    void IntervalUpdate()
    {
        if (PhotonNetwork.offlineMode)
        {
            // Converts elapsed seconds to m:ss. For example, 65.9 s gives minutes 1 and seconds 5,
            // shown as "1:05".
            int minutes = Mathf.FloorToInt(Stage_Clear.stageClear.time / 60f);
            int seconds = Mathf.FloorToInt(Stage_Clear.stageClear.time - minutes * 60);
            string timeString = string.Format("{0:0}:{1:00}", minutes, seconds);
            minutes = Mathf.FloorToInt(Stage_Clear.stageClear.timetarget / 60f);
            seconds = Mathf.FloorToInt(Stage_Clear.stageClear.timetarget - minutes * 60);
            string timeGoalString = string.Format("{0:0}:{1:00}", minutes, seconds);
            timeRemainingText.text = "Time: " + timeString;
            if (PhotonNetworkManager.ConnectionMode == PhotonNetworkManager.Mode.Endless)
            {
                scoreText.text = "Kills: " + Stage_Clear.stageClear.killedEnemies.ToString() + "  Best: " + Stage_Clear.endLessBest;
            }
            else
            {
                scoreText.text = "Kills: " + Stage_Clear.stageClear.killedEnemies.ToString();
            }
        }
        else
        {
            int minutes = Mathf.FloorToInt(PhotonNetworkManager.photonNetworkManager.matchTime / 60f);
            int seconds = Mathf.FloorToInt(PhotonNetworkManager.photonNetworkManager.matchTime - minutes * 60);
            string timeString = string.Format("{0:0}:{1:00}", minutes, seconds);
            timeRemainingText.text = "Time: " + timeString;
            // Before the match starts, leadPlayer is not refreshed, so the leader from an earlier
            // tick, if any, stays on screen.
            if (PhotonNetworkManager.photonNetworkManager.matchStarted)
            {
                leadPlayer = ScoreExtensions.GetLeader();
            }
            if (leadPlayer != null)
            {
                leaderText.text = "Leader: " + leadPlayer.NickName;
            }
            else
            {
                leaderText.text = string.Empty;
            }
        }

    }

    void OnDisable()
    {
        // Cancels the once-a-second refresh started in OnEnable.
        CancelInvoke(StaticStrings.Strings.IntervalUpdate);
    }






}
