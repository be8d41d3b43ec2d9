/*
 * Draws a two-point line from this object to the objective during offline play while the objective
 * is active.
 */
using UnityEngine;

public class Objective_Line : Photon.PunBehaviour, IManagedUpdated
{

    LineRenderer lineRenderer;

    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.enabled = false;
        // Online play disables this component, and the line stays hidden because the renderer was
        // just turned off.
        if (PhotonNetwork.offlineMode == false)
        {
            this.enabled = false;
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

    public void ManageUpdate()
    {
        if (Map_Refresh.mapRefresh.objective.activeSelf == true)
        {
            lineRenderer.enabled = true;

            // Both ends are refreshed on every managed update so the line follows moving
            // endpoints.
            lineRenderer.SetPosition(0, this.transform.position);
            lineRenderer.SetPosition(1,Map_Refresh.mapRefresh.objective.transform.position);
        }
        else
        {
            lineRenderer.enabled = false;
        }
    }
}
