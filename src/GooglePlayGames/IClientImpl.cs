/*
 * Internal contract for the platform-specific client layer. It builds a platform configuration
 * from the client settings, creates a token client, and fetches player stats from a native API
 * client pointer. The stats are not returned directly; a callback receives them along with a
 * status code.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.PInvoke;
using System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace GooglePlayGames
{
    /// <summary>
    /// The communication channel to GooglePlayGames on Android.
    /// </summary>
    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(
            PlayGamesClientConfiguration clientConfig);

        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
    }
}
