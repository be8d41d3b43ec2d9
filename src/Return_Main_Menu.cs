using UnityEngine;

/// <summary>
/// Registers with the managed update loop but does no per-frame work.
/// </summary>
public class Return_Main_Menu : MonoBehaviour, IManagedUpdated
{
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
    }
}
