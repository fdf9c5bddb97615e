/// <summary>
/// Coin buff slots as saved under "CoinBuff_" + index. A to D are the paid buffs X2 to X8; Admob is
/// the X1.5 buff a rewarded ad gives, at slot 5 where BuffManager reads it.
/// </summary>
public enum CoinBuffType
{
    A = 0,
    B = 1,
    C = 2,
    D = 3,
    Admob = 5
}
