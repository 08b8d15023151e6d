/*
 * Holds a bank and playback number plus a button behaviour. Each number is checked against hidden
 * bounds, which are plain properties rather than constants. A setter therefore accepts whatever
 * the current bounds allow, and those bounds travel with the object when IParameters.CopyParams
 * copies it. NextParameterHint walks the playbacks, pairing Hold and Release on the same playback.
 */
using System;
using System.ComponentModel;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class GenericButtonParameters:IParameters
    {
        [PropertyOrder(1)]
        public int BankNumber { 
            get => bankNumber;
            set
            {
                // Values outside the current bounds are ignored, so the old bank number stays.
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

        [PropertyOrder(3)]
        public BehaviourType Behaviour { get; set; }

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
        public GenericButtonParameters()
        {
            // The bounds are set first. While they are still 0, setting BankNumber or
            // PlaybackNumber to 1 would fail the check 1 > 0 and be dropped.
            MinBankNumber = 1;
            MaxBankNumber = 500;
            MinPlaybackNumber = 1;
            MaxPlaybackNumber = 10;
            BankNumber = 1;
            PlaybackNumber = 1;
            Behaviour = BehaviourType.Click;
        }

        public override Type GetParameterType()
        {
            return typeof(GenericButtonParameters);
        }

        public override void NextParameterHint()
        {
            // Hold moves to Release on the same playback. From Release it advances and goes back
            // to Hold, so Hold 3 becomes Release 3, then Hold 4.
            if(Behaviour == BehaviourType.Hold)
            {
                Behaviour = BehaviourType.Release;
            }
            else
            {
                // Click only advances. At the maximum of 10, the increment asks for 11, which the
                // setter rejects, so the number stays at 10.
                PlaybackNumber++;
                if(Behaviour == BehaviourType.Release)
                    Behaviour = BehaviourType.Hold;
            }
        }
    }
}
