using UnityEngine;
using Xunit;

public class ObjectPoolTests : FreshEngineTest
{
    ObjectPool Pool(GameObject prefab)
    {
        ObjectPool pool = Make<ObjectPool>();
        pool.prefab = prefab;
        return pool;
    }

    [Fact]
    public void PopHandsBackPushedObjects()
    {
        GameObject prefab = EngineHost.CreatePrefab("Block");
        prefab.AddComponent<PoolableObject>();
        ObjectPool pool = Pool(prefab);

        // Two pops with nothing pushed create two distinct objects.
        GameObject a = pool.PopObject(), b = pool.PopObject();
        Assert.NotSame(a, b);
        Assert.True(a.activeSelf && b.activeSelf);

        a.GetComponent<PoolableObject>().Push();
        Assert.False(a.activeSelf);
        Assert.Same(a, pool.PopObject());
        Assert.True(a.activeSelf);
    }

    [Fact]
    public void PooledHitCanvasAndCoinReturnTwoSecondsAfterEveryPop()
    {
        GameObject hitPrefab = EngineHost.CreatePrefab("HitCanvas");
        hitPrefab.AddComponent<HitCanvas>();
        GameObject coinPrefab = EngineHost.CreatePrefab("CoinObj");
        coinPrefab.AddComponent<Rigidbody2D>();
        coinPrefab.AddComponent<SpriteRenderer>();
        coinPrefab.AddComponent<CoinObj>();
        ObjectPool hits = Pool(hitPrefab), coins = Pool(coinPrefab);

        // The first OnEnable, on creation, is skipped; the pop's own OnEnable starts the timer.
        GameObject hit = hits.PopObject(), coin = coins.PopObject();
        // At 1.5 s both are still active, and by 2.5 s both are pushed back. Popping again returns
        // the same objects and restarts the two-second timer.
        EngineHost.Run(1.5f);
        Assert.True(hit.activeSelf && coin.activeSelf);
        EngineHost.Run(1f);
        Assert.False(hit.activeSelf || coin.activeSelf);

        Assert.Same(hit, hits.PopObject());
        Assert.Same(coin, coins.PopObject());
        EngineHost.Run(2.5f);
        Assert.False(hit.activeSelf || coin.activeSelf);
    }
}
