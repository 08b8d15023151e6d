/*
 * Selects one of a fixed list of keys, buttons, encoders and function keys, along with a
 * behaviour. A new instance starts on Menu. Behaviour is never assigned, so it starts as Click,
 * the first BehaviourType member. NextParameterHint is not overridden, so the base version, which
 * does nothing, applies.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    // ReSharper disable once InconsistentNaming
    public enum MPCOSCKeyParam
    {
        Menu,
        Preview,
        Macro,
        Fade,
        Delay,
        Snapshot,
        Bank,
        Edit,
        Undo,
        Clear,
        Copy,
        Move,
        Delete,
        Minus,
        Plus,
        Dot,
        Enter,
        Slash,
        Back,
        Full,
        Thru,
        At,
        Record,
        Update,
        Load,
        Group,
        Cue,
        Num0,
        Num1,
        Num2,
        Num3,
        Num4,
        Num5,
        Num6,
        Num7,
        Num8,
        Num9,
        HighLight,
        Last,
        Next,
        MainGo,
        MainBack,
        MainSnap,
        MainRelease,
        MainSelect,
        Beat,
        FXLink,
        GrandMasterFlash,
        FlashMasterFlash,
        EncoderBase1,
        EncoderBase2,
        EncoderBase3,
        EncoderBase4,
        EncoderFX1,
        EncoderFX2,
        EncoderFX3,
        EncoderFX4,
        F1,
        F2,
        F3,
        F4,
        F5,
        F6,
        F7,
        F8,
        F9,
        F10,
    }

    /// <summary>
    /// CopyParams copies between two instances only, because GetParameterType returns this type.
    /// </summary>
    [Serializable]
    public class KeyParameters: IParameters
    {
        public KeyParameters()
        {
            // Behaviour is left at its default value of 0, which is Click.
            OSCKey = MPCOSCKeyParam.Menu;
        }

        public override Type GetParameterType()
        {
            return typeof(KeyParameters);
        }

        /// <summary>
        /// The enum has no explicit values, so each key's number is its position in the list.
        /// Inserting a member in the middle shifts every later key.
        /// </summary>
        [PropertyOrder(1)]
        public MPCOSCKeyParam OSCKey { get; set; }

        [PropertyOrder(2)]
        public BehaviourType Behaviour { get; set; }
    }
}
