/*
 * Holds a bank number from 1 to 500 and a playback number from 1 to 100, with the bounds fixed in
 * the setters, plus a behaviour that defaults to Click. NextParameterHint advances the playback
 * and never touches the behaviour.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class OSCPlaybackButtonParameters:IParameters
    {
        [PropertyOrder(1)]
        public int BankNumber { 
            get => bankNumber;
            set
            {
                // An out-of-range bank number is dropped, and the previous value stays.
                if (value < 1 || value > 500)
                    return;
                bankNumber = value;
            }
        }

        [PropertyOrder(2)]
        public int PlaybackNumber {
            get => playbackNumber;
            set
            {
                if (value < 1 || value > 100)
                    return;
                playbackNumber = value;
            }
        }

        [PropertyOrder(3)]
        public BehaviourType Behaviour { get; set; }

        private int playbackNumber;
        private int bankNumber;
        public OSCPlaybackButtonParameters()
        {
            BankNumber = 1;
            PlaybackNumber = 1;
            Behaviour = BehaviourType.Click;
        }

        public override Type GetParameterType()
        {
            return typeof(OSCPlaybackButtonParameters);
        }

        /// <summary>
        /// At 100, the increment asks for 101, which the setter rejects, so the number stays at
        /// 100.
        /// </summary>
        public override void NextParameterHint()
        {
            PlaybackNumber++;
        }
    }
}
