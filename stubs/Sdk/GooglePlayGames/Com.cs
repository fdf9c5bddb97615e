// Plain stand-in for the Java-binding types of Google Play services that the plug-in parts in src/Com
// name (Com.Google.Android.Gms...). Nothing calls into them in this game, so they carry no members.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class GoogleApiClient
    {
    }

    public interface PendingResult<R>
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
