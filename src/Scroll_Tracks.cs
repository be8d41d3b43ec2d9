/*
 * Scrolls the renderer's main texture along v each managed update, by the linked
 * MechPlayerController's velocity times multiplier.
 */
using UnityEngine;

public class Scroll_Tracks : MonoBehaviour, IManagedUpdated
{
    public MechPlayerController mechPlayerController;

    [SerializeField]
    private Material materialName;

    private float offset;

    public float multiplier = 1f;

    private void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    private void Start()
    {
        // Renderer.material returns this renderer's own material instance, so the scroll leaves
        // other objects that share the asset untouched; it also replaces any value set in the
        // inspector.
        materialName = base.gameObject.GetComponent<Renderer>().material;
        offset = 0f;
    }

    public void ManageUpdate()
    {
        offset -= Time.deltaTime * mechPlayerController.velocity * multiplier;
        materialName.SetTextureOffset("_MainTex", new Vector2(0f, offset));
    }
}
