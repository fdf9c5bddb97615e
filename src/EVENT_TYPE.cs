/// <summary>
/// Event kinds posted through the event manager; UpgradeManager posts Upgrade and UpgradeResult.
/// </summary>
public enum EVENT_TYPE
{
    Fiver, CoinChange, VolumeChange, DiaChange,
    FrameChange, CaseChange, GameOver, SceneChange, GameContinue,
    Upgrade, UpgradeResult, Tutorial
}
