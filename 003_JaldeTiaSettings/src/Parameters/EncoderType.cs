/*
 * Six output encodings, chosen by EncoderParameters.EncoderOutputType.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public enum EncoderType
    {
        Left0_Right1,
        ContinuousLinear,
        APC40,
        Left1_Right127,
        FaderRelativeCenter,
        Custom
    }
}
