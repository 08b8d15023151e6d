using radio42.Multimedia.Midi;

namespace RALMEFEN.MidiTimeCode
{
    /// <summary>
    /// The main window's name for the MIDI timecode sender, MTCTimecode.MidiTimecodeOut.
    /// </summary>
    public class MIDITINECODEGenerator : MTCTimecode.MidiTimecodeOut
    {
        public MIDITINECODEGenerator(MidiOutputDevice outDevice, int fpsIndex) : base(outDevice, fpsIndex)
        {
        }
    }
}
