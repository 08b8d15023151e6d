// Stand-in for Bass.Net's Un4seen.Bass (the BASS sound library): no sound card is reached; a stream knows its file's length and its position advances by wall-clock time while it plays.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace Un4seen.Bass
{
    [Flags]
    public enum BASSInit
    {
        BASS_DEVICE_DEFAULT = 0
    }

    [Flags]
    public enum BASSFlag
    {
        BASS_DEFAULT = 0
    }

    public enum BASSActive
    {
        BASS_ACTIVE_STOPPED = 0,
        BASS_ACTIVE_PLAYING = 1,
        BASS_ACTIVE_PAUSED = 3
    }

    public enum BASSAttribute
    {
        BASS_ATTRIB_VOL = 2
    }

    public enum BASSSync
    {
        BASS_SYNC_POS = 0,
        BASS_SYNC_END = 2
    }

    public delegate void SYNCPROC(int handle, int channel, int data, IntPtr user);

    public class BASS_DEVICEINFO
    {
        public string name = "";

        public override string ToString()
        {
            return name;
        }
    }

    public static class Bass
    {
        // Bytes per second of a stream whose format is not read from a WAV header: 44100 Hz, stereo, 16 bit.
        private const double DefaultBytesPerSecond = 44100 * 4;

        private class Sync
        {
            public int Handle;
            public BASSSync Type;
            public long Position;
            public SYNCPROC Proc;
            public IntPtr User;
        }

        private class Stream
        {
            public long Length;
            public double BytesPerSecond;
            public long Start;
            public long Checked;
            public readonly Stopwatch Clock = new Stopwatch();
            public bool Paused;
            public float Volume = 1f;
            public readonly List<Sync> Syncs = new List<Sync>();

            public long Position
            {
                get { return Math.Min(Length, Start + (long)(Clock.Elapsed.TotalSeconds * BytesPerSecond)); }
            }
        }

        private static readonly object sync = new object();
        private static readonly Dictionary<int, Stream> streams = new Dictionary<int, Stream>();
        private static int lastHandle;
        private static Timer playTimer;

        public static bool BASS_Init(int device, int freq, BASSInit flags, IntPtr win)
        {
            return device == -1 || device == 0;
        }

        public static bool BASS_GetDeviceInfo(int device, BASS_DEVICEINFO info)
        {
            if (device != 0) return false;
            info.name = "Stand-in sound output";
            return true;
        }

        /// <summary>
        /// Returns 0 when the file is missing or its length cannot be read.
        /// </summary>
        public static int BASS_StreamCreateFile(string file, long offset, long length, BASSFlag flags)
        {
            Stream stream = new Stream();
            try
            {
                if (!ReadWaveHeader(file, stream))
                {
                    using (TagLib.File tag = TagLib.File.Create(file))
                    {
                        stream.BytesPerSecond = DefaultBytesPerSecond;
                        stream.Length = (long)(tag.Properties.Duration.TotalSeconds * DefaultBytesPerSecond);
                    }
                }
            }
            catch (Exception)
            {
                return 0;
            }
            lock (sync)
            {
                streams[++lastHandle] = stream;
                return lastHandle;
            }
        }

        private static bool ReadWaveHeader(string file, Stream stream)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                if (reader.BaseStream.Length < 12 || Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF") return false;
                reader.ReadInt32();
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE") return false;
                while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                {
                    string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    int size = reader.ReadInt32();
                    long next = reader.BaseStream.Position + size + (size & 1);
                    if (id == "fmt ")
                    {
                        reader.ReadBytes(8);
                        stream.BytesPerSecond = reader.ReadInt32();
                    }
                    else if (id == "data")
                    {
                        stream.Length = Math.Min(size, reader.BaseStream.Length - reader.BaseStream.Position);
                        return stream.BytesPerSecond > 0;
                    }
                    reader.BaseStream.Position = next;
                }
            }
            return false;
        }

        public static bool BASS_StreamFree(int handle)
        {
            lock (sync)
            {
                return streams.Remove(handle);
            }
        }

        private static Stream Get(int handle)
        {
            Stream stream;
            streams.TryGetValue(handle, out stream);
            return stream;
        }

        public static bool BASS_ChannelPlay(int handle, bool restart)
        {
            lock (sync)
            {
                Stream stream = Get(handle);
                if (stream == null) return false;
                if (restart || stream.Position >= stream.Length) SetPosition(stream, 0);
                stream.Paused = false;
                stream.Clock.Start();
                if (playTimer == null) playTimer = new Timer(PlayTimer_Tick, null, 5, 5);
                return true;
            }
        }

        public static bool BASS_ChannelPause(int handle)
        {
            lock (sync)
            {
                Stream stream = Get(handle);
                if (stream == null || !stream.Clock.IsRunning) return false;
                SetPosition(stream, stream.Position);
                stream.Paused = true;
                return true;
            }
        }

        public static bool BASS_ChannelStop(int handle)
        {
            lock (sync)
            {
                Stream stream = Get(handle);
                if (stream == null) return false;
                SetPosition(stream, stream.Position);
                stream.Paused = false;
                return true;
            }
        }

        public static BASSActive BASS_ChannelIsActive(int handle)
        {
            lock (sync)
            {
                Stream stream = Get(handle);
                if (stream == null) return BASSActive.BASS_ACTIVE_STOPPED;
                if (stream.Clock.IsRunning) return BASSActive.BASS_ACTIVE_PLAYING;
                return stream.Paused ? BASSActive.BASS_ACTIVE_PAUSED : BASSActive.BASS_ACTIVE_STOPPED;
            }
        }

        public static long BASS_ChannelGetLength(int handle)
        {
            lock (sync)
            {
                Stream stream = Get(handle);
                return stream == null ? -1 : stream.Length;
            }
        }

        public static long BASS_ChannelGetPosition(int handle)
        {
            lock (sync)
            {
                Stream stream = Get(handle);
                return stream == null ? -1 : stream.Position;
            }
        }

        public static bool BASS_ChannelSetPosition(int handle, long pos)
        {
            lock (sync)
            {
                Stream stream = Get(handle);
                if (stream == null || pos < 0 || pos > stream.Length) return false;
                bool playing = stream.Clock.IsRunning;
                SetPosition(stream, pos);
                if (playing) stream.Clock.Start();
                return true;
            }
        }

        public static bool BASS_ChannelSetPosition(int handle, double seconds)
        {
            return BASS_ChannelSetPosition(handle, BASS_ChannelSeconds2Bytes(handle, seconds));
        }

        private static void SetPosition(Stream stream, long pos)
        {
            stream.Clock.Reset();
            stream.Start = pos;
            stream.Checked = pos;
        }

        public static double BASS_ChannelBytes2Seconds(int handle, long pos)
        {
            lock (sync)
            {
                Stream stream = Get(handle);
                return stream == null || pos < 0 ? -1 : pos / stream.BytesPerSecond;
            }
        }

        public static long BASS_ChannelSeconds2Bytes(int handle, double seconds)
        {
            lock (sync)
            {
                Stream stream = Get(handle);
                return stream == null ? -1 : (long)(seconds * stream.BytesPerSecond);
            }
        }

        public static bool BASS_ChannelSetAttribute(int handle, BASSAttribute attrib, float value)
        {
            lock (sync)
            {
                Stream stream = Get(handle);
                if (stream == null) return false;
                stream.Volume = value;
                return true;
            }
        }

        public static int BASS_ChannelSetSync(int handle, BASSSync type, long param, SYNCPROC proc, IntPtr user)
        {
            lock (sync)
            {
                Stream stream = Get(handle);
                if (stream == null) return 0;
                Sync s = new Sync { Handle = ++lastHandle, Type = type, Position = param, Proc = proc, User = user };
                stream.Syncs.Add(s);
                return s.Handle;
            }
        }

        public static bool BASS_ChannelRemoveSync(int handle, int sync)
        {
            lock (Bass.sync)
            {
                Stream stream = Get(handle);
                return stream != null && stream.Syncs.RemoveAll(s => s.Handle == sync) > 0;
            }
        }

        /// <summary>
        /// Calls the procedures of the position syncs that playback has passed since the last tick,
        /// and at the end of a stream stops it and calls its end syncs.
        /// </summary>
        private static void PlayTimer_Tick(object state)
        {
            List<KeyValuePair<int, Sync>> due = new List<KeyValuePair<int, Sync>>();
            lock (sync)
            {
                foreach (KeyValuePair<int, Stream> pair in streams)
                {
                    Stream stream = pair.Value;
                    if (!stream.Clock.IsRunning) continue;
                    long pos = stream.Position;
                    bool end = pos >= stream.Length;
                    foreach (Sync s in stream.Syncs)
                    {
                        if (s.Type == BASSSync.BASS_SYNC_POS ? s.Position >= stream.Checked && (s.Position < pos || end && s.Position <= pos) : end)
                            due.Add(new KeyValuePair<int, Sync>(pair.Key, s));
                    }
                    stream.Checked = pos;
                    if (end)
                    {
                        stream.Clock.Reset();
                        stream.Start = stream.Length;
                    }
                }
            }
            foreach (KeyValuePair<int, Sync> pair in due)
                pair.Value.Proc(pair.Value.Handle, pair.Key, 0, pair.Value.User);
        }
    }
}

namespace Un4seen.Bass.Misc
{
    /// <summary>
    /// Counts beats per minute from tapped beats.
    /// </summary>
    public class BPMCounter
    {
        private readonly List<long> taps = new List<long>();
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private int samplerate;

        public BPMCounter(int timerfreq, int samplerate)
        {
            this.samplerate = samplerate;
        }

        public double BPM { get; private set; }

        public void TapBeat()
        {
            taps.Add(clock.ElapsedMilliseconds);
            if (taps.Count > 8) taps.RemoveAt(0);
            if (taps.Count > 1) BPM = 60000.0 * (taps.Count - 1) / (taps[taps.Count - 1] - taps[0]);
        }

        /// <summary>
        /// Resets what the counter analyses from audio, which this stand-in does not do; the tapped
        /// beats and their BPM stay.
        /// </summary>
        public void Reset(int samplerate)
        {
            SetSamperate(samplerate);
        }

        public void SetSamperate(int samplerate)
        {
            this.samplerate = samplerate;
        }
    }
}

namespace Un4seen.BassWasapi
{
    /// <summary>
    /// The WASAPI output add-on; the player imports its namespace and calls none of it.
    /// </summary>
    public static class BassWasapi
    {
    }
}
