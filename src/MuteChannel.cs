/*
 * Mirrors an on/off switch onto an exposed AudioMixer parameter, once on enable and then on every
 * managed update.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MuteChannel : MonoBehaviour, IManagedUpdated
{
    [SerializeField]
    AudioMixer audioMixer;

    [SerializeField]
    string channelName = "FX_Volume";

    UI_ON_OFF switchUI;

    bool channelEnabled;

    void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);

        // Fetched before CheckValue because that call reads it.
        switchUI = GetComponent<UI_ON_OFF>();

        CheckValue();
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate()
    {
        CheckValue();
    }

    void CheckValue()
    {
        // A false switch value sets the channel to 0 dB, full level; true sets -80 dB, the mixer's
        // floor, which silences it.
        if (switchUI.value == false)
        {
            audioMixer.SetFloat(channelName, 0);
        }
        else
        {
            audioMixer.SetFloat(channelName, -80);
        }
    }
}
