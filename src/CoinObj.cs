/*
 * Pooled coin that, on reuse, jumps with a random upward and sideways force and returns to the
 * pool after two seconds. Setting picks the coin's tier value and sprite, and adds the value times
 * the coin buff multiplier to the stored coins.
 */
using UnityEngine;

public class CoinObj : PoolableObject
{
    Rigidbody2D rb2d;
    SpriteRenderer sr;

    bool hasBeenEnabled;

    void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        // The first OnEnable is skipped, so only later activations launch the coin.
        if (!hasBeenEnabled)
        {
            hasBeenEnabled = true;
            return;
        }
        rb2d.AddForce(Vector3.up * Random.Range(100f, 200f) + Vector3.right * Random.Range(-200f, 200f));
        Invoke("Push", 2f);
    }

    readonly public static int[] coinValues = new int[] { 1, 2, 4, 8, 15, 30, 70, 120, 180, 250, 330, 450};
    public int coinValue = 1;
    public void Setting(int index)
    {
        coinValue = coinValues[index];
        // The cast drops fractions: tier 3 (8) with a 1.5 multiplier adds 12, while tier 0 (1)
        // adds only 1.
        DataManager.instance.Coin += (int)(coinValue * DataManager.instance.GetCoinBuffValue());
        sr.sprite = DataManager.instance.coinSp[index];
    }
    public override void Push()
    {
        // Clears the velocity so the next launch starts from rest.
        rb2d.velocity = Vector3.zero;
        base.Push();
    }
}
