/*
 * Counts frames and unscaled time across managed updates and, about every half second, writes the
 * average frame rate to a Text, coloured by how close it is to 60. Pressing F toggles between
 * showing the figure and clearing the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS_Counter_NEW : MonoBehaviour, IManagedUpdated {

    public Text text;
    public bool show;

    private const int targetFPS = 60;
    private const float updateInterval = 0.5f;
    private int framesCount;
    private float framesTime;

    private void Start() {

        if (text == null) {
            text = GetComponent<Text>();
        }
    }

    private void OnEnable() {
        ManagedUpdate.Instance.Register(this);
    }
    
    private void OnDisable() {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate() {
        if (Input.GetKeyDown(KeyCode.F)) {
            show = !show;
        }
        framesCount++;
        framesTime += Time.unscaledDeltaTime;
        // Averages over a window just over 0.5 s: for example, 31 frames in 0.51 s gives about
        // 60.78 FPS. The counters reset even when hidden or when there is no Text.
        if (framesTime > updateInterval) {
            if (text != null) {
                if (show) {
                    float fps = framesCount / framesTime;
                    text.text = string.Format("{0:F2} FPS", fps);
                    // Green above 55, yellow above 30 (half of targetFPS), red otherwise.
                    text.color = fps > 55f ? Color.green :
                        fps > targetFPS * 0.5f ? Color.yellow : Color.red;
                }
                else {
                    text.text = string.Empty;
                }
            }
            framesCount = 0;
            framesTime = 0;
        }
    }
}
