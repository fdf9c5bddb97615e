/*
 * Static values carried between scenes for a run in progress: HP, damage, combo and hit counters,
 * and the two chosen buffs. hasData flags that they are set.
 */
using UnityEngine;

public static class TempDatas
{
    public static bool hasData = false;
    public static float currentHp = 0f;
    public static float totalAttackDamage = 0f;
    public static int totalCombo = 0;
    public static int hitCount = 0;
    public static int beatenCount = 0;
    public static int knockDownCount = 0;
    public static int longestComboCount = 0;
    public static int buffCount = 0;

    public static int startBossIndex = 0;

    /// <summary>
    /// The starting boss plus knockdowns, clamped to 0–9. For example, start 8 with 3 knockdowns
    /// gives 9.
    /// </summary>
    public static int BossIndex { get { return Mathf.Clamp(startBossIndex + knockDownCount, 0, 9); } }

    public static AttributeType buff1;
    public static AttributeType buff2;

    public static bool recommandUpdate = false;
}
