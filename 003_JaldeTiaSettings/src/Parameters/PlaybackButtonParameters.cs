/*
 * Declares the modifier key enum used by ModifierKeyParameters, then holds a page number from 1 to
 * 500, a playback number from 1 to 100 and a behaviour that defaults to Click. NextParameterHint
 * pairs Hold and Release on the same playback before moving to the next one.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    /// <summary>
    /// This has one member, Shift, which is also the default in ModifierKeyParameters.
    /// </summary>
    public enum JaldeTiaModifierKeys
    {
        Shift
    }
    [Serializable]
    public class PlaybackButtonParameters: IParameters
    {

        /// <summary>
        /// The page number is kept in the field named bankNumber. Values outside 1 to 500 are
        /// ignored.
        /// </summary>
        public int PageNumber {
            get => bankNumber;
            set
            {
                if (value < 1 || value > 500)
                    return;
                bankNumber = value;
            }
        }

        public int PlaybackNumber {
            get => playbackNumber;
            set
            {
                if (value < 1 || value > 100)
                    return;
                playbackNumber = value;
            }
        }

        public BehaviourType Behaviour { get; set; }

        private int playbackNumber;
        private int bankNumber;
        public PlaybackButtonParameters()
        {
            PageNumber = 1;
            PlaybackNumber = 1;
            Behaviour = BehaviourType.Click;
        }

        public override Type GetParameterType()
        {
            return typeof(PlaybackButtonParameters);
        }

        /// <summary>
        /// Hold moves to Release without advancing. Release advances and turns back into Hold, so
        /// Hold 5 becomes Release 5, then Hold 6. At 100, the increment is rejected.
        /// </summary>
        public override void NextParameterHint()
        {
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
