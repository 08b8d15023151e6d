/*
 * Three behaviours; several parameter classes step between Hold and Release in NextParameterHint.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public enum BehaviourType
    {
        Click, Hold, Release
    }
}
