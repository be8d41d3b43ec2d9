/*
 * Bobs the object vertically on a sine wave while its renderer is visible to a camera, leaving
 * local x and z untouched.
 */
using UnityEngine;

public class Flyer_Animation : MonoBehaviour, IManagedUpdated {

    private Renderer myRenderer;
    private Transform myTransform;

    [SerializeField] private float speed = 1;
    [SerializeField] private float value1;
    [SerializeField] private float value2;

    private void Awake() {
        myRenderer = GetComponent<Renderer>();
        myTransform = GetComponent<Transform>();
    }

    private void OnEnable() {
        ManagedUpdate.Instance.Register(this);
    }
    
    private void OnDisable() {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate() {
        // Off-screen objects skip the position update.
        if (myRenderer.isVisible) {
            // Height is value2 plus value1 times sin(time × speed), so value1 0.5 and value2 2
            // swing it between 1.5 and 2.5.
            myTransform.localPosition = new Vector3(myTransform.localPosition.x, Mathf.Sin(Time.time * speed) * value1 + value2, myTransform.localPosition.z);
        }
    }
}
