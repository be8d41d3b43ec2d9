using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level-clear panel: the cleared stage's medals and best score, as its level button shows them.
/// </summary>
public class Level_Clear_Results : MonoBehaviour
{
    public static Level_Clear_Results instance;

    [SerializeField]
    private Image completed, noRespawn, timeLimit, perfect;

    [SerializeField]
    private Text score;

    private void Awake()
    {
        instance = this;
    }

    public void UpdateIcons()
    {
        int stage = Stage_Clear.stageClear.currentStage;
        SinglePlayer_Score results = SinglePlayer_Score.singlePlayer_Score;
        completed.enabled = results.CampaignScore_Completed[stage];
        noRespawn.enabled = results.CampaignScore_NoRespawn[stage];
        timeLimit.enabled = results.CampaignScore_TimeLimit[stage];
        perfect.enabled = results.CampaignScore_Perfect[stage];
        score.text = results.CampaignScore_Score[stage].ToString();
    }
}
