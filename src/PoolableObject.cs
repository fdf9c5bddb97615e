/*
 * Base for pooled objects: Create links the owning pool and deactivates the object, and Push
 * returns it to that pool, so Create must come first.
 */
using UnityEngine;

public class PoolableObject : MonoBehaviour
{
    protected ObjectPool Pool;

    public virtual void Create(ObjectPool pool)
    {
        Pool = pool;
        this.gameObject.SetActive(false);
    }

    public virtual void Push()
    {
        Pool.PushObject(this);
    }
}
