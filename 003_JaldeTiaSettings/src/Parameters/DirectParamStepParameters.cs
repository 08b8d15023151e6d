/*
 * Holds the chosen direct parameter, which defaults to Intensity, and a ScrollAmmount;
 * PropertySorter lists them in that order.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class DirectParamStepParameters : IParameters
    {
        public override Type GetParameterType()
        {
            return typeof(DirectParamStepParameters);
        }

        [PropertyOrder(1)]
        public MPCDirectParameter Parameter
        {
            get;
            set;
        }

        [PropertyOrder(2)]
        public int ScrollAmmount { get; set; }

        public DirectParamStepParameters()
        {
            Parameter = MPCDirectParameter.Intensity;
        }
    }
}
