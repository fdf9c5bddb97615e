/*
 * Platform hooks for the games client: platform configuration from settings, popup gravity, token
 * client creation, and player stats delivered with a status code by callback.
 */
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.BasicApi;
using System;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);
        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(IntPtr apiClientPtr,
            Action<CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
    }
}
