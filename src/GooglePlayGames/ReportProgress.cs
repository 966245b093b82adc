/*
 * Delegate shape for reporting progress on an ID, with completion signalled through a boolean
 * callback.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.OurUtils;
using UnityEngine;
using Logger = GooglePlayGames.OurUtils.Logger;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id,double progress,Action<bool> callback);
}
