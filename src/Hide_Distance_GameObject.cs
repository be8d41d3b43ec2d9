/*
 * Each managed update measures distance from the shared CustomShaders section point, deactivating
 * the listed objects when beyond the culling offset and reactivating them within it.
 */
using UnityEngine;

public partial class Hide_Distance_GameObject : MonoBehaviour, IManagedUpdated {

    [SerializeField] private float dist;
    [SerializeField] private GameObject[] gameObjects;
    
    private void OnEnable() {
        ManagedUpdate.Instance.Register(this);
    }
    
    private void OnDisable() {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate() {
        // Uses full 3D distance, and dist is serialized, so the latest value shows in the
        // Inspector.
        dist = Vector3.Distance(CustomShaders.sectionPoint, transform.position);
        if (dist > CustomShaders.cullingOffset) {
            for (int i = 0; i < gameObjects.Length; i++) {
                gameObjects[i].SetActive(false);
            }
            
        }
        else {
            for (int i = 0; i < gameObjects.Length; i++) {
                gameObjects[i].SetActive(true);
            }
        }
    }
}
