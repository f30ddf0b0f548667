using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One static pool for every prefab: copies wait inactive under imParent. Spawn hands out a waiting
/// copy of the prefab, or makes a new one when none waits, and Despawn takes a copy back.
/// </summary>
public static class PoolManager {
    public static Transform imParent;

    static Dictionary<Transform, Queue<Transform>> waiting = new Dictionary<Transform, Queue<Transform>>();
    static Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

    /// <summary>
    /// Makes count waiting copies of each prefab.
    /// </summary>
    public static void AddList(List<Transform> prefabs, int count) {
        foreach(var prefab in prefabs) {
            for(int i = 0; i < count; i++) {
                Despawn(Make(prefab));
            }
        }
    }

    public static Transform Spawn(Transform prefab) {
        Transform copy = null;
        Queue<Transform> q;
        if(waiting.TryGetValue(prefab, out q)) {
            // Copies destroyed with an earlier scene compare equal to null and are dropped.
            while(copy == null && q.Count > 0) {
                copy = q.Dequeue();
            }
        }
        if(copy == null) {
            copy = Make(prefab);
        }
        copy.gameObject.SetActive(true);
        return copy;
    }

    /// <summary>
    /// Despawning a copy that already waits does nothing.
    /// </summary>
    public static void Despawn(Transform copy) {
        Transform prefab = prefabOf[copy];
        Queue<Transform> q;
        if(!waiting.TryGetValue(prefab, out q)) {
            waiting[prefab] = q = new Queue<Transform>();
        }
        if(q.Contains(copy)) {
            return;
        }
        copy.gameObject.SetActive(false);
        copy.parent = imParent;
        q.Enqueue(copy);
    }

    static Transform Make(Transform prefab) {
        Transform copy = Object.Instantiate(prefab, imParent);
        prefabOf[copy] = prefab;
        return copy;
    }
}
