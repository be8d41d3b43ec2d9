/*
 * Raises the attached Image's alpha at speed per unscaled second and wraps it back to min once it
 * passes max, producing a repeating glow.
 */
using UnityEngine;
using UnityEngine.UI;

public class Glow_Blink : MonoBehaviour, IManagedUpdated {

    private Image image;
    private Color color;
    [SerializeField] private float speed = 0.4f;
    [SerializeField] private float min = 0.5f;
    [SerializeField] private float max = 0.8f;

    private void OnEnable() {
        ManagedUpdate.Instance.Register(this);
        // The Image is fetched again on every enable, after registering.
        image = gameObject.GetComponent<Image>();
    }
    
    private void OnDisable() {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate() {
        color = image.color;
        color.a += Time.unscaledDeltaTime * speed;
        // With speed 0.4, rising from 0.5 to 0.8 takes 0.75 s.
        if (color.a > max) {
            color.a = min;
        }
        image.color = color;

    }
}
