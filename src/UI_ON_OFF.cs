/*
 * A two-button toggle whose bool is stored under the playerPrefValue key. OnEnable reloads the
 * stored bool and reapplies it through Click, so the buttons match the saved state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ON_OFF : MonoBehaviour {

    [SerializeField]
    private Button on;
    [SerializeField]
    private Button off;
    public bool value;
    [SerializeField]
    private string playerPrefValue = "pref";

    public void Click(bool input)
    {
        // The sound is skipped if no UI_Sounds has run its Awake yet.
        if (UI_Sounds.uiSounds != null)
        {
            UI_Sounds.uiSounds.Select();
        }

        // When input is true the on button stays clickable and off is locked, and the reverse when
        // it is false.
        on.interactable = input;
        off.interactable = !input;
        value = input;
        PlayerPrefsX.SetBool(playerPrefValue, value);
    }

    void OnEnable ()
    {
        value = PlayerPrefsX.GetBool(playerPrefValue);
        Click(value);
    }
}
