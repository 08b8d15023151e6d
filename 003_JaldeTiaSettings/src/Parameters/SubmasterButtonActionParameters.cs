/*
 * Holds a page number from 1 to 500, a playback number from 1 to 24, and the cue list action to
 * apply.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class SubmasterButtonActionParameters : IParameters
    {
        private int playbackNumber;
        private int bankNumber;
        public override Type GetParameterType() { return typeof(SubmasterButtonActionParameters); }

        [PropertyOrder(1)]
        public int PageNumber
        {
            // The page number is stored in the field named bankNumber.
            get { return bankNumber; }
            set
            {
                if (value < 1 || value > 500) return;
                bankNumber = value;
            }
        }

        [PropertyOrder(2)]
        public int PlaybackNumber
        {
            get { return playbackNumber; }
            set
            {
                if (value < 1 || value > 24) return;
                playbackNumber = value;
            }
        }

        [PropertyOrder(3)]
        public CueListAction Action { get; set; }

        public SubmasterButtonActionParameters()
        {
            PageNumber = 1;
            PlaybackNumber = 1;
        }

        public override void NextParameterHint()
        {
            // At 24, the setter rejects 25, so the hint stays at 24 and does not move on to the
            // next page.
            PlaybackNumber++;
        }
    }
}
