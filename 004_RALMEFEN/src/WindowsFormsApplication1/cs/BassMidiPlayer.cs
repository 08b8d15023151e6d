/*
 * Manages one MIDI output port and sends messages through it. StartDevice opens a port and stores
 * it in _outDevice, which GetPort reads, so StartDevice must run before GetPort. Open and close
 * outcomes go out through OpenPortEvent, and send outcomes through SendMidiEvent.
 * getNumberFromMidiNote turns text such as "A 4" into a note number, and GetFrameMiliseconds turns
 * PlayList.counter into an {offset, block} pair.
 */
using radio42.Multimedia.Midi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace WindowsFormsApplication1.cs
{
    public static class BassMidiPlayer
    {
        public static event SendMidiDelegate SendMidiEvent;
        public static event OpenPortDelegate OpenPortEvent;

        public delegate void OpenPortDelegate(bool Open);
        public delegate void SendMidiDelegate(bool Send);
        public static MidiOutputDevice _outDevice;

        private const int NotePerOctave = 12;
           
        public static List<int> GetMidiDevice()
        {
            // Returns the port IDs in the order GetMidiPorts reports them; an empty array gives an
            // empty list.
            List<int> midiDeviceIDSList = new List<int>();
            // Получаем список доступных устройств
            int[] availableDevices = MidiOutputDevice.GetMidiPorts();

            foreach (int deviceID in availableDevices)
            {
                // Получаем описание устройства по его ID
                string description = GetDeviceDiscript(deviceID);
                midiDeviceIDSList.Add(deviceID);
            }
            return midiDeviceIDSList;
        }

        public static string GetDeviceDiscript(int deviceID)
        {
            string description = MidiOutputDevice.GetDeviceDescription(deviceID);
            return description;
        }
     
       
        public static void StartDevice(int deviceID)
        {
            // Each call overwrites _outDevice with a new device object for deviceID.
            _outDevice = new MidiOutputDevice(deviceID);

            // open device
            if (!_outDevice.Open())
            {
                // A failed Open reports false and logs the device's last error code; the handler
                // for later open and close notices is attached only after a successful Open.
                OpenPortEvent?.Invoke(false);
                Console.WriteLine("Midi port already used! "+_outDevice.LastErrorCode.ToString()+ " Midi Error "+ GetDeviceDiscript(deviceID));
            }
            else
            {
                _outDevice.MessageReceived += OutDevice_MessageReceived;
                Console.WriteLine("Midi port:" + GetDeviceDiscript(deviceID) + " opened");
                OpenPortEvent?.Invoke(true);
            }

        }

    
        public static bool DeviceInfo(MidiOutputDevice deviceID)
        {
            // True only for a non-null device whose IsOpened is true; any exception while reading
            // it yields false.
            bool result = false;
            if(deviceID != null)
            try
            {
                if (deviceID is null) return false;
                if (deviceID.IsOpened) result = true; else result = false;
                
            }
            catch
            {
                result = false;
            }

            return result;
        }

        public static void StopDevice(MidiOutputDevice deviceID)
        {
          try
            {
                // If this Close throws, the catch calls Close once more, and a second failure
                // propagates to the caller.
                if (deviceID != null) deviceID.Close();
              
          }
            catch
            {
                deviceID.Close();
            }
        }
      
        public static int getNumberFromMidiNote(string note)
        {
            // Texts of zero or one character get " 0" appended, so "C" becomes "C 0" and returns 0
            // and "D" returns 2. Null or empty becomes " 0", whose empty name is refused with a
            // message and 0.
            if (string.IsNullOrEmpty(note) || note.Length <= 1)
            {
                // A lone note name is read at octave 0; an empty one is not a note name.
                note = note + " " + "0";
                string[] words = note.Split(' ');
                int count = words.Count();
                if (count > 1)
                {
                    string noteName = words[0];
                    int octave = Convert.ToInt32(words[1]);
                    string[] notes = { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
                    int index = notes.ToList().IndexOf(noteName);
                    if (index == -1)
                    {
                        MessageBox.Show("Note name not valid!");
                        return 0;
                    }

                    return (octave * NotePerOctave) + index;
                }
                else
                {
                    MessageBox.Show("Octave format NOTE not valid!");
                    return 0;
                }
            }

            // Longer text must be a note name and an octave separated by a space: "A 4" gives 4 ×
            // 12 + 9 = 57, while "C#" alone has no space and is refused with 0.
            string[] words2 = note.Split(' ');
            int count2 = words2.Count();
            if (count2 > 1)
            {
                string noteName = words2[0];
                // Convert.ToInt32 throws FormatException for a non-numeric octave, and nothing
                // here catches it.
                int octave = Convert.ToInt32(words2[1]);
                string[] notes = { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
                int index = notes.ToList().IndexOf(noteName);
                if (index == -1)
                {
                    MessageBox.Show("Note name not valid!");
                    return 0;
                }

                return (octave * NotePerOctave) + index;
            }
            else
            {
                MessageBox.Show("Octave format NOTE not valid!");
                return 0;
            }
        }

        public static void SendMidiMessage(MidiOutputDevice deviceID, MidiSysExMessage midi)
        {
            try
            {
                // Send's result is reported through SendMidiEvent; exceptions from Send or from
                // the event handlers are caught and only written to the console.
                bool status = deviceID.Send(midi);
                if (status)
                {
                    SendMidiEvent(true);
                }
                else
                {
                    SendMidiEvent(false);
                    Console.WriteLine("Error sending short message!");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        public static void SendMidiMessage(MidiOutputDevice deviceID, MidiShortMessage midi)
        {
            try
            {


                bool status = deviceID.Send(midi);
                if (status)
                {
                    SendMidiEvent(true);

                }
                else
                {
                    SendMidiEvent(false);
                    Console.WriteLine("Error sending short message!");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        public static int backLastDigit = 0;
        public static int[] GetFrameMiliseconds()
        {
            int a = 0; int b = 0;
            // Same split of PlayList.counter as in BassLike, except that 32 maps to {16, 1}.
            // Afterwards the counter is clamped rather than wrapped. For example, 20 gives {4, 1},
            // and from 26 on it is held at 26, so repeated calls keep returning {10, 1}.
            if (PlayList.counter > 0)
            {
                if (PlayList.counter >= 0 && PlayList.counter < 16)
                {
                    a = PlayList.counter;
                    b = 0;
                }
                else
                if (PlayList.counter >= 16 && PlayList.counter <= 32)
                {
                    a = PlayList.counter - 16;
                    b = 1;
                }
                else
                    b = 0;
            }

            if (PlayList.counter >= 26)
                PlayList.counter = 26;

            int[] returnParameters = { a, b };
            return returnParameters;

        }

        public static void OutDevice_MessageReceived(object sender, MidiMessageEventArgs e)
        {
            // Opened and Closed notices from the device are forwarded through OpenPortEvent as
            // true and false; other event types are ignored.
            if (e.EventType == MidiMessageEventType.Opened)
            {
                OpenPortEvent?.Invoke(true);
                Console.WriteLine("Midi device {0} opened.", GetDeviceDiscript(e.DeviceID));
            }
            else
            if (e.EventType == MidiMessageEventType.Closed)
            {
                OpenPortEvent?.Invoke(false);
                Console.WriteLine("Midi device {0} closed.", GetDeviceDiscript(e.DeviceID));
            }
        }

        public static bool GetPort()
        {
            // Reads _outDevice directly, so it needs the field set, as StartDevice does.
            if (_outDevice.IsOpened)
                return true;
            else
                return false;
        }


    }


}
