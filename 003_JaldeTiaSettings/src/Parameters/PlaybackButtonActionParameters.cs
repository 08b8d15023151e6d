/*
 * Holds a bank number and a playback number, each from 1 to 100, and a cue-list action. The
 * constructor sets both numbers to 1 and leaves Action at its default value, Go. NextParameterHint
 * advances the playback and stops at 100.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class PlaybackButtonActionParameters: IParameters
    {
        [PropertyOrder(1)]
        public int BankNumber { 
            get => bankNumber;
            set
            {
                if (value < 1 || value > 100)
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
        public CueListAction Action { get; set; }

        private int playbackNumber;
        private int bankNumber;
        public PlaybackButtonActionParameters()
        {
            // The action is not set here, so it defaults to Go, the first CueListAction member.
            BankNumber = 1;
            PlaybackNumber = 1;
        }

        public override Type GetParameterType()
        {
            return typeof(PlaybackButtonActionParameters);
        }

        public override void NextParameterHint()
        {
            // Only the playback advances. The bank and action stay as they are, and 101 is
            // rejected.
            PlaybackNumber++;
        }
    }
}
