/*
 * Pooled hit-text object that caches its child Text and returns itself to the pool two seconds
 * after each enable, except the very first one.
 */
using UnityEngine;
using UnityEngine.UI;

public class HitCanvas : PoolableObject
{
    bool hasBeenEnabled;
    public Text text;
    private void Awake()
    {
        text = GetComponentInChildren<Text>();
    }
    private void OnEnable()
    {
        if (!hasBeenEnabled)
        {
            hasBeenEnabled = true;
            return;
        }
        Invoke("Push", 2f);
    }

    public override void Push()
    {
        base.Push();
    }
}
