/*
 * Shows a pooled floating hit number that faces the camera, drifts by floatSpeed each second, and
 * despawns displayTime seconds after each enable.
 */
using UnityEngine;
using TMPro;
using Lean;

public class FaceCameraHit : MonoBehaviour
{
    [SerializeField] TextMeshPro textMesh;
    float startTime;
    [SerializeField] private float displayTime = 2.0f;
    [SerializeField] private Vector3 floatSpeed = new Vector3(0, 0.1f, 0);
    
    private void OnEnable()
    {
        // Reset on every spawn from the pool, so each display lasts displayTime.
        startTime = Time.time;
    }

    public void HitAmount(string hitValue)
    {
        textMesh.text = hitValue;
    }

    void LateUpdate()
    {
        if(Time.time > startTime + displayTime)
        {
            DisableMe();
        }
        this.transform.rotation = Quaternion.LookRotation(transform.position - CameraPosition.cameraPosition);
        // The default drift of 0.1 up per second raises the text 0.2 units over the 2-second
        // display.
        this.transform.position = this.transform.position + floatSpeed * Time.deltaTime;
    }

    void DisableMe()
    {
        LeanPool.Despawn(gameObject);
    }
}
