/*
 * Adds a pointer-enter entry to the object's EventTrigger at start so that hovering plays the UI
 * highlight sound, but only while the attached Button is interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Highlight_Noise_UI : MonoBehaviour {

    private Button button;

	private void Start () {
		var trigger = GetComponent<EventTrigger>();
		var entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
		// The cast is needed because EventTrigger callbacks receive BaseEventData.
		entry.callback.AddListener((data) => { OnPointerEnterDelegate((PointerEventData) data);});
		trigger.triggers.Add(entry);
        button = GetComponent<Button>();
    }

    public void OnPointerEnterDelegate(PointerEventData data)
    {
        if (button.interactable) {
            UI_Sounds.uiSounds.Highlight();
        }
    }
}
