// Stand-in for Bass.Net's radio42.Multimedia.Midi: one MIDI out port that writes each message it is sent to Console instead of reaching a MIDI driver.
using System;

namespace radio42.Multimedia.Midi
{
    public enum MIDIStatus : byte
    {
        NoteOff = 0x80,
        NoteOn = 0x90,
        MTCQuarterFrame = 0xF1
    }

    public enum MIDIError
    {
        MIDI_OK = 0,
        MIDI_ERROR_BADDEVICEID = 2,
        MIDI_ERROR_NOTOPEN = 64
    }

    public enum MidiMessageEventType
    {
        Opened,
        Closed
    }

    public class MidiMessageEventArgs : EventArgs
    {
        public MidiMessageEventArgs(MidiMessageEventType eventType, int deviceID)
        {
            EventType = eventType;
            DeviceID = deviceID;
        }

        public MidiMessageEventType EventType { get; }

        public int DeviceID { get; }
    }

    public delegate void MidiMessageEventHandler(object sender, MidiMessageEventArgs e);

    /// <summary>
    /// A channel message (status with channel, two data bytes) or a system message such as an MTC
    /// quarter frame (status and one data byte).
    /// </summary>
    public class MidiShortMessage
    {
        public MidiShortMessage(MIDIStatus status, byte channel, byte data1, byte data2, long timestamp)
        {
            Status = status;
            Channel = channel;
            Data1 = data1;
            Data2 = data2;
            Timestamp = timestamp;
        }

        public MidiShortMessage(MIDIStatus status, byte channel, int data, long timestamp)
            : this(status, channel, (byte)data, 0, timestamp)
        {
        }

        public MIDIStatus Status { get; }

        public byte Channel { get; }

        public byte Data1 { get; }

        public byte Data2 { get; }

        public long Timestamp { get; }

        public override string ToString()
        {
            return $"{Status} channel={Channel} data1={Data1} data2={Data2}";
        }
    }

    public class MidiSysExMessage
    {
        public byte[] Message { get; set; }

        public override string ToString()
        {
            return "SysEx " + BitConverter.ToString(Message ?? new byte[0]);
        }
    }

    public class MidiOutputDevice
    {
        public MidiOutputDevice(int deviceID)
        {
            DeviceID = deviceID;
        }

        public event MidiMessageEventHandler MessageReceived;

        public int DeviceID { get; }

        public bool IsOpened { get; private set; }

        public bool IsDisposed { get; private set; }

        public MIDIError LastErrorCode { get; private set; }

        public static int[] GetMidiPorts()
        {
            return new[] { 0 };
        }

        public static string GetDeviceDescription(int deviceID)
        {
            return deviceID == 0 ? "Stand-in MIDI Out" : null;
        }

        public bool Open()
        {
            if (GetDeviceDescription(DeviceID) == null)
            {
                LastErrorCode = MIDIError.MIDI_ERROR_BADDEVICEID;
                return false;
            }
            IsOpened = true;
            LastErrorCode = MIDIError.MIDI_OK;
            MessageReceived?.Invoke(this, new MidiMessageEventArgs(MidiMessageEventType.Opened, DeviceID));
            return true;
        }

        public bool Close()
        {
            if (!IsOpened) return false;
            IsOpened = false;
            MessageReceived?.Invoke(this, new MidiMessageEventArgs(MidiMessageEventType.Closed, DeviceID));
            return true;
        }

        public bool Send(MidiShortMessage message)
        {
            return Write(message.ToString());
        }

        public bool Send(MidiSysExMessage message)
        {
            return Write(message.ToString());
        }

        private bool Write(string message)
        {
            if (!IsOpened)
            {
                LastErrorCode = MIDIError.MIDI_ERROR_NOTOPEN;
                return false;
            }
            Console.WriteLine("MIDI OUT " + DeviceID + ": " + message);
            return true;
        }
    }
}
