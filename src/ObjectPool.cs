using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of one prefab. PopObject reuses a pushed object or makes a new one, and returns it active.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public GameObject prefab;

    Stack<PoolableObject> pool = new Stack<PoolableObject>();

    public GameObject PopObject()
    {
        PoolableObject obj = null;
        // Objects destroyed while pooled are dropped.
        while (!obj && pool.Count > 0)
        {
            obj = pool.Pop();
        }

        if (!obj)
        {
            // The clone is made active (its first OnEnable), then Create deactivates it, so the
            // activation below is its first one as a pooled object.
            GameObject go = Instantiate(prefab, transform);
            obj = go.GetComponent<PoolableObject>();
            obj.Create(this);
        }

        obj.gameObject.SetActive(true);
        return obj.gameObject;
    }

    public void PushObject(PoolableObject obj)
    {
        obj.gameObject.SetActive(false);
        // A second push of the same object must not hand it out twice.
        if (!pool.Contains(obj))
            pool.Push(obj);
    }
}
