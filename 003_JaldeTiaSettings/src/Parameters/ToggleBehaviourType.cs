/*
 * Three toggle behaviours, used by TrackballParameters and defaulting to Toggle there.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public enum ToggleBehaviourType
    {
        Toggle, Hold, Release
    }
}
