/*
 * Result contract that, beyond its status, exposes the loaded player stats.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
    using UnityEngine;
    using Com.Google.Android.Gms.Common.Api;

    public interface Stats_LoadPlayerStatsResult : Result
    {
        PlayerStats getPlayerStats();
    }
}
