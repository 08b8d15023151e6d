/*
 * Holds a group type and a group number from 1 to 5. NextParameterHint steps through the numbers
 * and then moves on to the other group type.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class ParameterGroupButtonParameters : IParameters
    {
        private int groupNumber;
        public override Type GetParameterType()
        {
            return typeof(ParameterGroupButtonParameters);
        }

        private ParameterGroupType parameterType;
        [PropertyOrder(1)]
        public ParameterGroupType ParameterType
        {
            get { return parameterType; }
            set { parameterType = value; }
        }

        [PropertyOrder(2)]
        public int GroupNumber
        {
            get { return groupNumber; }
            set
            {
                // Out-of-range values are ignored, so the last valid number is kept.
                if (value < 1 || value > 5) return;
                groupNumber = value;
            }
        }
        public ParameterGroupButtonParameters()
        {
            ParameterType = ParameterGroupType.BaseChannel;
            GroupNumber = 1;
        }

        public override void NextParameterHint()
        {
            // At 5 the number wraps to 1 and the type switches. For example, BaseChannel 5 becomes
            // EffectChannel 1, and EffectChannel 5 becomes BaseChannel 1. Any type other than
            // BaseChannel also switches to BaseChannel.
            if (this.GroupNumber == 5)
            {
                GroupNumber = 1;
                if (ParameterType == ParameterGroupType.BaseChannel)
                    ParameterType = ParameterGroupType.EffectChannel;
                else
                    ParameterType = ParameterGroupType.BaseChannel;
            }
            else
                GroupNumber++;
        }
    }
}
