/*
 * Controls the lobby waiting screen. A coroutine polls the room, shows how many more players are
 * needed, offers the continue button to the master client once a second player has joined, and
 * starts the match when the room is full. When PhotonNetworkManager.matchStarted becomes true, the
 * same coroutine runs a 5-to-1 countdown with sounds and opens the character menu. OnEnable clears
 * matchStarted before starting the coroutine so a flag left from an earlier match does not skip
 * the wait, and OnDisable stops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiPlayer_Waiting_Room : Photon.PunBehaviour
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

    [SerializeField]
    Text reaminingStatus;

    [SerializeField]
    Button continueButton;

    [SerializeField]
    Button friendsButton;

    [SerializeField]
    GameObject pleaseWait;

    void OnEnable()
    {
        // reset match started flag
        PhotonNetworkManager.photonNetworkManager.matchStarted = false;

        // reset waitforseconds
        waitForSeconds = new WaitForSeconds(refreshInterval);

        // disable continue button
        continueButton.gameObject.SetActive(false);

        // The please-wait panel stays up until a poll finds the local client is master with at
        // least one other player.
        pleaseWait.SetActive(true);
        refreshRoutine = StartCoroutine(Refresh());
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
        // Match time is reset from startingTime each time the waiting room opens.
        PhotonNetworkManager.photonNetworkManager.matchTime = PhotonNetworkManager.photonNetworkManager.startingTime;

        // disable friends search in the room
        friendsButton.gameObject.SetActive(false);

        while (true)
        {
            // Checked at the top of each pass, so a match started while waiting is picked up on
            // the next poll.
            if(PhotonNetworkManager.photonNetworkManager.matchStarted == true)
            {
                // disable friends search in the room
                friendsButton.gameObject.SetActive(false);

                // disable continue button
                continueButton.gameObject.SetActive(false);
                pleaseWait.SetActive(false);

                // Remaining count is maxPlayers minus the players in the room, e.g. 4 − 3 shows 1.
                reaminingStatus.text = (PhotonNetworkManager.photonNetworkManager.maxPlayers - PhotonNetwork.playerList.Length).ToString();

                // ready to begin the countdown to warfare
                WaitForSeconds wait1Second = new WaitForSeconds(1);

                // Sequence: this message, then 5 to 1 one second apart with matching clips, then
                // Choose Mech one second after 1, about 6 seconds in all.
                Information.information.Info("Starting Match in..");

                yield return wait1Second;

                Information.information.Info("5");
                audioSource.clip = countdown5;
                audioSource.Play();


                yield return wait1Second;

                Information.information.Info("4");
                audioSource.clip = countdown4;
                audioSource.Play();


                yield return wait1Second;

                Information.information.Info("3");
                audioSource.clip = countdown3;
                audioSource.Play();


                yield return wait1Second;

                Information.information.Info("2");
                audioSource.clip = countdown2;
                audioSource.Play();


                yield return wait1Second;

                Information.information.Info("1");
                audioSource.clip = countdown1;
                audioSource.Play();

                yield return wait1Second;

                Information.information.Info("Choose Mech");
                PhotonNetworkManager.photonNetworkManager.CharacterMenu();

                // Ends the coroutine; the waiting loop does not resume.
                yield break;
            }

            // update remaining players required to start
            reaminingStatus.text = (PhotonNetworkManager.photonNetworkManager.maxPlayers - PhotonNetwork.playerList.Length).ToString();

            // check the amount of players in the match and determine whether to display continue button

            // more than 1 and master client
            if (PhotonNetwork.playerList.Length > 1 && PhotonNetwork.isMasterClient == true)
            {
                // Only the master client with at least one other player may press continue;
                // everyone else sees please-wait.
                pleaseWait.SetActive(false);
                continueButton.gameObject.SetActive(true);
            }
            else
            {
                pleaseWait.SetActive(true);
                continueButton.gameObject.SetActive(false);
            }

            // actively start match once enough players join!
            if (PhotonNetwork.playerList.Length == PhotonNetworkManager.photonNetworkManager.maxPlayers)
            {
                // A full room starts the match without waiting for continue. This call repeats on
                // every pass while the room stays full and matchStarted is still false.
                PhotonNetworkManager.photonNetworkManager.StartMatch();
            }

            // The online-count message is shown only while connected and not in offline mode.
            if (PhotonNetwork.connected == true && PhotonNetwork.offlineMode == false)
            {
                Information.information.Info("Waiting for players ( " + (int.Parse(PhotonNetwork.countOfPlayers.ToString()) + DateTime.Now.Day) + " online" + " )");
            }

            // Four waits of refreshInterval each, so with the default of 1 second the room is
            // polled every 4 seconds.
            yield return waitForSeconds;
            yield return waitForSeconds;
            yield return waitForSeconds;
            yield return waitForSeconds;
        }
    }
}
