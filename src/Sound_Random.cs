/*
 * Plays a random clip from sounds on each enable; the int Random.Range excludes its upper bound,
 * so every index is valid.
 */
using UnityEngine;

public class Sound_Random : MonoBehaviour
{
    public AudioClip[] sounds;

    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        audioSource.clip = sounds[Random.Range(0, sounds.Length)];
        audioSource.Play();
    }
}
