// Stand-in for LeanPool 1.x (Lean.LeanPool; the pooling product is not available here): real pooling. Spawn reuses a
// despawned copy of the prefab (placed before it is re-activated, so its OnEnable sees the spawn position) or makes a
// new one; Despawn deactivates at once or after a delay in scaled time (an object no pool spawned is destroyed).
// Pools are emptied by Host.Reset.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lean
{
    public class LeanPool : MonoBehaviour
    {
        static readonly Dictionary<GameObject, List<GameObject>> despawnedByPrefab = new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<GameObject, GameObject> prefabOfSpawned = new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);
        static readonly List<KeyValuePair<GameObject, float>> delayed = new List<KeyValuePair<GameObject, float>>();
        static LeanPool runner;

        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            if (prefab == null)
            {
                Debug.LogError("Attempting to spawn a null prefab");
                return null;
            }
            GameObject clone = null;
            List<GameObject> pool;
            if (despawnedByPrefab.TryGetValue(prefab, out pool))
            {
                // copies destroyed meanwhile (scene unloads) are skipped
                while (clone == null && pool.Count > 0)
                {
                    clone = pool[pool.Count - 1];
                    pool.RemoveAt(pool.Count - 1);
                }
            }
            if (clone == null)
            {
                clone = Instantiate(prefab, position, rotation, copy => prefabOfSpawned[copy] = prefab);
                if (parent != null)
                {
                    clone.transform.SetParent(parent, true);
                }
                return clone;
            }
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            prefabOfSpawned[clone] = prefab;
            clone.SetActive(true);
            return clone;
        }

        public static void Despawn(Component clone, float delay = 0)
        {
            if (clone == null)
            {
                Debug.LogWarning("Attempting to despawn a null clone");
                return;
            }
            Despawn(clone.gameObject, delay);
        }

        /// <summary>An object no pool spawned is destroyed instead; one already despawned stays in its pool.</summary>
        public static void Despawn(GameObject clone, float delay = 0)
        {
            if (clone == null)
            {
                Debug.LogWarning("Attempting to despawn a null clone");
                return;
            }
            if (delay > 0)
            {
                if (runner == null)
                {
                    GameObject go = new GameObject("LeanPool");
                    DontDestroyOnLoad(go);
                    runner = go.AddComponent<LeanPool>();
                }
                delayed.Add(new KeyValuePair<GameObject, float>(clone, Time.time + delay));
                return;
            }
            delayed.RemoveAll(d => ReferenceEquals(d.Key, clone));
            GameObject prefab;
            if (!prefabOfSpawned.TryGetValue(clone, out prefab))
            {
                if (!despawnedByPrefab.Values.Any(p => p.Contains(clone)))
                {
                    Destroy(clone);
                }
                return;
            }
            prefabOfSpawned.Remove(clone);
            List<GameObject> pool;
            if (!despawnedByPrefab.TryGetValue(prefab, out pool))
            {
                despawnedByPrefab[prefab] = pool = new List<GameObject>();
            }
            pool.Add(clone);
            clone.SetActive(false);
        }

        /// <summary>Runs on the hidden runner object only.</summary>
        void Update()
        {
            List<GameObject> due = new List<GameObject>();
            foreach (KeyValuePair<GameObject, float> d in delayed)
            {
                if (Time.time >= d.Value)
                {
                    due.Add(d.Key);
                }
            }
            foreach (GameObject clone in due)
            {
                delayed.RemoveAll(d => ReferenceEquals(d.Key, clone));
                if (clone != null)
                {
                    Despawn(clone);
                }
            }
        }

        static void HostReset()
        {
            despawnedByPrefab.Clear();
            prefabOfSpawned.Clear();
            delayed.Clear();
            runner = null;
        }
    }
}
