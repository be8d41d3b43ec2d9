/*
 * Runs one per-frame dispatcher that calls ManageUpdate and ManageLateUpdate on registered
 * objects, so those objects do not each need their own Unity update. The first instance becomes
 * the static Instance and survives scene loads, and later copies destroy themselves. Components
 * add themselves with Register or RegisterLate and remove themselves again with the matching
 * Unregister call. While the static loading flag is true, both passes are skipped until the next
 * sceneLoaded event clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ManagedUpdate : MonoBehaviour
{
    public List<IManagedUpdated> _managedUpdates = new List<IManagedUpdated>();
    public List<IManagedLateUpdated> _managedLateUpdates = new List<IManagedLateUpdated>();
    public static ManagedUpdate Instance { get; private set; }
    public static bool loading = false;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
            SceneManager.sceneLoaded += SceneLoaded;
        }
        else
        {
            // Only the first instance is kept, and DestroyImmediate removes the copy straight
            // away.
            DestroyImmediate(this.gameObject);
        }
    }

    void OnDestroy()
    {
        if (ManagedUpdate.Instance == this)
        {
            SceneManager.sceneLoaded -= SceneLoaded;
        }
    }

    void SceneLoaded(Scene newScene, LoadSceneMode loadMode)
    {
        Debug.Log("Scene loaded at: " + Time.time);
        // Clearing the flag here resumes both dispatch passes once a scene has finished loading.
        loading = false;
    }

    private void Update()
    {
        if (loading)
        {
            return;
        }
        // Count is read on every pass, so entries added during dispatch are still called this
        // frame. Null entries are skipped, not removed.
        for (int i = 0; i < _managedUpdates.Count; i++)
        {
            if (_managedUpdates[i] != null)
            {
                _managedUpdates[i].ManageUpdate();
            }
        }
    }

    private void LateUpdate()
    {
        if (loading)
        {
            return;
        }
        for (int i = 0; i < _managedLateUpdates.Count; i++)
        {
            if (_managedLateUpdates[i] != null)
            {
                _managedLateUpdates[i].ManageLateUpdate();
            }
        }
    }

    public void Register(IManagedUpdated script)
    {
        _managedUpdates.Add(script);
    }

    public void Unregister(IManagedUpdated script)
    {
        // Remove drops only the first matching entry, so a script registered twice needs two
        // calls.
        _managedUpdates.Remove(script);
    }

    public void RegisterLate(IManagedLateUpdated script)
    {
        _managedLateUpdates.Add(script);
    }

    public void UnregisterLate(IManagedLateUpdated script)
    {
        _managedLateUpdates.Remove(script);
    }
}

public interface IManagedUpdated
{
    void ManageUpdate();
}

public interface IManagedLateUpdated
{
    void ManageLateUpdate();
}
