/*
 * Labels a networked object with its PhotonView owner's name and keeps the label turned away from
 * the camera; in offline mode the label is hidden.
 */
using UnityEngine;

public class FaceCameraOculusID : MonoBehaviour
{
    TextMesh textMesh;
    [SerializeField] PhotonView photonView;
    
    void Start()
    {
        if(PhotonNetwork.offlineMode)
        {
            gameObject.SetActive(false);
        }
        textMesh = GetComponent<TextMesh>();
        textMesh.text = photonView.owner.name;
    }

    void LateUpdate()
    {
        this.transform.rotation = Quaternion.LookRotation(transform.position - CameraPosition.cameraPosition);
    }
}
