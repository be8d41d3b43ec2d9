/*
 * A pooled sound object that survives scene loads and returns itself to the Lean pool once 0.2 s
 * have passed since enable and its AudioSource has stopped.
 */
using Lean;
using UnityEngine;

public class Sound_Depawn_Finished : MonoBehaviour, IManagedUpdated
{
    private AudioSource audioSource;

    private float startTime;

    private static float displayTime = 0.2f;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        Object.DontDestroyOnLoad(base.transform.gameObject);
    }

    private void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
        startTime = Time.time;
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate()
    {
        // The 0.2 s floor keeps the object for that long even while the source reports not
        // playing.
        if (Time.time > startTime + displayTime && !audioSource.isPlaying)
        {
            LeanPool.Despawn(base.gameObject, 0f);
        }
    }
}
