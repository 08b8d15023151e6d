using RALMEFEN;
using radio42.Multimedia.Midi;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Un4seen.Bass;
using Un4seen.Bass.Misc;
using WindowsFormsApplication1.cs;
using WPFSoundVisualizationLib;

namespace Sample_BASS
{
    /// <summary>
    /// Plays one track on the BASS device chosen in Settings.SoundPortOut and sends each cue of
    /// pointData when playback passes its Point, and its release at its EndPoint.
    /// Cue types (DataPoint.SelectedOption): 1 MIDI, 2 OSC, 3 LUA, 4 ONYX, 5 with TypeData "5" a
    /// grandMA2 executor, and from 5 the named OSC ports of Constants.GetSelect.
    /// </summary>
    public class BassEngine : INotifyPropertyChanged, ISpectrumPlayer, IWaveformPlayer
    {
        private static BassEngine instance;
        private readonly SynchronizationContext context;
        private readonly Timer positionTimer;
        private readonly List<int> syncs = new List<int>();
        private readonly List<SYNCPROC> syncProcs = new List<SYNCPROC>();
        private readonly SYNCPROC endSync;
        private int activeStreamHandle;
        private bool isPlaying;
        private bool canPlay;
        private bool canPause;
        private bool canStop;
        private double channelLength;
        private TimeSpan selectionBegin;
        private TimeSpan selectionEnd;
        private TagLib.File fileTag;
        private string _bpmcount = "0";
        private double lastBeat;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler PositionReached;
        public event EventHandler<NoteSelectEventArgs> NoteSelectUpdate;

        public class NoteSelectEventArgs : EventArgs
        {
            public TimeSpan Point { get; set; }
            public TimeSpan Endpoint { get; set; }
        }

        public class BPMPoint
        {
            public TimeSpan Point { get; set; }
        }

        /// <summary>
        /// Property changes are raised on the thread that created the engine (the UI thread in the
        /// program), whichever thread the playback or a sync runs on.
        /// </summary>
        private BassEngine()
        {
            context = SynchronizationContext.Current;
            Bass.BASS_Init(RALMEFEN.Properties.Settings.Default.SoundPortOut, BassLike.HZ, BASSInit.BASS_DEVICE_DEFAULT, IntPtr.Zero);
            positionTimer = new Timer(PositionTimer_Tick);
            endSync = (handle, channel, data, user) => Stop();
        }

        public static BassEngine Instance
        {
            get { if (instance == null) instance = new BassEngine(); return instance; }
        }

        /// <summary>
        /// The cue list. pointDt is the same list, so the grid, the editing and the saving all
        /// work on one collection.
        /// </summary>
        public static ObservableCollection<DataPoint> pointData { get; set; } = new ObservableCollection<DataPoint>();

        public ObservableCollection<DataPoint> pointDt
        {
            get { return pointData; }
            set { pointData = value; }
        }

        public static bool firststart { get; set; } = true;

        public BPMCounter _bpm = new BPMCounter(20, BassLike.HZ);

        public ObservableCollection<BPMPoint> pointBPMdt { get; } = new ObservableCollection<BPMPoint>();

        public string bpmcount
        {
            get { return _bpmcount; }
            private set { _bpmcount = value; NotifyPropertyChanged("BPMCount"); }
        }

        #region Playback
        public int ActiveStreamHandle
        {
            get { return activeStreamHandle; }
            private set { activeStreamHandle = value; NotifyPropertyChanged("ActiveStreamHandle"); }
        }

        public TagLib.File FileTag
        {
            get { return fileTag; }
            private set { fileTag = value; NotifyPropertyChanged("FileTag"); }
        }

        public bool IsPlaying
        {
            get { return isPlaying; }
            private set { isPlaying = value; NotifyPropertyChanged("IsPlaying"); }
        }

        public bool CanPlay
        {
            get { return canPlay; }
            private set { canPlay = value; NotifyPropertyChanged("CanPlay"); }
        }

        public bool CanPause
        {
            get { return canPause; }
            private set { canPause = value; NotifyPropertyChanged("CanPause"); }
        }

        public bool CanStop
        {
            get { return canStop; }
            private set { canStop = value; NotifyPropertyChanged("CanStop"); }
        }

        public double ChannelLength
        {
            get { return channelLength; }
            private set { channelLength = value; NotifyPropertyChanged("ChannelLength"); }
        }

        /// <summary>
        /// The playback position in seconds, read from the stream.
        /// </summary>
        public double ChannelPosition
        {
            get { return ActiveStreamHandle == 0 ? 0 : Bass.BASS_ChannelBytes2Seconds(ActiveStreamHandle, Bass.BASS_ChannelGetPosition(ActiveStreamHandle)); }
            set
            {
                if (ActiveStreamHandle == 0) return;
                Bass.BASS_ChannelSetPosition(ActiveStreamHandle, Math.Max(0, Math.Min(value, ChannelLength)));
                NotifyPropertyChanged("ChannelPosition");
            }
        }

        public TimeSpan SelectionBegin
        {
            get { return selectionBegin; }
            set { selectionBegin = value; NotifyPropertyChanged("SelectionBegin"); }
        }

        public TimeSpan SelectionEnd
        {
            get { return selectionEnd; }
            set { selectionEnd = value; NotifyPropertyChanged("SelectionEnd"); }
        }

        public void OpenFile(string path)
        {
            Stop();
            if (ActiveStreamHandle != 0)
            {
                ClearEngine();
                Bass.BASS_StreamFree(ActiveStreamHandle);
                ActiveStreamHandle = 0;
            }
            int handle = Bass.BASS_StreamCreateFile(path, 0, 0, BASSFlag.BASS_DEFAULT);
            if (handle != 0)
            {
                ActiveStreamHandle = handle;
                ChannelLength = Bass.BASS_ChannelBytes2Seconds(handle, Bass.BASS_ChannelGetLength(handle));
                BassLike.SetVolume(handle, BassLike.volume);
                Bass.BASS_ChannelSetSync(handle, BASSSync.BASS_SYNC_END, 0, endSync, IntPtr.Zero);
                SetupSync();
                try
                {
                    FileTag = TagLib.File.Create(path);
                }
                catch (Exception)
                {
                    FileTag = null;
                }
            }
            else
            {
                Console.WriteLine("BassEngine: cannot open " + path);
                ChannelLength = 0;
                FileTag = null;
            }
            CanPlay = handle != 0;
            NotifyPropertyChanged("ChannelPosition");
        }

        public void Play()
        {
            if (!CanPlay) return;
            Bass.BASS_ChannelPlay(ActiveStreamHandle, false);
            IsPlaying = true;
            CanPlay = false;
            CanPause = true;
            CanStop = true;
            positionTimer.Change(0, 50);
        }

        public void Pause()
        {
            if (!CanPause) return;
            Bass.BASS_ChannelPause(ActiveStreamHandle);
            positionTimer.Change(Timeout.Infinite, Timeout.Infinite);
            IsPlaying = false;
            CanPlay = true;
            CanPause = false;
        }

        public void Stop()
        {
            positionTimer.Change(Timeout.Infinite, Timeout.Infinite);
            if (ActiveStreamHandle != 0)
            {
                Bass.BASS_ChannelStop(ActiveStreamHandle);
                Bass.BASS_ChannelSetPosition(ActiveStreamHandle, 0L);
            }
            IsPlaying = false;
            CanStop = false;
            CanPause = false;
            CanPlay = ActiveStreamHandle != 0;
            lastBeat = 0;
            NotifyPropertyChanged("ChannelPosition");
        }

        /// <summary>
        /// While playing: moves the clock and waveform, shows the counted BPM and, with a BPM
        /// counted, adds a beat point every beat.
        /// </summary>
        private void PositionTimer_Tick(object state)
        {
            NotifyPropertyChanged("ChannelPosition");
            string bpm = _bpm.BPM.ToString("0.0");
            if (bpm != bpmcount) bpmcount = bpm;
            double position = ChannelPosition;
            if (_bpm.BPM > 0 && position - lastBeat >= 60 / _bpm.BPM)
            {
                lastBeat = position;
                pointBPMdt.Add(new BPMPoint { Point = TimeSpan.FromSeconds(position) });
                NotifyPropertyChanged("pointBPM");
            }
        }
        #endregion

        #region Cues
        /// <summary>
        /// A cue at the playhead; fade (ms) sets its end.
        /// </summary>
        public void AddPoint(string note, string comment, int channel, int type, int fadeMs, string label)
        {
            TimeSpan point = TimeSpan.FromSeconds(ChannelPosition);
            AddPoint(note, comment, channel, type, point, point + TimeSpan.FromMilliseconds(fadeMs), fadeMs);
        }

        public void AddPoint(string note, string comment, int channel, int type, string label)
        {
            TimeSpan point = TimeSpan.FromSeconds(ChannelPosition);
            AddPoint(note, comment, channel, type, point, point, 0);
        }

        public void AddPoint(string note, string comment, int channel, int type, TimeSpan point, TimeSpan end, int delay)
        {
            Add(new DataPoint { Note = note, Comment = comment, Channel = channel, SelectedOption = type, Point = point, EndPoint = end, OSCData1 = 1, OSCData2 = 0 });
        }

        /// <summary>
        /// A command cue at the playhead: an OSC address with its two values and type, an Onyx cue
        /// list (data1) with its action (selectedOption), or a grandMA2 executor number.
        /// </summary>
        public void AddPoint(string cmd, string name, double data1, double data2, string typeData, int selectedOption, int type, string description)
        {
            TimeSpan point = TimeSpan.FromSeconds(ChannelPosition);
            Add(new DataPoint { Note = cmd, Comment = name, OSCData1 = data1, OSCData2 = data2, TypeData = typeData, Channel = selectedOption, SelectedOption = type, Point = point, EndPoint = point });
        }

        public void AddPointOldShow(string note, string comment, int data1, int data2, int channel, int selectedOption, TimeSpan point, TimeSpan end, int fade)
        {
            Add(new DataPoint { Note = note, Comment = comment, OSCData1 = data1, OSCData2 = data2, Channel = channel, SelectedOption = selectedOption, Point = point, EndPoint = end });
        }

        private void Add(DataPoint point)
        {
            point.Options = Constants.GetSelect();
            pointData.Add(point);
            SetSync(point);
        }

        /// <summary>
        /// Sets a sync at each cue's Point and EndPoint on the open stream.
        /// </summary>
        public void SetupSync()
        {
            ClearEngine();
            foreach (DataPoint point in pointData.ToList()) SetSync(point);
        }

        /// <summary>
        /// Removes all cue syncs from the open stream.
        /// </summary>
        public void ClearEngine()
        {
            foreach (int sync in syncs) Bass.BASS_ChannelRemoveSync(ActiveStreamHandle, sync);
            syncs.Clear();
            syncProcs.Clear();
        }

        private void SetSync(DataPoint point)
        {
            if (ActiveStreamHandle == 0) return;
            SYNCPROC start = (handle, channel, data, user) => CueReached(point, true);
            SYNCPROC end = (handle, channel, data, user) => CueReached(point, false);
            syncProcs.Add(start);
            syncProcs.Add(end);
            syncs.Add(Bass.BASS_ChannelSetSync(ActiveStreamHandle, BASSSync.BASS_SYNC_POS, Bass.BASS_ChannelSeconds2Bytes(ActiveStreamHandle, point.Point.TotalSeconds), start, IntPtr.Zero));
            syncs.Add(Bass.BASS_ChannelSetSync(ActiveStreamHandle, BASSSync.BASS_SYNC_POS, Bass.BASS_ChannelSeconds2Bytes(ActiveStreamHandle, point.EndPoint.TotalSeconds), end, IntPtr.Zero));
        }

        /// <summary>
        /// Runs on the playback thread. A sender that fails is logged, so playback goes on.
        /// </summary>
        private void CueReached(DataPoint point, bool start)
        {
            try
            {
                SendCue(point, start);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Cue " + point.Note + ": " + ex.Message);
            }
            if (!start) return;
            PositionReached?.Invoke(this, EventArgs.Empty);
            NoteSelectUpdate?.Invoke(this, new NoteSelectEventArgs { Point = point.Point, Endpoint = point.EndPoint });
        }

        /// <summary>
        /// Sends what the entry's toggle button sends: MIDI note on and note off, OSC Data1 and
        /// Data2, the Lua line, the Onyx action and the grandMA2 executor (the last three at the
        /// Point only).
        /// </summary>
        private void SendCue(DataPoint point, bool start)
        {
            if (point.SelectedOption == 1) SendMidi(point, start);
            else if (point.SelectedOption == 2) SendOsc(point, start, "OSC");
            else if (point.SelectedOption == 3) { if (start) SendLua(point); }
            else if (point.SelectedOption == 4) { if (start) SendOnyx(point); }
            else if (point.SelectedOption == 5 && point.TypeData == "5") { if (start) SendGrandMA2(point); }
            else if (point.SelectedOption >= 5) SendOsc(point, start, Constants.GetOSCPORTNamebySELECTOPT(point.SelectedOption));
        }

        /// <summary>
        /// The note number comes from LUAEngine's converter, which gives the same numbers as
        /// BassMidiPlayer's and reaches its message box only for a note it cannot read.
        /// </summary>
        private static void SendMidi(DataPoint point, bool noteOn)
        {
            byte note = (byte)RALMEFEN.LuaEngine.LUAEngine.Instance.getNumberFromMidiNote(point.Note);
            BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, new MidiShortMessage(noteOn ? MIDIStatus.NoteOn : MIDIStatus.NoteOff, (byte)point.Channel, note, 65, 0));
        }

        private static void SendOsc(DataPoint point, bool start, string portName)
        {
            MainWindow.SendMessage(point.Note, start ? point.OSCData1 : point.OSCData2, portName, point.TypeData);
        }

        private static void SendLua(DataPoint point)
        {
            RALMEFEN.LuaEngine.LUAEngine.Instance._lua.LuaCmd(point.Note);
        }

        private static void SendOnyx(DataPoint point)
        {
            RALMEFEN.Onyx.OnyxClass.SendMSG(Convert.ToInt32(point.Note), point.Channel);
        }

        private static void SendGrandMA2(DataPoint point)
        {
            RALMEFEN.Core.GrandMA2.GOExecutor(point.Note);
        }
        #endregion

        private void NotifyPropertyChanged(string propertyName)
        {
            if (context != null && SynchronizationContext.Current != context)
                context.Post(s => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)), null);
            else
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
