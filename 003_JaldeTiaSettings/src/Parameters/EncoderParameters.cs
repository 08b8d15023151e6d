/*
 * Holds an encoder slot number from 1 to 4 and how its output is encoded, with a scroll amount and
 * two custom values. Defaults are slot 1, Left0_Right1, scroll 1, and custom values 1 and 127.
 * NextParameterHint moves to the next slot and wraps round.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class EncoderParameters : IParameters
    {
        [PropertyOrder(1)]
        public int EncoderNumber { get=>encoderNumber;
            set
            {
                // An out-of-range value is dropped silently, and the previous number stays.
                if (value < 1 || value > 4)
                    return;
                encoderNumber = value;
            }
        }
        
        [PropertyOrder(2)]
        public EncoderType EncoderOutputType { get; set; }

        [PropertyOrder(3)]
        public int ScrollAmmount{ get; set; }

        [PropertyOrder(4)]
        public int CustomLeft { get; set; }

        [PropertyOrder(5)]
        public int CustomRight { get; set; }

        /// <summary>
        /// This is 0 until the constructor assigns 1.
        /// </summary>
        private int encoderNumber;

        public EncoderParameters()
        {
            EncoderNumber = 1;
            ScrollAmmount = 1;
            EncoderOutputType = EncoderType.Left0_Right1;
            CustomLeft = 1;
            CustomRight = 127;
        }

        public override Type GetParameterType()
        {
            return typeof(EncoderParameters);
        }

        public override void NextParameterHint()
        {
            // This wraps from 4 back to 1: 4 % 4 + 1 = 1, while 2 % 4 + 1 = 3.
            EncoderNumber = EncoderNumber % 4 + 1;
        }
    }
}
