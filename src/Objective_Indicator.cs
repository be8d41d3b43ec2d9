/*
 * Turns a UI arrow toward the objective during offline play and hides it whenever the objective is
 * inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class Objective_Indicator : Photon.PunBehaviour, IManagedUpdated
{

    RectTransform myTransform;
    Image myImage;

    Vector3 forwardVector = new Vector3(0, 1, 0);

    void Start()
    {
        myTransform = GetComponent<RectTransform>();
        myImage = GetComponent<Image>();
        myImage.enabled = false;

        // Online play disables the component, which unregisters it from managed updates, so the
        // arrow only runs in offline mode.
        if(PhotonNetwork.offlineMode == false)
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
        if(Map_Refresh.mapRefresh.objective.activeSelf == true)
        {
            // LookRotation keeps the arrow's forward on world up and turns its up axis toward the
            // objective; e.g. an objective straight along +X points the arrow's up along +X.
            myTransform.rotation = Quaternion.LookRotation(forwardVector, Map_Refresh.mapRefresh.objective.transform.position - myTransform.position);
            myImage.enabled = true;
        }
        else
        {
            myImage.enabled = false;
        }
    }
}
