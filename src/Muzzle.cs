/*
 * Hides a muzzle flash renderer about 0.1 seconds after something turns it on.
 */
using UnityEngine;

public class Muzzle : MonoBehaviour, IManagedUpdated {

    Renderer myRenderer;

    void Awake()
    {
        myRenderer = GetComponent<Renderer>();
    }

    public void ManageUpdate()
    {
        // Each frame the renderer stays on queues another delayed call; the first one to fire
        // hides the renderer, and the later ones set it off again.
        if (myRenderer.enabled == true)
        {
            Invoke("DisableRenderer", 0.1f);
        }
    }

    private void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    void DisableRenderer()
    {
        myRenderer.enabled = false;
    }
}
