/*
 * On enable, sets each material's render queue from m_queues by index, stopping at the shorter
 * array; the default 3000 is Unity's transparent queue.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
    [SerializeField]
    protected int[] m_queues = new int[1]
    {
        3000
    };

    protected void OnEnable()
    {
        Material[] materials = GetComponent<Renderer>().materials;
        for (int i = 0; i < materials.Length && i < m_queues.Length; i++)
        {
            materials[i].renderQueue = m_queues[i];
        }
    }
}
