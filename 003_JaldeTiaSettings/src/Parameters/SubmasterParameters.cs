/*
 * Holds a page number from 1 to 500 and a playback number from 1 to 24, both starting at 1.
 * NextParameterHint advances the playback and stops at 24.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class SubmasterParameters:IParameters
    {
        public int PageNumber {
            get => bankNumber;
            set
            {
                // The page number is stored in bankNumber, and out-of-range values are dropped.
                if (value < 1 || value > 500)
                    return;
                bankNumber = value;
            }
        }

        public int PlaybackNumber {
            get => playbackNumber;
            set
            {
                if (value < 1 || value > 24)
                    return;
                playbackNumber = value;
            }
        }

        private int playbackNumber;
        private int bankNumber;
        public SubmasterParameters()
        {
            PageNumber = 1;
            PlaybackNumber = 1;
        }

        public override Type GetParameterType()
        {
            return typeof(SubmasterParameters);
        }

        public override void NextParameterHint()
        {
            // At 24, the setter rejects 25, so the number stays at 24.
            PlaybackNumber++;
        }
    }
}
