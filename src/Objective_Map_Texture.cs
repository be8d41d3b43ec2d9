/*
 * Publishes itself as the static instance on enable, and deactivates its own game object unless
 * its RawImage already shows Map_Refresh.ObjectiveRenderTexture.
 */
using UnityEngine;
using UnityEngine.UI;

public class Objective_Map_Texture : MonoBehaviour {

    public static Objective_Map_Texture objectiveMapTexture;

    public RawImage image;

    [SerializeField]
    Texture Gamepad;
    [SerializeField]
    Texture Remote; 
    [SerializeField]
    Texture RemoteGO;
    [SerializeField]
    Texture TouchControllers;

    void OnEnable()
    {
        objectiveMapTexture = this;

        image = GetComponent<RawImage>();

        if (image.texture != Map_Refresh.ObjectiveRenderTexture)
        {
            // The static field is set first, so it still refers to this object after the object
            // deactivates.
            this.gameObject.SetActive(false);
        }
    }
}
