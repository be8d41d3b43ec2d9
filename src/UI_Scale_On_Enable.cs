/*
 * Each time it is enabled, the RectTransform drops to zero scale and Update grows it back toward
 * its Awake scale using unscaled time. The scale snaps to the target once x is within 0.001 of it.
 * OnDisable restores full scale. If controlName is set, holding that CnControls button resets the
 * scale to zero on every frame it is held.
 */
using UnityEngine;
using CnControls;

public class UI_Scale_On_Enable : MonoBehaviour {

    private RectTransform rectTransform;
    Vector3 targetSize;
    [SerializeField]
    string controlName;

    // Use this for initialization
    void Awake () {
        rectTransform = this.GetComponent<RectTransform>();
        targetSize = rectTransform.localScale;
    }
	
    public void OnEnable()
    {
        rectTransform.localScale = new Vector3(0, 0, 0);
    }

    public void OnDisable()
    {
        rectTransform.localScale = targetSize;
    }

    public void Update()
    {
        if (rectTransform.localScale.x < targetSize.x - 0.001f)
        {
            rectTransform.localScale = Vector3.Lerp(rectTransform.localScale, targetSize, Time.unscaledDeltaTime * 5);
        }
        else
        {
            rectTransform.localScale = targetSize;
        }

        if (controlName != string.Empty)
        {
            if (CnInputManager.GetButton(controlName))
            {
                // This resets the scale to zero only; there is no re-registration or other setup.
                OnEnable();
            }
        }
    }
}
