/*
 * Copies the inverse of the UI_ON_OFF switch on the same object into the static voiceEnabled. It
 * does this on enable and on every managed update while registered.
 */
using UnityEngine;

public class Voice_EnabledDisable : MonoBehaviour, IManagedUpdated {

    #region Singleton

    public static bool voiceEnabled;

    #endregion Singleton

    #region Private Variables

    UI_ON_OFF switchUI;

    #endregion Private Variables

    #region MonoBehaviour CallBacks

    void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
        // The switch must be fetched before CheckValue, which reads it without a check, so a
        // UI_ON_OFF must sit on the same GameObject.
        switchUI = GetComponent<UI_ON_OFF>();
        CheckValue();
    }

    void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    #endregion MonoBehaviour Callbacks

    #region MonoBehaviour Callbacks

    public void ManageUpdate()
    {
        CheckValue();
    }

    #endregion MonoBehaviour Callbacks

    void CheckValue ()
    {
        // The mapping is inverted: a switch value of true gives voiceEnabled false, and false
        // gives true.
        if (!switchUI.value)
        {
            voiceEnabled = true;
        }
        else
        {
            voiceEnabled = false;
        }
    }
}
