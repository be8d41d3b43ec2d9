/*
 * Drives one stage button on the campaign UI from the saved SinglePlayer_Score data. It unlocks
 * the button, shows medal icons and the best score, and on hover highlights the stage on the
 * Island. mapType and menuType buttons skip the score text and the colour changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage_Status : MonoBehaviour
{
    [SerializeField]
    int level;
    [SerializeField]
    int enableLevel;
    
    public Image CampaignScore_Completed;    
    public Image CampaignScore_TimeLimit;    
    public Image CampaignScore_NoRespawn;    
    public Image CampaignScore_Perfect;    
    public Text CampaignScore_Score;
    

    Sprite_Scale_On_Enable spriteScaleEnable;
    Button button;
    [SerializeField]
    Color selectedColor;
    [SerializeField]
    Color deSelectedColor;
    [SerializeField]
    bool mapType;
    [SerializeField]
    bool menuType;



    void Awake()
    {
        button = GetComponent<Button>();
    }

    public void OnEnable()
    {
        // Resets the island highlight and the icon colours before the data check, so this runs
        // even when no score data exists yet.
        PointerExit();
        if (SinglePlayer_Score.singlePlayer_Score == null)
        {
            return;
        }
        // The button unlocks when the stage at enableLevel is completed, which can differ from
        // this button's own level.
        GetComponent<Button>().interactable = SinglePlayer_Score.singlePlayer_Score.CampaignScore_Completed[enableLevel];

        // Only the Completed image is null-checked, so the other three icons must be assigned
        // whenever it is.
        if (CampaignScore_Completed != null)
        {
            CampaignScore_Completed.enabled = SinglePlayer_Score.singlePlayer_Score.CampaignScore_Completed[level];
            CampaignScore_NoRespawn.enabled = SinglePlayer_Score.singlePlayer_Score.CampaignScore_NoRespawn[level];
            CampaignScore_TimeLimit.enabled = SinglePlayer_Score.singlePlayer_Score.CampaignScore_TimeLimit[level];
            CampaignScore_Perfect.enabled = SinglePlayer_Score.singlePlayer_Score.CampaignScore_Perfect[level];
        }
        
        
        if (mapType)
        {
            // On map buttons the Image is shown only while the stage is unlocked.
            if(GetComponent<Button>().interactable)
                GetComponent<Image>().enabled = true;
            else
                GetComponent<Image>().enabled = false;
            return; 
        }
        if (menuType)
        {
            return;
        }

        // A stored score of zero hides the text, though the text is still updated.
        if (SinglePlayer_Score.singlePlayer_Score.CampaignScore_Score[level] == 0)
        {
            CampaignScore_Score.enabled = false;
        }
        else
            CampaignScore_Score.enabled = true;
        CampaignScore_Score.text = SinglePlayer_Score.singlePlayer_Score.CampaignScore_Score[level].ToString();
        
        
    }

    public void PointerEnter()
    {
        // Locked buttons neither highlight the island nor play the hover sound.
        if (button.interactable)
        {
            if (Island.instance != null)
            {
                Island.instance.HighlightStage(level);
            }
            UI_Sounds.uiSounds.Highlight();
        }
        if (mapType)
        {
            return;
        }
        if (menuType)
        {
            return;
        }

        // As coded, hovering applies deSelectedColor and PointerExit restores selectedColor.
        CampaignScore_Completed.color = deSelectedColor;
        CampaignScore_NoRespawn.color = deSelectedColor;
        CampaignScore_TimeLimit.color = deSelectedColor;
        CampaignScore_Perfect.color = deSelectedColor;
        CampaignScore_Score.color = deSelectedColor;

    }
    public void PointerExit()
    {
        if (Island.instance != null)
        {
            // Passing 0 to HighlightStage is the value this code uses when no stage is hovered.
            Island.instance.HighlightStage(0);
        }
        if (mapType)
        {
            return;
        }
        if (menuType)
        {
            return;
        }
        CampaignScore_Completed.color = selectedColor;
        CampaignScore_NoRespawn.color = selectedColor;
        CampaignScore_TimeLimit.color = selectedColor;
        CampaignScore_Perfect.color = selectedColor;
        CampaignScore_Score.color = selectedColor;
    }
}
