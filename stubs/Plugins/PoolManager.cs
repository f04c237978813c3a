// Stand-in for PoolManager: PoolManager.Pools[name] gives a SpawnPool, made on first use, that
// reuses despawned (deactivated) instances of a prefab before it instantiates a new one.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PoolManager
{
    public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

public class SpawnPoolsDict
{
    readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
    public SpawnPool this[string name]
    {
        get
        {
            SpawnPool pool;
            if (!pools.TryGetValue(name, out pool)) pools[name] = pool = new SpawnPool();
            return pool;
        }
    }
    internal void Clear() { pools.Clear(); }
}

public class SpawnPool
{
    // Each instance the pool made, with the prefab it came from.
    readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
    readonly List<Transform> despawned = new List<Transform>();

    public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
    {
        despawned.RemoveAll(t => t == null);
        var instance = despawned.FirstOrDefault(t => prefabOf[t] == prefab);
        if (instance != null)
        {
            despawned.Remove(instance);
            instance.position = pos;
            instance.rotation = rot;
            instance.gameObject.SetActive(true);
        }
        else
        {
            instance = (Transform)Object.Instantiate(prefab, pos, rot);
            prefabOf[instance] = prefab;
        }
        instance.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
        return instance;
    }

    public bool IsSpawned(Transform instance) { return instance != null && prefabOf.ContainsKey(instance) && !despawned.Contains(instance); }

    public void Despawn(Transform instance)
    {
        if (instance == null || despawned.Contains(instance)) return;
        // PoolManager's own pool logs an error for an instance it never spawned. Here the instance
        // is taken in as its own prefab instead, so a later Spawn that passes this same Transform
        // as the prefab gets it back.
        if (!prefabOf.ContainsKey(instance)) prefabOf[instance] = instance;
        instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
        instance.gameObject.SetActive(false);
        despawned.Add(instance);
    }

    public void Despawn(Transform instance, float seconds) { Despawner.After(instance, seconds, this); }

    // Counts the delay on scaled time, as a coroutine on a hidden helper object would.
    class Despawner : MonoBehaviour
    {
        public static void After(Transform instance, float seconds, SpawnPool pool)
        {
            var host = new GameObject("Despawner") { hideFlags = HideFlags.HideAndDontSave };
            host.AddComponent<Despawner>().StartCoroutine(Wait(host, instance, seconds, pool));
        }
        static System.Collections.IEnumerator Wait(GameObject host, Transform instance, float seconds, SpawnPool pool)
        {
            yield return new WaitForSeconds(seconds);
            pool.Despawn(instance);
            Destroy(host);
        }
    }
}
