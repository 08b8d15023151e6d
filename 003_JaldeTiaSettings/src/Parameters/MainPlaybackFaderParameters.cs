/*
 * Holds a playback number from 1 to 20. NextParameterHint advances it by one and stays at 20,
 * because the setter rejects 21.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class MainPlaybackFaderParameters:IParameters
    {

        public int PlaybackNumber {
            get => playbackNumber;
            set
            {
                // A value outside the range leaves the current number unchanged.
                if (value < 1 || value > 20)
                    return;
                playbackNumber = value;
            }
        }

        private int playbackNumber;
        public MainPlaybackFaderParameters()
        {
            PlaybackNumber = 1;
        }

        public override Type GetParameterType()
        {
            return typeof(MainPlaybackFaderParameters);
        }

        public override void NextParameterHint()
        {
            PlaybackNumber++;
        }
    }
}
