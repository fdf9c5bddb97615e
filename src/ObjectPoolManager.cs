/*
 * A singleton that persists across scenes and holds the game's object pools.
 */
using UnityEngine;

public class ObjectPoolManager : MonoBehaviour
{
    static ObjectPoolManager instance;
    public static ObjectPoolManager Instance { get { return instance; } }

    public ObjectPool coinPool;
    public ObjectPool hitCanvasPool;
    public ObjectPool criticalHitCanvasPool;
    public ObjectPool blockPool;
    public ObjectPool missCanvasPool;

    private void Awake()
    {
        // A later copy, such as one in a reloaded scene, is destroyed at once, so the first
        // instance and its pool references stay.
        if (instance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        instance = this;

        DontDestroyOnLoad(this.gameObject);
    }
}
