/*
 * A pointer-driven image button. Pointer enter plays the highlight beep and shows the highlighted
 * sprite, and pointer leave restores the enabled sprite. OnEnable caches the Image and, when
 * interactive is false, shows the disabled sprite and stops the image from catching raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRButton : MonoBehaviour
{
    [SerializeField]
    Sprite enabledImage;
    [SerializeField]
    Sprite disabledImage;
    [SerializeField]
    Sprite highlightedImage;
    Image image;
    public bool selected;
    public bool interactive = true;

    void OnEnable()
    {
        // The pointer handlers use this cached Image, so OnEnable has to run before them.
        image = GetComponent<Image>();
        if (!interactive)
        {
            image.sprite = disabledImage;
            image.raycastTarget = false;
        }
        else
        {
            // The interactive path re-enables raycasts but leaves the current sprite as it is.
            image.raycastTarget = true;
        }
    }

    public void PointerEnter()
    {
        Debug.Log("Enter");
        // This relies on UI_Sounds.uiSounds having been set by that component's Awake.
        UI_Sounds.uiSounds.Highlight();
        image.sprite = highlightedImage;
    }

    public void PointerLeave()
    {
        Debug.Log("Leave");
        image.sprite = enabledImage;
    }
}
