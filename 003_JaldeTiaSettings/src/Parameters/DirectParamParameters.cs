/*
 * Holds which of three direct parameters (Intensity, Pan or Tilt) is targeted and whether 16-bit
 * resolution is used. A new instance starts on Intensity with 16-bit on, and it does not override
 * NextParameterHint.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    // ReSharper disable once InconsistentNaming
    public enum MPCDirectParameter
    {
        Intensity,
        Pan,
        Tilt
    }

    [Serializable]
    public class DirectParamParameters: IParameters
    {
        public DirectParamParameters()
        {
            Parameter = MPCDirectParameter.Intensity;
            Res16Bit = true;
        }

        /// <summary>
        /// Returning its own type lets IParameters.CopyParams copy only between two
        /// DirectParamParameters.
        /// </summary>
        public override Type GetParameterType()
        {
            return typeof(DirectParamParameters);
        }

        [PropertyOrder(1)]
        public MPCDirectParameter Parameter { get; set; }

        [PropertyOrder(2)]
        public bool Res16Bit { get; set; }
    }
}
