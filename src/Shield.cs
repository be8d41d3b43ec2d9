/*
 * Shows the shield object while enabled. On each Hit it shows the shield again, plays the sound if
 * there is a source, and hides the shield visibleTime seconds later.
 */
using UnityEngine;

public partial class Shield : MonoBehaviour
{
    private AudioSource audioSource;

    [SerializeField]
    private float visibleTime = 0.2f;

    [SerializeField]
    private GameObject shieldRenderer;

    private void Awake()
    {
        // The shield is hidden on wake, and OnEnable, which follows, shows it again until the
        // first hit schedules a hide.
        if (shieldRenderer != null)
        {
            shieldRenderer.SetActive(value: false);
        }
        if (base.gameObject.GetComponent<AudioSource>() != null)
        {
            audioSource = base.gameObject.GetComponent<AudioSource>();
        }
    }

    private void OnEnable()
    {
        EnableShield();
    }

    private void EnableShield()
    {
        if (shieldRenderer != null)
        {
            shieldRenderer.SetActive(value: true);
        }
    }

    private void DisableShield()
    {
        if (shieldRenderer != null)
        {
            shieldRenderer.SetActive(value: false);
        }
    }

    public void Hit(float hitAmount)
    {
        EnableShield();
        if (audioSource != null)
        {
            audioSource.Play();
        }
        // Earlier pending hides are not cancelled, so with visibleTime 0.2, hits at 0 s and 0.15 s
        // leave the shield shown only until 0.2 s.
        Invoke("DisableShield", visibleTime);
    }
}
