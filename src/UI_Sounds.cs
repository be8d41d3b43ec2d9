/*
 * Plays interface beeps and spoken game announcements. Awake publishes the instance in the static
 * uiSounds for other scripts. Highlight, Select and Return share audioSourceBeeps, so each new
 * beep replaces the one playing. Announcements spawn a pooled soundPrefab at this object's
 * position and play their clip after a per-method delay. Only the most recently spawned
 * announcement is tracked, so StopAudio despawns that one alone.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean;

public partial class UI_Sounds : MonoBehaviour {

    #region Singleton 

    /// <summary>
    /// This is null until Awake runs, which is why callers such as UI_ON_OFF test it first.
    /// </summary>
    public static UI_Sounds uiSounds;

    #endregion

    [SerializeField]
    private AudioSource audioSourceBeeps;
    [SerializeField]
    private AudioSource audioSourceVoiceOver;

    [SerializeField]
    private AudioClip audioHighlight;
    [SerializeField]
    private AudioClip audioSelect;
    [SerializeField]
    private AudioClip audioReturn;

    [SerializeField]
    private AudioClip selectUnit;
    [SerializeField]
    private AudioClip unitSelected;
    [SerializeField]
    private AudioClip selectArea;
    [SerializeField]
    private AudioClip areaSelected;
    [SerializeField]
    private AudioClip repairing;
    [SerializeField]
    private AudioClip damaged;
    [SerializeField]
    private AudioClip critical;
    [SerializeField]
    private AudioClip reloading;
    [SerializeField]
    private AudioClip missionCompleted;
    [SerializeField]
    private AudioClip ready;
    [SerializeField]
    private AudioClip abilityActivated;
    [SerializeField]
    private AudioClip abilityOffline;
    [SerializeField]
    private AudioClip objective;
    [SerializeField]
    private AudioClip objectiveDestroyed;
    [SerializeField]
    private AudioClip targetAcquired;
    [SerializeField]
    private AudioClip missileReady;
    [SerializeField]
    private AudioClip missileDepleted;
    [SerializeField]
    private AudioClip baseUnderAttack;
    /// <summary>
    /// The prefab must carry an AudioSource, since UISound reads it with no check.
    /// </summary>
    [SerializeField]
    private GameObject soundPrefab;
    /// <summary>
    /// This is overwritten by every UISound call and cleared by nothing, so it can still point at
    /// an object the pool has already reclaimed.
    /// </summary>
    private GameObject audioObject;

    /// <summary>
    /// The delay is in seconds and is passed to PlayDelayed. The spawned object is not despawned
    /// here; StopAudio or other code has to return it.
    /// </summary>
    public void UISound(AudioClip audioClip, Vector3 location, float delay)
    {
        audioObject = LeanPool.Spawn(soundPrefab, location, Quaternion.identity);
        AudioSource audioSource = audioObject.GetComponent<AudioSource>();
        audioSource.clip = audioClip;
        audioSource.PlayDelayed(delay);
    }

    void Awake ()
    {
        // If several instances exist, the last one to wake wins.
        uiSounds = this;
    }

    public void Highlight()
    {
        // Reassigning the clip and calling Play restarts the shared source, cutting off any beep
        // in progress.
        audioSourceBeeps.clip = audioHighlight;
        audioSourceBeeps.Play();
    }

    public void Select()
    {
        audioSourceBeeps.clip = audioSelect;
        audioSourceBeeps.Play();
    }

    public void Return()
    {
        audioSourceBeeps.clip = audioReturn;
        audioSourceBeeps.Play();
    }

    public void StopAudio()
    {
        // This is null before the first announcement, so there is nothing to despawn.
        if (audioObject != null)
        {
            LeanPool.Despawn(audioObject);
        }
    }

    public void SelectUnit()
    {
        UISound(selectUnit, this.transform.position, 0);
    }

    public void UnitSelected()
    {
        UISound(unitSelected, this.transform.position, 0);
    }

    public void SelectArea()
    {
        // This plays after a 0.5 second delay.
        UISound(selectArea, this.transform.position, 0.5f);
    }

    public void AreaSelected()
    {
        UISound(areaSelected, this.transform.position, 0);
    }

    public void Repairing()
    {
        UISound(repairing, this.transform.position, 0);
    }

    public void Damaged()
    {
        UISound(damaged, this.transform.position, 0);
    }

    public void Critical()
    {
        UISound(critical, this.transform.position, 0);
    }

    public void Reloading()
    {
        UISound(reloading, this.transform.position, 0);
    }

    public void MissionCompleted ()
    {
        // MissionCompleted and Ready both wait 1 second before playing.
        UISound(missionCompleted, this.transform.position, 1f);
    }

    public void Ready ()
    {
        UISound(ready, this.transform.position, 1f);
    }

    public void AbilityActivated()
    {
        UISound(abilityActivated, this.transform.position, 0f);
    }

    public void AbilityOffline()
    {
        UISound(abilityOffline, this.transform.position, 0f);
    }

    public void Objective()
    {
        // Objective also waits 0.5 seconds.
        UISound(objective, this.transform.position, 0.5f);
    }

    public void ObjectiveDestroyed()
    {
        UISound(objectiveDestroyed, this.transform.position, 0f);
    }

    public void TargetAcquired()
    {
        UISound(targetAcquired, this.transform.position, 0f);
    }

    public void MissileDepleted()
    {
        UISound(missileDepleted, this.transform.position, 0f);
    }

    public void MissileReady()
    {
        UISound(missileReady, this.transform.position, 0f);
    }

    public void BaseUnderAttack()
    {
        UISound(baseUnderAttack, this.transform.position, 0f);
    }
}
