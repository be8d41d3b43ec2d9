/*
 * Shows a message panel that grows from zero scale to its authored scale, stays for showTime
 * seconds, then collapses and disables itself. Info and InfoPause set the text, turn literal
 * backslash-n pairs into line breaks and restart the growth. LateUpdate animates in unscaled time,
 * so the panel works while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class Information : MonoBehaviour {

    public static Information information;
    Text          text;
    [SerializeField] private RectTransform rectTransform;
    private Vector3 size;

    private Vector3 collapsedScale = new Vector3(0,0,0);
    private bool infoEnabled;
    private float finishTime;
    [SerializeField] private float showTime;
    private Image imageBG;

    private void Awake() {
        size = rectTransform.localScale;
        imageBG = rectTransform.GetComponent<Image>();
        text = GetComponent<Text>();
        infoEnabled = false;
        information = this;
    }

    private void Start() {
        rectTransform.localScale = collapsedScale;
        enabled = true;
    }

    public void Info(string infoText) {
        // Empty text hides the background and clears the text without starting the animation.
        if (infoText == string.Empty) {
            imageBG.enabled = false;
            text.text       = infoText;
            return;
        }
        enabled          = true;
        imageBG.enabled = true;
        infoText         = infoText.Replace("\\n", "\n");
        rectTransform.localScale = collapsedScale;
        text.text        = infoText;
        infoEnabled      = true;
    }

    /// <summary>
    /// Like Info, but the background image's state is left unchanged and empty text gets no special
    /// handling.
    /// </summary>
    public void InfoPause(string infoText) {
        enabled = true;
        infoText         = infoText.Replace("\\n", "\n");
        infoEnabled      = true;
        rectTransform.localScale = collapsedScale;
        text.text        = infoText;
    }

    private void Activate() {

    }
    
    private void LateUpdate() {
        if (infoEnabled) {
            rectTransform.localScale = Vector3.Lerp(rectTransform.localScale, size, Time.unscaledDeltaTime * 10);
        }
        // Vector3 equality is approximate, so the growth ends once the lerp comes very close to
        // the target size, and the hold timer starts then.
        if (infoEnabled && rectTransform.localScale == size) {
            infoEnabled = false;
            finishTime  = Time.unscaledTime;
        }
        // Skipped while growing; after Start, finishTime is zero, so the panel first closes once
        // showTime has passed since startup.
        if (!infoEnabled && (Time.unscaledTime > finishTime + showTime)) {
            Deactivate();
        }
    }

    private void Deactivate() {
        rectTransform.localScale = collapsedScale;
        enabled = false;
    }
}
