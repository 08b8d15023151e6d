using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using RALMEFEN;
using MTCTimecode;
using RALMEFEN.Model;
using RALMEFEN.Properties;
using Sample_BASS;
using WindowsFormsApplication1.cs;
using Xunit;

namespace Tests.Player
{
    [Collection("PlayerState")]
    public class EngineTests
    {
        static EngineTests()
        {
            BassMidiPlayer.SendMidiEvent += sent => { };
        }

        static BassEngine Engine => BassEngine.Instance;

        /// <summary>
        /// A silent WAV: 8000 Hz, mono, 16 bit.
        /// </summary>
        static string Wav(double seconds)
        {
            string file = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N") + ".wav");
            int data = (int)(seconds * 16000);
            using (BinaryWriter w = new BinaryWriter(File.Create(file)))
            {
                w.Write("RIFF".ToCharArray()); w.Write(36 + data); w.Write("WAVEfmt ".ToCharArray());
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
                w.Write("data".ToCharArray()); w.Write(data); w.Write(new byte[data]);
            }
            return file;
        }

        static void Open(double seconds)
        {
            BassEngine.pointData.Clear();
            Engine.OpenFile(Wav(seconds));
        }

        internal static string Capture(Action action)
        {
            TextWriter old = Console.Out;
            StringWriter sw = new StringWriter();
            TextWriter captured = TextWriter.Synchronized(sw);
            Console.SetOut(captured);
            try { action(); } finally { Console.SetOut(old); }
            // A timer thread may still be inside a WriteLine it began before the writer was put back.
            lock (captured) return sw.ToString();
        }

        [Fact]
        public void OpenFile_Wav_GivesLengthAndCanPlay_MissingFileCannot()
        {
            Open(2.5);
            Assert.Equal(2.5, Engine.ChannelLength, 3);
            Assert.True(Engine.CanPlay);

            Engine.OpenFile(Path.Combine(Path.GetTempPath(), "tests-missing.wav"));
            Assert.False(Engine.CanPlay);
            Assert.Equal(0d, Engine.ChannelLength);
        }

        [Fact]
        public void AddPoint_PutsCueInTheOneList()
        {
            Open(2);
            Engine.ChannelPosition = 1;
            Engine.AddPoint("C 4", "intro", 2, 1, 250, "Кью");

            Assert.Same(BassEngine.pointData, Engine.pointDt);
            WPFSoundVisualizationLib.DataPoint cue = Assert.Single(Engine.pointDt);
            Assert.Equal(TimeSpan.FromSeconds(1), cue.Point);
            Assert.Equal(TimeSpan.FromSeconds(1.25), cue.EndPoint);
            Assert.Equal(new object[] { "C 4", "intro", 2, 1 }, new object[] { cue.Note, cue.Comment, cue.Channel, cue.SelectedOption });
        }

        /// <summary>
        /// The cues are loaded before the track is opened, as the playlist does, and the second run
        /// follows a delete re-synced the way the cue grid's delete handler does.
        /// </summary>
        [Fact]
        public void Play_PastMidiCuesAndTheirEnds_SendsNoteOnThenRelease_AlsoAfterADelete_AndRaisesNoteSelectUpdate()
        {
            BassEngine.pointData.Clear();
            BassMidiPlayer.StartDevice(0);
            Engine.AddPoint("C 4", "cue", 1, 1, TimeSpan.FromSeconds(0.1), TimeSpan.FromSeconds(0.3), 0);
            Engine.AddPoint("D 4", "cue", 1, 1, TimeSpan.FromSeconds(0.35), TimeSpan.FromSeconds(0.4), 0);
            Engine.OpenFile(Wav(2));
            List<TimeSpan> selected = new List<TimeSpan>();
            EventHandler<BassEngine.NoteSelectEventArgs> handler = (s, e) => { selected.Add(e.Point); selected.Add(e.Endpoint); };
            Engine.NoteSelectUpdate += handler;
            string output = Capture(() =>
            {
                Engine.Play();
                Thread.Sleep(600);
                Engine.Stop();
                BassEngine.pointData.RemoveAt(0);
                Engine.SetupSync();
                Engine.Play();
                Thread.Sleep(600);
                Engine.Stop();
            });
            Engine.NoteSelectUpdate -= handler;

            string[] midi = output.Split('\n').Where(l => l.Contains("MIDI OUT")).Select(l => l.Trim().Substring(12)).ToArray();
            Assert.Equal(new[] { "NoteOn channel=1 data1=48 data2=65", "NoteOff channel=1 data1=48 data2=65", "NoteOn channel=1 data1=50 data2=65",
                "NoteOff channel=1 data1=50 data2=65", "NoteOn channel=1 data1=50 data2=65", "NoteOff channel=1 data1=50 data2=65" }, midi);
            Assert.Equal(new[] { 0.1, 0.3, 0.35, 0.4, 0.35, 0.4 }.Select(TimeSpan.FromSeconds), selected);
        }

        /// <summary>
        /// The tap button's call sequence: TapBeat, then Reset and SetSamperate.
        /// </summary>
        [Fact]
        public void TappedBeats_GiveABpm_AndBeatPointsDuringPlayback()
        {
            Open(2);
            Engine.pointBPMdt.Clear();
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    Engine._bpm.TapBeat();
                    Engine._bpm.Reset(22400);
                    Engine._bpm.SetSamperate(22400);
                    Thread.Sleep(100);
                }
                Engine.Play();
                Thread.Sleep(600);
                Engine.Stop();
                Assert.InRange(Engine._bpm.BPM, 400, 700);
                Assert.InRange(Engine.pointBPMdt.Count, 3, 7);
            }
            finally { Engine._bpm = new Un4seen.Bass.Misc.BPMCounter(20, BassLike.HZ); }
        }

        [Fact]
        public void WriteDataGrid_ThenLoadDataGrid_GivesSameCues_ForANewTrack()
        {
            Constants.initApp();
            string show = "tests-" + Guid.NewGuid().ToString("N");
            Open(2);
            Filesystem.LoadDataGrid(show);
            Engine.AddPoint("C 4", "a", 1, 1, TimeSpan.FromSeconds(0.5), TimeSpan.FromSeconds(1), 0);
            Engine.AddPoint("/light/1", "b", 0d, 0d, "int", 0, 2, "b");
            Filesystem.WriteDataGrid(show, Engine.pointDt);

            BassEngine.pointData.Clear();
            Filesystem.LoadDataGrid(show);

            Assert.Equal(new[] { "/light/1|b|2|00:00:00|00:00:00", "C 4|a|1|00:00:00.5000000|00:00:01" },
                Engine.pointDt.Select(p => string.Join("|", p.Note, p.Comment, p.SelectedOption, p.Point, p.EndPoint)));
        }

        [Fact]
        public void LoadDataGrid_OldPointDataShow_LoadsThroughAddPointOldShow()
        {
            Constants.initApp();
            string show = "tests-" + Guid.NewGuid().ToString("N");
            Serializator.Serialize(Constants.pathShows + show + ".dat", new List<PointData>
            {
                new PointData { Note = "D 3", Comment = "old", Channel = 4, SelectedOption = 1, Point = TimeSpan.FromSeconds(2), EndPoint = TimeSpan.FromSeconds(3), Fade = "0" }
            });
            Open(4);

            Filesystem.LoadDataGrid(show);

            WPFSoundVisualizationLib.DataPoint cue = Assert.Single(BassEngine.pointData);
            Assert.Equal("D 3|old|4|1|00:00:02|00:00:03", string.Join("|", cue.Note, cue.Comment, cue.Channel, cue.SelectedOption, cue.Point, cue.EndPoint));

            // A legacy .txt show: option, start, end, comment, OSC port and last time per cue.
            File.WriteAllLines(Constants.pathShows + show + ".txt", new[] { "2", "00:00:01", "00:00:02", "c", "7", "last" });
            Filesystem.LoadDataGrid(show);

            cue = Assert.Single(BassEngine.pointData);
            Assert.Equal("2|00:00:01|00:00:02|7|c", string.Join("|", cue.SelectedOption, cue.Point, cue.EndPoint, cue.PortOSC, cue.Comment));

            // A .dat that holds any other type is refused before that type is made.
            File.Delete(Constants.pathShows + show + ".txt");
            Serializator.Serialize(Constants.pathShows + show + ".dat", new List<Version> { new Version(1, 0) });
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => Filesystem.LoadDataGrid(show));
        }

        [Fact]
        public void PlaylistManager_AddsFileToPlaylist_AndReadsSavedPlaylistsBack()
        {
            string wav = Wav(3);
            string file = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N") + ".dat");
            ObservableCollection<Playlist> playlists = new ObservableCollection<Playlist>();
            PlaylistManager manager = new PlaylistManager();
            manager.AddPlaylist(playlists, "Show");
            manager.AddPlaylist(playlists, "Encore");
            manager.AddFileToPlaylist(playlists, wav, "Encore");
            manager.AddFileToPlaylist(playlists, wav, "");
            PlaylistManager.SerializePlaylists(playlists, file);

            ObservableCollection<Playlist> read = new ObservableCollection<Playlist> { new Playlist { Name = "Default" } };
            Assert.Same(read, PlaylistManager.DeserializePlaylists(read, file));

            Assert.Equal(new[] { "Show", "Encore" }, read.Select(p => p.Name));
            PlaylistManager.Song song = Assert.Single(read[1].Songs);
            Assert.Equal(wav, song.FilePath);
            Assert.Equal(Path.GetFileNameWithoutExtension(wav), song.Name);
            Assert.Equal(3, TimeSpan.Parse(song.Duration).TotalSeconds, 2);
            Assert.Single(read[0].Songs);
            Assert.Empty(PlaylistManager.DeserializePlaylists(read, file + ".missing"));

            // The legacy playlist.txt is written in full even when it did not exist yet.
            File.Delete("playlist.txt");
            PlayList.files.Clear();
            PlayList.files.Add(wav);
            Filesystem.WritePlaylist();
            Assert.Equal(new[] { wav }, File.ReadAllLines("playlist.txt"));
            File.Delete("playlist.txt");
        }

        [Fact]
        public void MidiTimecode_SendsEightQuarterFramesOfThePosition_ToAPortOpenedAfterIt()
        {
            Open(3);
            BassMidiPlayer._outDevice = null;
            MidiTimecodeOut generator = new MidiTimecodeOut(BassMidiPlayer._outDevice, 1);
            BassMidiPlayer.StartDevice(0);
            Engine.Play();
            // The stream stands still under the playing engine, so every tick reads 1.66 s.
            Un4seen.Bass.Bass.BASS_ChannelPause(Engine.ActiveStreamHandle);
            Engine.ChannelPosition = 1.66;
            try
            {
                // Frame 16 of second 1 at 25 fps, and frame 19 at 30 fps; a frame goes out as its
                // low four bits and its high bit.
                Assert.Equal(new[] { 0, 1, 1, 0, 0, 0, 0, 0 }, QuarterFrames());
                generator.OnValueChanged(3);
                Assert.Equal(new[] { 3, 1, 1, 0, 0, 0, 0, 0 }, QuarterFrames());
            }
            finally { Engine.Stop(); }
        }

        /// <summary>
        /// The values of the first full run of pieces 0 to 7 sent in 300 ms.
        /// </summary>
        static int[] QuarterFrames()
        {
            string output = Capture(() =>
            {
                Constants.MTCEnable = true;
                Thread.Sleep(300);
                Constants.MTCEnable = false;
            });
            int[] all = output.Split('\n').Where(l => l.Contains("MTCQuarterFrame"))
                .Select(l => int.Parse(l.Substring(l.IndexOf("data1=") + 6).Split(' ')[0])).ToArray();
            // One piece a tick, a tick being a quarter frame of 10 ms at 25 fps or 8.3 ms at 30.
            Assert.InRange(all.Length, 8, 48);
            int[] data = Enumerable.Range(0, Math.Max(0, all.Length - 7)).Select(i => all.Skip(i).Take(8).ToArray())
                .FirstOrDefault(run => run.Select(d => d >> 4).SequenceEqual(Enumerable.Range(0, 8)));
            Assert.NotNull(data);
            return data.Select(d => d & 0x0F).ToArray();
        }

        [Fact]
        public void ArtNetTimecode_SendsTimeCodePacketOfThePosition_ToTheSetAddress_OnlyWhileEnabled()
        {
            Settings.Default.ArtNet_Enable = false;
            Settings.Default.ArtNetAddress = "127.0.0.1";
            Settings.Default.ArtNet_FPS = 1;
            Open(70);
            Engine.ChannelPosition = 61.2;
            byte[] packet;
            using (UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, ArtNetTimecode.ArtNetTimecode.Port)))
            {
                listener.Client.ReceiveTimeout = 3000;
                Thread sender = new Thread(ArtNetTimecode.ArtNetTimecode.StartTimeCodeArtnet) { IsBackground = true };
                Engine.Play();
                sender.Start();
                IPEndPoint from = null;
                try
                {
                    listener.Client.ReceiveTimeout = 500;
                    Assert.Throws<SocketException>(() => listener.Receive(ref from));
                    Settings.Default.ArtNet_Enable = true;
                    listener.Client.ReceiveTimeout = 3000;
                    packet = listener.Receive(ref from);
                }
                finally { sender.Abort(); Engine.Stop(); Settings.Default.ArtNet_Enable = false; }
            }

            Assert.Equal("Art-Net\0", System.Text.Encoding.ASCII.GetString(packet, 0, 8));
            Assert.Equal(new byte[] { 0x00, 0x97, 0, 14 }, packet.Skip(8).Take(4));
            Assert.InRange(packet[14], 5, 24);
            Assert.Equal(new byte[] { 1, 1, 0, (byte)ArtNetTimecode.Types.EBU }, packet.Skip(15).Take(4));
        }
    }
}
