using UnityEngine;

// Class for the player's projection in the game, colors the projection and swaps to red if hit.
public class Projection_Cylinder_Color : MonoBehaviour
{
    [SerializeField] private Color normalColor;
    [SerializeField] private Color hitColor;
    [SerializeField] private float delay = 0.5f;

    // Have to get a second camera because the circular rim obj is split at magic and its back side is hard to look at.
    [SerializeField] private Camera cameraLeft;
    [SerializeField] private Camera cameraRight;

    public static Projection_Cylinder_Color projectionCylinder;

    private Color healthOriginalColor;
    private Player_SyncHealth playerSyncHealth;

    // Get a reference to the obj on game start.
    private void Start()
    {
        healthOriginalColor = Color.white;
        // Single static instance; Heal and Hit calls go to whichever projection started last.
        projectionCylinder = this;
        Reset();
    }

    // When called swap to the green visual.
    public void Heal()
    {
        // Get player health
        if(playerSyncHealth == null)
        {
            // Needs the local player to exist already; on the first call before that it throws.
            playerSyncHealth = PhotonNetworkManager.photonNetworkManager.localPlayer.GetComponent<Player_SyncHealth>();
        }

        // Set the Shaders color to the healths color
        Shader.SetGlobalColor("_ColorFade", playerSyncHealth.healthDisplayImage.color);

        // Make sure the color sets so it shows up in the skybox
        cameraLeft.backgroundColor = playerSyncHealth.healthDisplayImage.color;
        cameraRight.backgroundColor = playerSyncHealth.healthDisplayImage.color;

        // Find the health image and keep its origional color.
        if (playerSyncHealth != null)
        {
            // White means nothing captured yet, so if the health image really starts white its
            // colour is captured again on each call.
            if(this.healthOriginalColor == Color.white)
            {
                this.healthOriginalColor = playerSyncHealth.healthDisplayImage.color;
            }

            //Change the color
            if (playerSyncHealth != null)
            {
                playerSyncHealth.healthDisplayImage.color = playerSyncHealth.healthDisplayImage.color;
            }
            
        }

        // Invoke the reset after a delay.
        Invoke("Reset", delay);
    }

    // When called swap to the red visual.
    public void Hit()
    {
        // Get player health
        if (playerSyncHealth == null)
        {
            // Looked up once and cached; a later respawned local player keeps the old reference.
            playerSyncHealth = PhotonNetworkManager.photonNetworkManager.localPlayer.GetComponent<Player_SyncHealth>();
        }

        // Set the Shaders color to the hit color
        Shader.SetGlobalColor("_ColorFade", hitColor);

        // Make sure the color sets so it shows up in the skybox
        cameraLeft.backgroundColor = hitColor;
        cameraRight.backgroundColor = hitColor;


        // Find the health image and keep its origional color.
        if (playerSyncHealth != null)
        {
            if (this.healthOriginalColor == Color.white)
            {
                // Captured before recolouring so Reset can restore the health image.
                this.healthOriginalColor = playerSyncHealth.healthDisplayImage.color;
            }

            //Change the color
            if (playerSyncHealth != null)
            {
                playerSyncHealth.healthDisplayImage.color = hitColor;
            }
        }

        // Invoke the reset after a delay.
        Invoke("Reset", delay);
    }

    // Change projection color back to normal.
    private void Reset()
    {
        // Set the Shaders color to the normal color
        Shader.SetGlobalColor("_ColorFade", normalColor);

        // Make sure the color sets so it shows up in the skybox
        cameraLeft.backgroundColor = normalColor;
        cameraRight.backgroundColor = normalColor;

        // Skipped until Heal or Hit has found the player, since Start calls Reset before that.
        if(playerSyncHealth != null)
        {
            playerSyncHealth.healthDisplayImage.color = healthOriginalColor;
        }
    }



}
