/*
 * Holds a playback number from 1 to 20, with the bounds fixed in the setter, and a behaviour that
 * defaults to Click. NextParameterHint pairs Hold and Release on the same playback before moving
 * on.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class MainPlaybackButtonParameters:IParameters
    {
        [PropertyOrder(1)]
        public int PlaybackNumber {
            get => playbackNumber;
            set
            {
                // Out-of-range values are discarded without any error.
                if (value < 1 || value > 20)
                    return;
                playbackNumber = value;
            }
        }

        [PropertyOrder(2)]
        public BehaviourType Behaviour { get; set; }

        private int playbackNumber;
        public MainPlaybackButtonParameters()
        {
            PlaybackNumber = 1;
        }

        public override Type GetParameterType()
        {
            return typeof(MainPlaybackButtonParameters);
        }

        public override void NextParameterHint()
        {
            // Hold moves to Release on the same playback. Release and Click advance, and Release
            // turns back into Hold. At 20, the increment is rejected.
            if(Behaviour == BehaviourType.Hold)
            {
                Behaviour = BehaviourType.Release;
            }
            else
            {
                PlaybackNumber++;
                if(Behaviour == BehaviourType.Release)
                    Behaviour = BehaviourType.Hold;
            }
        }
    }
}
