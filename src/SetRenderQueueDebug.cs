/*
 * Applies m_queues to the renderer's materials by index, as SetRenderQueue does, but on every
 * managed update. Edits to the array while playing therefore take effect at once.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueueDebug")]
public class SetRenderQueueDebug : MonoBehaviour, IManagedUpdated
{
    [SerializeField]
    protected int[] m_queues = new int[1]
    {
        3000
    };

    private void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate()
    {
        Material[] materials = GetComponent<Renderer>().materials;
        for (int i = 0; i < materials.Length && i < m_queues.Length; i++)
        {
            materials[i].renderQueue = m_queues[i];
        }
    }
}
