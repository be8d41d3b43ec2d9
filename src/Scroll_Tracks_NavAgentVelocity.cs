/*
 * Scrolls the main texture along v at the NavMeshAgent's speed times multiplier, starting again
 * from offset 0 on each enable.
 */
using UnityEngine;
using UnityEngine.AI;

public class Scroll_Tracks_NavAgentVelocity : MonoBehaviour, IManagedUpdated
{
    public NavMeshAgent navMeshAgent;

    private Renderer myrenderer;

    [SerializeField]
    private Material materialName;

    private float offset;

    public float multiplier = 1f;

    private void OnEnable()
    {
        myrenderer = GetComponent<Renderer>();
        offset = 0f;
        ManagedUpdate.Instance.Register(this);
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate()
    {
        // Uses the speed rather than a signed velocity, so the texture scrolls the same way
        // whichever direction the agent moves.
        offset -= Time.deltaTime * navMeshAgent.velocity.magnitude * multiplier;
        myrenderer.material.SetTextureOffset("_MainTex", new Vector2(0f, offset));
    }
}
