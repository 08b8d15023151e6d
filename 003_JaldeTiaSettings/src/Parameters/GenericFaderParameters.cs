/*
 * Holds a bank and playback number for a fader, each checked against hidden Min and Max
 * properties. The defaults are bank 1 to 500 and playback 1 to 10. NextParameterHint steps to the
 * next playback and stops at the upper bound.
 */
using System;
using System.ComponentModel;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class GenericFaderParameters:IParameters
    {
        [PropertyOrder(1)]
        public int BankNumber { 
            get => bankNumber;
            set
            {
                // A value outside the current bounds is ignored, and the old bank number stays.
                if (value < MinBankNumber || value > MaxBankNumber)
                    return;
                bankNumber = value;
            }
        }

        [PropertyOrder(2)]
        public int PlaybackNumber {
            get => playbackNumber;
            set
            {
                if (value < MinPlaybackNumber || value > MaxPlaybackNumber)
                    return;
                playbackNumber = value;
            }
        }

        [Browsable(false)]
        public int MinPlaybackNumber {
            get; set;
        }

        [Browsable(false)]
        public int MaxPlaybackNumber {
            get; set;
        }

        [Browsable(false)]
        public int MinBankNumber {
            get; set;
        }

        [Browsable(false)]
        public int MaxBankNumber {
            get; set;
        }

        private int playbackNumber;
        private int bankNumber;
        public GenericFaderParameters()
        {
            // The bounds must be set before the numbers, because a bound of 0 would reject the
            // initial value of 1.
            MinBankNumber = 1;
            MaxBankNumber = 500;
            MinPlaybackNumber = 1;
            MaxPlaybackNumber = 10;
            BankNumber = 1;
            PlaybackNumber = 1;
        }

        public override Type GetParameterType()
        {
            return typeof(GenericFaderParameters);
        }

        public override void NextParameterHint()
        {
            // At the maximum, the setter rejects the incremented value, so the number stays put.
            PlaybackNumber++;
        }
    }
}
