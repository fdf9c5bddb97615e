/// <summary>
/// Attribute kinds; UpgradeManager uses each value's name string as a price-table key.
/// </summary>
public enum AttributeType
{
    AttackPower, MaxHp, Heal, FiverTime, CoinRate, AttackRate, AccuracyRate, CriticalPower, Case
}
