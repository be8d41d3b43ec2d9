/*
 * Exposes the most recently awakened instance and its TextMesh through a static field.
 */
using UnityEngine;

public class GearVRRemoteDebug : MonoBehaviour {

    public static GearVRRemoteDebug instance;
    public TextMesh textMesh;

	private void Awake() {
        instance = this;
        textMesh = GetComponent<TextMesh>();
    }
}
