/*
 * Holds a playback number checked against hidden bounds, by default 1 to 10, and a behaviour that
 * defaults to Click. NextParameterHint advances the playback and stops at the upper bound.
 */
using System;
using System.ComponentModel;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class OSCButtonParameters:IParameters
    {

        [PropertyOrder(2)]
        public int PlaybackNumber {
            get => playbackNumber;
            set
            {
                // A value outside the current bounds is ignored, and the old number stays.
                if (value < MinPlaybackNumber || value > MaxPlaybackNumber)
                    return;
                playbackNumber = value;
            }
        }

        [PropertyOrder(3)]
        public BehaviourType Behaviour { get; set; }

        [Browsable(false)]
        public int MinPlaybackNumber { get; set; }

        [Browsable(false)]
        public int MaxPlaybackNumber { get; set; }


        private int playbackNumber;
        public OSCButtonParameters()
        {
            // The bounds are set before PlaybackNumber, because with both bounds at 0 the value 1
            // would be rejected.
            MinPlaybackNumber = 1;
            MaxPlaybackNumber = 10;
            PlaybackNumber = 1;
            Behaviour = BehaviourType.Click;
        }

        public override Type GetParameterType()
        {
            return typeof(OSCButtonParameters);
        }

        public override void NextParameterHint()
        {
            // Unlike the other button classes, this advances the playback whatever the behaviour
            // is.
            PlaybackNumber++;
        }
    }
}
