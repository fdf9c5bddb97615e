// Plain stand-in for the Google Play Games plug-in's GooglePlayGames.BasicApi and GooglePlayGames.Native
// types that the game (GooglePlayManager) and the plug-in parts in src/GooglePlayGames name. Nothing here
// talks to Google: the configuration only carries what the builder was given (nothing, in this game).
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }

    /// <summary>Status codes of the Play Games API (named by src's IClientImpl).</summary>
    public enum CommonStatusCodes
    {
        Success,
        Failure
    }

    /// <summary>Answer status of Play Games calls (named by src's IEventsClient).</summary>
    public enum ResponseStatus
    {
        Success,
        Failure
    }

    /// <summary>Player statistics (named by src's IClientImpl; no statistics are ever fetched here).</summary>
    public class PlayerStats
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>A Play Games event (named by src's IEventsClient).</summary>
    public interface IEvent
    {
    }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>A discovered Nearby endpoint (named by src's IEndpointDiscoveryListener).</summary>
    public struct EndpointDetails
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>A multiplayer invitation (named by src's InvitationReceivedDelegate).</summary>
    public class Invitation
    {
    }
}

namespace GooglePlayGames
{
    /// <summary>Gives out OAuth tokens in the plug-in (named by src's IClientImpl).</summary>
    internal interface TokenClient
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    /// <summary>The native platform configuration (named by src's IClientImpl).</summary>
    internal class PlatformConfiguration
    {
    }
}
