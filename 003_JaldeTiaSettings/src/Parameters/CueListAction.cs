/*
 * Five cue-list actions, chosen through PlaybackButtonActionParameters.Action and defaulting to Go
 * there.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public enum CueListAction
    {
        Go, BackPause, Release, Toggle, Back
    }
}
