/*
 * Two static maps drive the pools: m_Pools finds a pool by name, and m_Members maps each object
 * that Preload or Spawn created to its pool, which is how Despawn knows where an object goes back.
 * Spawn reads m_Pools directly, so Preload must run for a name first, or Spawn throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named pools of inactive copies of a prefab: Spawn reuses one or instantiates one more, Despawn
/// puts it back.
/// </summary>
public static class SimplePool
{
    class Pool
    {
        public GameObject prefab;
        public Stack<GameObject> inactive = new Stack<GameObject>();
    }

    static Dictionary<string, Pool> m_Pools = new Dictionary<string, Pool>();
    static Dictionary<GameObject, Pool> m_Members = new Dictionary<GameObject, Pool>();

    public static void Preload(GameObject prefab, int count, string name)
    {
        Pool pool = new Pool();
        pool.prefab = prefab;
        m_Pools[name] = pool;
        for (int i = 0; i < count; i++)
        {
            GameObject go = Object.Instantiate(prefab);
            m_Members[go] = pool;
            Despawn(go);
        }
    }

    public static GameObject Spawn(string name, Vector3 position, Quaternion rotation)
    {
        Pool pool = m_Pools[name];
        GameObject go = null;
        // Pops until a live object turns up, because a pooled object destroyed elsewhere compares
        // equal to null under Unity's overloaded == and has to be skipped.
        while (go == null && pool.inactive.Count > 0)
        {
            go = pool.inactive.Pop();
        }
        if (go == null)
        {
            go = Object.Instantiate(pool.prefab, position, rotation);
            m_Members[go] = pool;
        }
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.SetActive(true);
        return go;
    }

    public static void Despawn(GameObject go)
    {
        Pool pool;
        if (!m_Members.TryGetValue(go, out pool))
        {
            Object.Destroy(go);
            return;
        }
        go.SetActive(false);
        // Stops an object despawned twice from sitting on the stack twice, where two Spawn calls
        // could hand out the same object.
        if (!pool.inactive.Contains(go))
        {
            pool.inactive.Push(go);
        }
    }
}
