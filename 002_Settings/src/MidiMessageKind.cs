/*
 * Lists three MIDI message kinds; serializable so settings can store them.
 */
using System;

[Serializable]
public enum MidiMessageKind
{
    /// <summary>
    /// Value zero, so unset fields default to this.
    /// </summary>
    ControlChange,

    NoteOnOff,

    PitchBend
};
