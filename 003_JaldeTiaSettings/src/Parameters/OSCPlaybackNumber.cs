/*
 * Holds a single playback number from 1 to 10. NextParameterHint advances it by one and stops at
 * 10, because the setter ignores 11.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class OSCPlaybackNumber : IParameters
    {
        public int PlaybackNumber {
            get => playbackNumber;
            set
            {
                // Values outside 1 to 10 are ignored, and the current number stays.
                if (value < 1 || value > 10)
                    return;
                playbackNumber = value;
            }
        }
        private int playbackNumber;

        public OSCPlaybackNumber()
        {
            PlaybackNumber = 1;
        }

        public override Type GetParameterType()
        {
            return typeof(OSCPlaybackNumber);
        }

        public override void NextParameterHint()
        {
            PlaybackNumber++;
        }
    }
}
