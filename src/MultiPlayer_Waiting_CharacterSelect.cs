/*
 * Runs a timed countdown before an online player respawns. While enabled and not in offline mode,
 * a coroutine shows 10 down to 1, one number per second, then asks PhotonNetworkManager to respawn
 * the player and select character 0. Disabling the component stops the coroutine, so the respawn
 * only happens if the component stays enabled for the full run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lean;

public class MultiPlayer_Waiting_CharacterSelect : Photon.PunBehaviour
{
    [SerializeField]
    float refreshInterval = 1f;

    WaitForSeconds waitForSeconds;

    Coroutine refreshRoutine;

    [SerializeField]
    AudioClip countdown1;
    [SerializeField]
    AudioClip countdown2;
    [SerializeField]
    AudioClip countdown3;
    [SerializeField]
    AudioClip countdown4;
    [SerializeField]
    AudioClip countdown5;

    [SerializeField]
    AudioSource audioSource;

    void OnEnable()
    {
        waitForSeconds = new WaitForSeconds(refreshInterval);
        if (PhotonNetwork.offlineMode == false)
        {
            // Offline mode starts no countdown, so nothing respawns from here.
            refreshRoutine = StartCoroutine(Refresh());
        }
    }

    private void OnDisable()
    {
        if (refreshRoutine != null)
        {
            StopCoroutine(refreshRoutine);
            refreshRoutine = null;
        }
    }

    IEnumerator Refresh()
    {
        WaitForSeconds wait1Second = new WaitForSeconds(1);

        // The first wait comes before "10", so the respawn comes about 11 seconds after enabling.
        yield return wait1Second;

        Information.information.Info("10");

        yield return wait1Second;

        Information.information.Info("9");


        yield return wait1Second;

        Information.information.Info("8");


        yield return wait1Second;

        Information.information.Info("7");


        yield return wait1Second;

        Information.information.Info("6");


        yield return wait1Second;

        Information.information.Info("5");


        yield return wait1Second;

        Information.information.Info("4");


        yield return wait1Second;

        Information.information.Info("3");


        yield return wait1Second;

        Information.information.Info("2");


        yield return wait1Second;

        Information.information.Info("1");

        yield return wait1Second;

        PhotonNetworkManager.photonNetworkManager.RespawnPlayer();

        PhotonNetworkManager.photonNetworkManager.SelectCharacter(0);
    }
}
