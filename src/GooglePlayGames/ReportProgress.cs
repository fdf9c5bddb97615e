/*
 * Signature taking an id, a progress value and a callback receiving a bool.
 */
namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.Native.PInvoke;

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
