/*
 * Drives the main window of a show-control audio player: it loads tracks into playlists, plays
 * them through the BassEngine singleton, and lets the user place timed cue points that send MIDI
 * notes, OSC messages, Lua commands or plugin actions at set positions. The constructor wires
 * everything in a fixed order: plugin tabs, settings, data contexts, engine property events,
 * licence and update timers, console redirection into a text box, and optional MIDI and Art-Net
 * inputs. Cue points live in BassEngine.pointData and BassEngine.Instance.pointDt. Most editing
 * handlers change those lists and then persist them through Filesystem.WriteDataGrid, keyed by the
 * current track in FilePath. Many buttons act on the active tab tag: under "Tab1" they add a cue
 * at the playhead, and under "Tab3" they append a line to the Lua editor.
 */
using AudioInitialization.AudioSource;
using AutoUpdaterDotNET;
using Bespoke.Osc;
using RALMEFEN;
using RALMEFEN.Dialogs;
using RALMEFEN.LuaEngine;
using MTCTimecode;
using RALMEFEN.Resolume;
using RALMEFEN.Tabs;
using RALMEFEN.ViewModel;
using radio42.Multimedia.Midi;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using TagLib;
using TagLib.Ape;
using WindowsFormsApplication1.cs;
using WPFSoundVisualizationLib;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using Message = Bespoke.Osc.OscMessage;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using System.Windows.Shapes;
using GrandMA2TelnetLibrary;
using RALMEFEN.Core;
using RALMEFEN.Onyx;
using OnyWrapper;
using File = System.IO.File;
using Path = System.IO.Path;
using ResolumeResolume = RALMEFEN.Resolume.Resolume;

namespace Sample_BASS
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Read once from Settings.OSCPorts when the class is first initialised. The SendMessage
        /// overloads without a port name use this copy, while those given the port name "OSC" read
        /// Settings.OSCPorts again on every call, so only the latter pick up a port changed later
        /// in settings.
        /// </summary>
        public static int OSCport = RALMEFEN.Properties.Settings.Default.OSCPorts;
        public static string PlaylistText = "";
        /// <summary>
        /// Full path of the current track with its extension removed (see UserControl_ButtonClick).
        /// PlayList.GetFileName(FilePath) is the key under which the cue list is loaded and every
        /// save in this class writes the track's points.
        /// </summary>
        public static string FilePath = "";
        public static string FileName = "";
        /// <summary>
        /// Text shown by OnEndDemos before the process exits.
        /// </summary>
        static string licestatus = "No license";
        public static int playlistID = new int();
        /// <summary>
        /// Starts as the engine held by the LUAEngine singleton. The constructor then creates a new
        /// engine and stores it both here and back in LUAEngine.Instance._lua, so the editor's run
        /// button and the singleton share one instance.
        /// </summary>
        private RALMEFEN.LuaEngine.LUAEngine _lua = RALMEFEN.LuaEngine.LUAEngine.Instance._lua;
        private DispatcherTimer dispatcherTimer = new DispatcherTimer();
        public static System.Timers.Timer aTimer;
        public static System.Timers.Timer TimerProg;
        static System.Timers.Timer DelayTimerMessage;
        /// <summary>
        /// When true the clock shows time remaining (length minus position), otherwise time
        /// elapsed. clockDisplay_MouseDown flips it and saves it to the same setting.
        /// </summary>
        bool timerLblTimeContr = RALMEFEN.Properties.Settings.Default.TimeReversTrue;
        /// <summary>
        /// Together with MIDIorOSCmessageText, decides whether OnDelayTimerMessageEvent sends each
        /// ramp step as an OSC message to that address. When it is false the ramp still counts
        /// through its values but sends nothing.
        /// </summary>
        bool MIDIorOSCmessage = false;
        private string MIDIorOSCmessageText;

        #region OBJECT COLLECTIONS

        ObservableCollection<PointObject> sport;
        ObservableCollection<BPMSelection> bpm;
        ObservableCollection<CommandsObj> cmdobj;
        /// <summary>
        /// Backs the BPM grid. Entries are added by the "pointBPM" engine event and bound to bpmdt
        /// in StackPanel_MouseDown. Only replacing the whole collection goes through this setter;
        /// adding items does not.
        /// </summary>
        public ObservableCollection<BPMSelection> BPMpoint
        {
            get { return bpm; }
            set
            {
                bpm = value;
                OnPropertyChanged("BPMSelection");
            }

        }
        /// <summary>
        /// Holds PointObject rows built by AddToDt(string, ...). dg_ClearAll empties it together
        /// with the engine's point lists.
        /// </summary>
        public ObservableCollection<PointObject> Sports
        {
            get { return sport; }
            set
            {
                sport = value;
                OnPropertyChanged("Sports");
            }
        }
        public ObservableCollection<CommandsObj> ComObject
        {
            get { return cmdobj; }
            set
            {
                cmdobj = value;
                OnPropertyChanged("ComObject");
            }
        }


        /// <summary>
        /// The null-conditional call does nothing when no binding has subscribed yet.
        /// </summary>
        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
#endregion


        #region SMPTE SEND COLORS
        /// <summary>
        /// Fills for the MIDI-send indicator: green with a blink for each call with true, red for
        /// each call with false, as Pause and Stop make.
        /// </summary>
        Brush red = new SolidColorBrush(Colors.Red);
        Brush green = new SolidColorBrush(Colors.Green);
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region VARIABLE FOR METHODS

        /// <summary>
        /// Window-coordinate point where the left button went down on the commands grid. Null means
        /// no drag is pending, and it is cleared once a drag starts, so one press yields at most
        /// one drag.
        /// </summary>
        private Point? _startPoint;
        bool Sendedmidi = true;
        /// <summary>
        /// Becomes true once checkLic sees a valid licence. Handlers that add or change data call
        /// checkLic while it is still false.
        /// </summary>
        bool licenable = false;
        /// <summary>
        /// Number of failed licence checks; checkLic exits the process on the second failure.
        /// </summary>
        int liccount = 0;
        /// <summary>
        /// Created in the constructor only when MidiTimeCode_Enable is set. MidiSettings_click
        /// connects it to the settings window only if it exists.
        /// </summary>
        MidiTimecodeOut mtcSender;
        /// <summary>
        /// Raised with true or false as checkEditPlay is checked or unchecked; the handlers are
        /// wired in the constructor.
        /// </summary>
        public event Action<bool> CheckEditPlayChanged;

        #endregion


        #region INIT DEFCLASS
        public RALMEFEN.ViewModel.Button_Toggle buttonToggle;
        public RALMEFEN.Onyx.OnyxClass onyxClass;
        private RALMEFEN.View.SelectCueDictionary SLD;
        private MpcConnector _mpcconnector;
        private OnyConnector _onyconnector;
        private ShowPlayerSettings _showplayersettings;
        private bool OnyxClassInit = false;
        /// <summary>
        /// Maps each highlighted cue point to the timer that resets its grid row colour after
        /// HighlightRow. The tick removes the entry, and a new highlight of the same point
        /// overwrites it.
        /// </summary>
        private Dictionary<DataPoint, DispatcherTimer> _timers = new Dictionary<DataPoint, DispatcherTimer>();

        /// <summary>
        /// Writer that sends Console output into the ConsoleLogging text box once the constructor
        /// calls Console.SetOut.
        /// </summary>
        TextWriter _writer = null;
        #endregion


        #region PLAYLIST

        /// <summary>
        /// Reads playlist.txt from the working directory line by line and queues each non-empty
        /// line as a path in PlayList.files. The constructor later turns these into PlayList
        /// entries, saves them and deletes the text file, so the import happens only once.
        /// </summary>
        public void LoadPlaylistDefault()
        {
            if (File.Exists("playlist.txt"))
            {
                StreamReader sr = new StreamReader("playlist.txt");
                string text = "";
                // ReadLine returns null at end of file, which ends the loop. Blank lines are
                // skipped rather than added.
                while (text != null)
                {
                    text = sr.ReadLine();
                    if (!string.IsNullOrEmpty(text))
                    {
                        PlayList.files.Add(text);
                    }
                }
                sr.Close();
            }
        }
        #endregion

        /// <summary>
        /// True while middle-click seek mode is on in waveScroll_MouseDown, during which the wheel
        /// seeks instead of scrolling.
        /// </summary>
        bool wavescrollpress = false;
        bool _volumemute = true;

        /// <summary>
        /// Last non-zero volume, kept so ToggleButton_Unchecked can restore it on unmute; it starts
        /// at 0.
        /// </summary>
        private int _volume = 0;

        /// <summary>
        /// Ticks the menu item whose Tag equals App.Language and unticks the rest, so the menu
        /// follows the language however it was changed. Items without a CultureInfo tag end up
        /// unticked.
        /// </summary>
        private void LanguageChanged(object sender, EventArgs e)
        {
            var currLang = App.Language;

            foreach (MenuItem menuLang in menuLanguage.Items)
            {
                var cultureInfo = menuLang.Tag as CultureInfo;

                menuLang.IsChecked = cultureInfo != null && cultureInfo.Equals(currLang);
            }
        }

        /// <summary>
        /// Each language item carries its CultureInfo in Tag, as set up in the constructor. This
        /// handler only assigns that culture to App.Language; the tick marks are updated by
        /// LanguageChanged when App raises that event.
        /// </summary>
        private void ChangeLanguageClick(object sender, EventArgs e)
        {
            var mnuLanguage = sender as MenuItem;

            if (mnuLanguage != null)
            {
                var cultureInfo = mnuLanguage.Tag as CultureInfo;

                if (cultureInfo != null)
                {
                    App.Language = cultureInfo;
                }
            }
        }
        /// <summary>
        /// Adds a default playlist named "Playlist", then replaces the collection with whatever
        /// DeserializePlaylists reads from Constants.PlayListFile. If that yields none, the default
        /// is added again so the manager is not left with an empty list.
        /// </summary>
        public void PlaylistInit()
        {
            this.PlaylistManager.AddPlaylist(PlaylistManager.playlists, "Playlist");

            PlaylistManager.playlists = PlaylistManager.DeserializePlaylists(PlaylistManager.playlists, Constants.PlayListFile);
            if (PlaylistManager.playlists.Count == 0) this.PlaylistManager.AddPlaylist(PlaylistManager.playlists, "Playlist");
        }


        /// <summary>
        /// Runs when a song is picked in a playlist; the event args object is the PlaylistFiles
        /// control itself. The handler starts both timers, derives FilePath and FileName, clears
        /// the current cue points and loads the track's saved cue list. It then shows the song
        /// length on the clock, opens the file in the engine, copies each loaded point into History
        /// and rebinds the cue grid.
        /// </summary>
        protected void UserControl_ButtonClick(object sender, EventArgs e)
        {
            PlaylistFiles tab = (PlaylistFiles)e;
            if (tab != null && tab.SelectedSong != null)
            {
                dispatcherTimer.Start();
                aTimer.Start();
                FilePath = tab.SelectedSong.FilePath;
                FileName = Path.GetFileNameWithoutExtension(FilePath);
                // Drops the last four characters, which are the extension with its dot:
                // "C:\Music\song.mp3" becomes "C:\Music\song". Cue files are keyed by this
                // extensionless path through PlayList.GetFileName.
                FilePath = FilePath.Remove(FilePath.Length - 4, 4);
                // Cleared before the new cue list is loaded so that points from the previous track
                // do not remain.
                BassEngine.pointData.Clear();
                if (FilePath != null)
                {
                    FileName = Path.GetFileNameWithoutExtension(FilePath);
                    Filesystem.LoadDataGrid(PlayList.GetFileName(FilePath));
                    // Duration is parsed as a TimeSpan string such as "00:03:25". The clock shows
                    // it until position updates from the engine replace it.
                    TimeSpan time1 = TimeSpan.Parse(tab.SelectedSong.Duration);
                    clockDisplay.Time = new TimeSpan(0, time1.Hours, time1.Minutes, time1.Seconds, time1.Milliseconds);
                    BassEngine.Instance.OpenFile(tab.SelectedSong.FilePath);
                    // For each point the engine loaded, a History entry is added with the point's
                    // option, its comment as the name, its note and its channel, stamped with
                    // today's date.
                    for (int i = 0; i < BassEngine.Instance.pointDt.Count; i++)
                    {
                        int selop = BassEngine.Instance.pointDt[i].SelectedOption;
                        TimeSpan pt = BassEngine.Instance.pointDt[i].Point;
                        TimeSpan ep = BassEngine.Instance.pointDt[i].EndPoint;
                        String note = BassEngine.Instance.pointDt[i].Note;
                        String com = BassEngine.Instance.pointDt[i].Comment;
                        int p = BassEngine.Instance.pointDt[i].PortOSC;
                        int ch = BassEngine.Instance.pointDt[i].Channel;
                        RALMEFEN.Tabs.History.Instance.AddToHistory(selop, com, note, ch.ToString(), DateTime.Today);
                    }
                    // Every loaded point starts with SendMSG set to false.
                    foreach (DataPoint data in BassEngine.pointData)
                    {
                        data.SendMSG = false;
                    }
                }
                dt.ItemsSource = BassEngine.pointData;
            }
        }

        /// <summary>
        /// Called by AutoUpdater when it needs the app to exit for an update. It waits five seconds
        /// on the calling thread, then shuts down WPF and ends the process.
        /// </summary>
        private void AutoUpdater_ApplicationExitEvent()
        {
            Thread.Sleep(5000);
            Application.Current.Shutdown();
            Environment.Exit(0);
        }

        private bool engineEventsSet;

        private void SetupEventHandler()
        {
            if (bassEngine == null) return;
            // Engine events can arrive off the UI thread, so both handlers go through
            // Dispatcher.Invoke before touching controls. They are added on the first Play only.
            if (!engineEventsSet)
            {
                engineEventsSet = true;
                bassEngine.PositionReached += (s, e) =>
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        BlinkingAnm(elipseCUE, 500, 1);
                    });
                };
                bassEngine.NoteSelectUpdate += (s, e) =>
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        HighlightRow(e.Point, e.Endpoint);
                    });
                };
            }
            // Runs on every call, unlike the one-time handler registration above, so each Play
            // press repeats the engine's sync setup. dg_DeleteClick also calls it after removing
            // points.
            bassEngine.SetupSync();
        }

        #region MainWindow
        /// <summary>
        /// Builds the window in a fixed order: plugin tabs and app constants, then data contexts,
        /// event wiring, playlists and settings, folders, the language menu, update checks, console
        /// redirection, collections and bindings, engine hooks, timers and optional inputs.
        /// Everything up to the Art-Net start sits in one try block, so any exception skips the
        /// rest of it and is only shown in a message box. The plugin setup after that block runs
        /// regardless.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            try
            {
                
                // Runs before anything else touches the tab control, so disabled plugin tabs are
                // already removed when the bindings are set up.
                CheckInitPlugins();
                Constants.initApp();
                buttonToggle = new RALMEFEN.ViewModel.Button_Toggle();
                Debug.WriteLine($"DataContext: {dtOnyCue.DataContext}");
                products.SelectionChanged += TabControl_SelectionChanged;
                // Replaces the engine taken in the field initialiser and publishes the new one
                // through the singleton, so other code uses the same instance.
                _lua = new RALMEFEN.LuaEngine.LUAEngine();
                RALMEFEN.LuaEngine.LUAEngine.Instance._lua = _lua;
                // DataContext is assigned several times in this constructor. The later assignments
                // (PlaylistViewModel, then this window) replace this one, so after a full run the
                // window's bindings resolve against MainWindow itself.
                this.DataContext = buttonToggle;
                checkEditPlay.Checked += (s, e) => CheckEditPlayChanged?.Invoke(true);
                checkEditPlay.Unchecked += (s, e) => CheckEditPlayChanged?.Invoke(false);
                Constants.EditCheckBoxPlay(this);
                this.DataContext = new PlaylistViewModel();
                // ButtonClick is a static event on PlaylistFiles, so a song selection from any
                // playlist control reaches UserControl_ButtonClick.
                PlaylistFiles.ButtonClick += this.UserControl_ButtonClick;
                // OpenPortEvent drives the port-state circle and SendMidiEvent drives the send
                // blink; both handlers update indicator ellipses.
                BassMidiPlayer.OpenPortEvent += this.UICircleState_Event;
                BassMidiPlayer.SendMidiEvent += this.UIMidiMessage_Event;
                this.PlaylistInit();
                timecodeEnable.IsChecked = RALMEFEN.Properties.Settings.Default.MTCEnable;
                sliderVolume.Value = RALMEFEN.Properties.Settings.Default.Volume;
                RALMEFEN.Properties.Settings.Default.Save();
                string app = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // Creates Documents\ShowTimePlayer\Lua\Scripts if it is missing. SaveScript_Click
                // later opens its dialog in the same folder.
                string path = Path.Combine(app, "ShowTimePlayer", "Lua", "Scripts");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                    Console.WriteLine("Directory create: " + path);
                }
                if (!Directory.Exists(Constants.pathShows))
                {
                    Directory.CreateDirectory(Constants.pathShows);
                    Console.WriteLine("Directory create: " + path);
                }
                    // Only fills PlayList.files here. Converting those paths into playlist entries
                    // happens further down, after the collections exist.
                    LoadPlaylistDefault();
                App.LanguageChanged += LanguageChanged;
                // Rebuilds the language menu from App.Languages, with the current language ticked
                // and every item routed to ChangeLanguageClick.
                var currLang = App.Language;
                //заполняем меню допустимыми языками
                menuLanguage.Items.Clear();
                foreach (var lang in App.Languages)
                {
                    var menuLang = new MenuItem()
                    {
                        Header = lang.DisplayName,
                        Tag = lang,
                        IsChecked = lang.Equals(currLang)
                    };
                    menuLang.Click += ChangeLanguageClick;
                    menuLanguage.Items.Add(menuLang);
                }

                // Checks for updates at startup and again every 30 minutes through a
                // DispatcherTimer. The exit hook lets the updater close the app.
                AutoUpdater.ApplicationExitEvent += AutoUpdater_ApplicationExitEvent;
                AutoUpdater.Start("https://updates.example/RALMEFENPlayer/version.xml");
                var timer = new System.Windows.Threading.DispatcherTimer();
                timer.Interval = TimeSpan.FromMinutes(30);
                timer.Tick += (a, c) =>
                {
                    AutoUpdater.Start("https://updates.example/RALMEFENPlayer/version.xml");
                };
                timer.Start();
                // From here on Console.WriteLine goes into the ConsoleLogging box. Messages
                // written earlier in this constructor went to the default output.
                _writer = new TextBoxStreamWriter(ConsoleLogging);
                Console.SetOut(_writer);
                Console.WriteLine($"Run console");
                // started is an instance field initialised to true and set to false at the end of
                // this block, so the collection loading and grid bindings happen once per window.
                if (started)
                {
                    ResolumeResolume.ResolumeClipAdd();
                    History.Instance.LoadHistory();
                    History.LoadLuaFile();
                    NotesCollection.Instance.NoteCollectionLoad();
                    OSCcollection.Instance.OSCCollectionLoad();
                    this.DataContext = this;
                    lsthistory.ItemsSource = History.Instance.HistoryData;
                    dtcueNotes.ItemsSource = NotesCollection.Instance.CollectionCueData;
                    dtFlashes.ItemsSource = NotesCollection.Instance.CollectionFlashData;
                    dtFadersCollection.ItemsSource = NotesCollection.Instance.CollectionEnableData;
                    dtcueOSC.ItemsSource = OSCcollection.Instance.OSCcollectionData;
                    Luafile.ItemsSource = History.LuaFileData;
                    dtLuaScript.ItemsSource = LUAEngine.Instance.Commands;
                    ResoClips.ItemsSource = ResolumeResolume.ResolumeData;
                    RecoCom.ItemsSource = ResolumeResolume.ResolumeComData;
                    dtOnyCue.ItemsSource = OnyxCollection.Instance.OnyxCUECollectionData;
                    dtOnyChase.ItemsSource = OnyxCollection.Instance.OnyxCHASECollectionData;
                    dtOnyTC.ItemsSource = OnyxCollection.Instance.OnyxTIMECODECollectionData;
                    OnyxCollection.Instance.OnyFavorCollectionLoad();
                    dtOnyFav.ItemsSource = OnyxCollection.Instance.OnyxFavorCollectionData;
                    started = false;
                }
                // BassEngine.firststart is cleared after this block, so MIDI auto-connect happens
                // only once even if another MainWindow is built.
                if (BassEngine.firststart)
                {

                    timerLblTimeContr = RALMEFEN.Properties.Settings.Default.TimeReversTrue;
                    if (RALMEFEN.Properties.Settings.Default.MidiAutoConnect)
                    {
                        // Opens the configured MIDI port, listens for its incoming messages and
                        // shows the port's description next to the output indicator.
                        BassMidiPlayer.StartDevice(RALMEFEN.Properties.Settings.Default.MidiPortIN);
                        BassMidiPlayer._outDevice.MessageReceived += BassMidiPlayer.OutDevice_MessageReceived;
                        devinfo = BassMidiPlayer.DeviceInfo(BassMidiPlayer._outDevice);
                        string info = MidiOutputDevice.GetDeviceDescription(RALMEFEN.Properties.Settings.Default.MidiPortIN);
                        MidiOutTxt.Content = info;
                    }
                    BassEngine.firststart = false;
                }
                Sports = new ObservableCollection<PointObject>();
                BPMpoint = new ObservableCollection<BPMSelection>();
                ComObject = new ObservableCollection<CommandsObj>();
                // bassEngine must be set before StartProc and the bindings below. Play, Pause and
                // the add handlers all use this field.
                bassEngine = BassEngine.Instance;
                StartProc();
                bassEngine.PropertyChanged += BassEngine_PropertyChanged;
                // The transport buttons follow the engine's CanStop, CanPlay and CanPause. The
                // loop editors are two-way bound to SelectionBegin and SelectionEnd, so editing
                // them moves the engine's selection.
                UIHelper.Bind(bassEngine, "CanStop", this.StopButton, IsEnabledProperty);
                UIHelper.Bind(bassEngine, "CanPlay", this.PlayButton, IsEnabledProperty);
                UIHelper.Bind(bassEngine, "CanPause", this.PauseButton, IsEnabledProperty);
                UIHelper.Bind(bassEngine, "SelectionBegin", this.repeatStartTimeEdit, WPFSoundVisualizationLib.TimeEditor.ValueProperty, BindingMode.TwoWay);
                UIHelper.Bind(bassEngine, "SelectionEnd", this.repeatStopTimeEdit, WPFSoundVisualizationLib.TimeEditor.ValueProperty, BindingMode.TwoWay);
                // Adds one starting command row: option 1 (MIDI) with note "C 4". The option lists
                // here and in the row classes number MIDI 1, OSC 2 and LUA 3.
                ComObject.Add(new CommandsObj()
                {
                    SelectedOption = 1,
                    Options = new List<select>()
                    {
                        new select { TeamName = "MIDI", selectId = 1 },
                        new select { TeamName = "OSC", selectId = 2 },
                        new select { TeamName = "LUA", selectId = 3 }
                    },
                    Note = "C 4",
                    CommandsNAME = ""
                });
                spectrumAnalyzer.RegisterSoundPlayer(bassEngine);
                waveformTimeline.RegisterSoundPlayer(bassEngine);
                LoadExpressionDarkTheme();
                // The order of these items matters: index 0 is MIDI, 1 OSC, 2 LUA, 3 ONYX, then
                // one item per named OSC port from index 4. AddPoint_Click and
                // SelectionOpt_SelectionChanged act on these indexes, and the stored cue option is
                // index + 1.
                SelectionOpt.Items.Add("MIDI");
                SelectionOpt.Items.Add("OSC");
                SelectionOpt.Items.Add("LUA");
                SelectionOpt.Items.Add("ONYX");
                OSCcollection.Instance.LoadOSCPorts();
                foreach (var cp in OSCcollection.Instance.PortsOSC)
                {
                    SelectionOpt.Items.Add(cp.PortName);
                }
                SelectionOpt.SelectedIndex = 0;
                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                dispatcherTimer.Interval = new TimeSpan(1);
                // Licence re-check every 60 seconds through TimerEndProg. checkLic stops this
                // timer after a server check and restarts it after a failure.
                TimerProg = new System.Timers.Timer(60000);
                TimerProg.Elapsed += TimerEndProg;
                TimerProg.AutoReset = true;
                TimerProg.Enabled = true;
                // Fires about every 8.3 ms, roughly 120 times a second, on a thread-pool thread
                // and only increments PlayList.counter. Enabling it here starts it at once; Play
                // and song selection start it again, and Pause and Stop stop it.
                aTimer = new System.Timers.Timer(8.3);
                aTimer.Elapsed += OnTimedEvent;
                aTimer.AutoReset = true;
                aTimer.Enabled = true;
                // Entries read from playlist.txt by LoadPlaylistDefault are turned into PlayList
                // items and saved. The text file is deleted just after, so the next start finds
                // nothing to import.
                if (File.Exists("playlist.txt"))
                {
                    foreach (string filePath in PlayList.files)
                    {
                        PlayList.PlayListObject playlistItem = new PlayList.PlayListObject();
                        playlistItem.Name = PlayList.GetFileName(filePath);
                        playlistItem.PathName = filePath;
                        PlayList.PlayListData.Add(playlistItem);
                    }
                    PlayList.SavePlayList();
                }
                if (File.Exists("playlist.txt")) File.Delete("playlist.txt");
                MainWindow.InitFunctionals();
                this.DataContext = this;
                // The timecode sender takes BassMidiPlayer._outDevice as it stands at this point,
                // so it depends on the auto-connect above having run.
                if (RALMEFEN.Properties.Settings.Default.MidiTimeCode_Enable)
                {
                    mtcSender = new MidiTimecodeOut(BassMidiPlayer._outDevice, RALMEFEN.Properties.Settings.Default.MIDII_FPS);
                }
                dt.ItemsSource = BassEngine.pointData;

                #region ARTNET INIT
                // The Art-Net timecode receiver runs on its own named thread. MidiSettings_click
                // and both close handlers abort it.
                if (RALMEFEN.Properties.Settings.Default.ArtNet_Enable)
                {
                    System.Console.WriteLine("Enable ARTNET TIMECODE RECIVER");
                    senderThread = new Thread(new ThreadStart(ArtNetTimecode.ArtNetTimecode.StartTimeCodeArtnet));
                    senderThread.Name = "Aet-Net Sender";
                    senderThread.Start();
                }
                #endregion


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // Sits outside the try, so it runs even if construction failed above. It fills
            // ExecutorListView from the client's executor list.
            if (RALMEFEN.Properties.Settings.Default.Plugin_GMA2)
            {
                GrandMA2.GrandMA2Init();
                ExecutorListView.ItemsSource = GrandMA2.client.Executors;

            }
        }
        #endregion

        #region Загрузка плагинов в зависимости от настроек 
        /// <summary>
        /// Raised by the settings window when a plugin switch changes. Re-running CheckInitPlugins
        /// shows or hides the tabs without a restart.
        /// </summary>
        private void SettingsWindow_ResolumePluginToggled(object sender, bool e)
        {


            CheckInitPlugins();
        }

        /// <summary>
        /// Aligns the plugin tabs with the Plugin_* settings. Every disabled tab is removed first,
        /// then every enabled tab that is not yet present is added back, so re-enabled tabs appear
        /// at the end of PLUGINSTab. With ONYX enabled it also builds a fresh OnyxClass with new
        /// connectors on each call.
        /// </summary>
        private void CheckInitPlugins()
        {
            //Resolume
            if (!RALMEFEN.Properties.Settings.Default.Plugin_RESOLUME)
            {
                PLUGINSTab.Items.Remove(ResolumeTab);
            }

            // GMA2
            if (!RALMEFEN.Properties.Settings.Default.Plugin_GMA2)
            {
                PLUGINSTab.Items.Remove(GMA2Tab);

            }

            //OSC
            if (!RALMEFEN.Properties.Settings.Default.Plugin_OSC)
            {
                PLUGINSTab.Items.Remove(OSCTab);

            }
            //Onyx
            if (!RALMEFEN.Properties.Settings.Default.Plugin_ONYX)
            {
                PLUGINSTab.Items.Remove(OnyxTab);

            }
            //LUA
            if (!RALMEFEN.Properties.Settings.Default.Plugin_LUA)
            {
                PLUGINSTab.Items.Remove(LuaTab);

            }


            if (RALMEFEN.Properties.Settings.Default.Plugin_RESOLUME && !PLUGINSTab.Items.Contains(ResolumeTab))
            {
                PLUGINSTab.Items.Add(ResolumeTab);
            }
            if (RALMEFEN.Properties.Settings.Default.Plugin_GMA2 && !PLUGINSTab.Items.Contains(GMA2Tab))
            {
                PLUGINSTab.Items.Add(GMA2Tab);

            }
            //OSC
            if (RALMEFEN.Properties.Settings.Default.Plugin_OSC && !PLUGINSTab.Items.Contains(OSCTab))
            {
                PLUGINSTab.Items.Add(OSCTab);
            }
            //Onyx
            if (RALMEFEN.Properties.Settings.Default.Plugin_ONYX && !PLUGINSTab.Items.Contains(OnyxTab))
            {
                PLUGINSTab.Items.Add(OnyxTab);

            }
            if (RALMEFEN.Properties.Settings.Default.Plugin_LUA && !PLUGINSTab.Items.Contains(LuaTab))
            {
                PLUGINSTab.Items.Add(LuaTab);
            }
            if (RALMEFEN.Properties.Settings.Default.Plugin_ONYX)
            {
                MpcConnector mpcConnector = new MpcConnector();
                OnyConnector onyConnector = new OnyConnector();
                ShowPlayerSettings showPlayerSettings = new ShowPlayerSettings();
                onyxClass = new RALMEFEN.Onyx.OnyxClass(mpcConnector, onyConnector, showPlayerSettings);
            }
        }
        #endregion

        #region Событие нажатий MIDI
        /// <summary>
        /// Marshals through the ellipse's Dispatcher, so it can be raised from non-UI threads such
        /// as those SendMidiMessage starts. True turns the ellipse green and blinks it once for 100
        /// ms each way; false turns it red.
        /// </summary>
        private void UIMidiMessage_Event(bool Send)
        {
            if (Send)
            {
                MideSendEclipse.Dispatcher.Invoke(() =>
                {
                    MideSendEclipse.Fill = green;
                    BlinkingAnm(MideSendEclipse, 100, 1);
                });
            }
            else
            {
                MideSendEclipse.Dispatcher.Invoke(() =>
                {
                    MideSendEclipse.Fill = red;
                });
            }
        }
        #endregion

        #region Событие состояния кружка Midi

        /// <summary>
        /// Sets Fill directly without the Dispatcher, so this handler has to be raised on the UI
        /// thread. Green means the port opened and red means it did not.
        /// </summary>
        private void UICircleState_Event(bool Open)
        {
            if (Open)
                MidiOutEclipse.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 255, 0));
            else
                MidiOutEclipse.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
        }
        #endregion
        /// <summary>
        /// Runs on a thread-pool thread every 60 s; the check runs on the window's dispatcher.
        /// </summary>
        private void TimerEndProg(Object sender, ElapsedEventArgs e)
        {
            Dispatcher.Invoke(checkLic);
        }


        #region Программные функции


        /// <summary>
        /// Saves RestoreBounds, which WPF keeps as the normal-state bounds even when the window is
        /// maximised or minimised. It then cancels the close and only hides the window.
        /// </summary>
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RALMEFEN.Properties.Settings.Default.WindowPosition = this.RestoreBounds;
            RALMEFEN.Properties.Settings.Default.Save();
            e.Cancel = true;
            Hide();
        }


        /// <summary>
        /// One ramp step for a fade, run on a thread-pool thread by DelayTimerMessage. With sendmsg
        /// true it raises floatmessage by 0.01 until it reaches 1; otherwise it lowers
        /// floatmessageminus by 0.01 until it reaches 0. Each step is sent to MIDIorOSCmessageText
        /// when MIDIorOSCmessage is set, and at the end the timer stops and the value is reset.
        /// </summary>
        private void OnDelayTimerMessageEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (sendmsg)
            {
                floatmessage = floatmessage + 0.01f;
                // Rounding to two decimals keeps the value on exact hundredths, so the >= 1 test
                // is met on the 100th step from 0 (0.01, 0.02 ... 1.00) instead of drifting with
                // float error.
                floatmessage = (float)Math.Round(floatmessage, 2);
                if (MIDIorOSCmessage)
                {
                    SendMessage(MIDIorOSCmessageText, floatmessage);
                }
                if (floatmessage >= 1)
                {
                    // With CreateTimerDelay(20), a full ramp from 0 takes 100 steps, which is
                    // about 2 seconds.
                    DelayTimerMessage.Stop();
                    floatmessage = 0f;
                }
            }
            else
            {
                floatmessageminus = floatmessageminus - 0.01f;
                floatmessageminus = (float)Math.Round(floatmessageminus, 2);
                if (MIDIorOSCmessage)
                {
                    SendMessage(MIDIorOSCmessageText, floatmessageminus);
                }
                if (floatmessageminus <= 0)
                {
                    DelayTimerMessage.Stop();
                    floatmessageminus = 1;
                }
            }


        }


        /// <summary>
        /// Ramp state shared by CreateTimerDelay and OnDelayTimerMessageEvent: floatmessage rises,
        /// floatmessageminus falls, and sendmsg picks the direction.
        /// </summary>
        float floatmessage = 0.01f;
        float floatmessageminus = 1f;
        bool sendmsg = false;
        private void DragFileWindow(object sender, DragEventArgs e)
        {
            string[] formats = e.Data.GetFormats();
            Console.WriteLine(string.Join(", ", formats) ?? "");
            // Files dropped from the shell arrive under the "FileName" data format as a string
            // array; drops with other formats are ignored.
            if (formats.Contains("FileName"))
            {
                string[] files = e.Data.GetData("FileName") as string[];


                // Only the first dropped file is used, and only if it is .mp3 or .wav; the dialog
                // in OpenFile also allows .m4a. An error while adding is shown.
                if (files.Length > 0)
                {
                    string fileName = files[0];


                    // Lower-casing the extension lets ".MP3" and ".Wav" through as well.
                    var ext = Path.GetExtension(fileName).ToLower();
                    if (ext.Equals(".mp3") || ext.Equals(".wav"))
                    {
                        try
                        {
                            AddFileToPlaylist(fileName);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the tunnelling DragOver as handled, so child controls under the pointer do not get
        /// their own DragOver for it.
        /// </summary>
        private void DragFileWindow_PreviewDragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
        }



        /// <summary>
        /// Counter tick from aTimer. It runs on a thread-pool thread, not the UI thread.
        /// </summary>
        private void OnTimedEvent(object sender, EventArgs e)
        {
            PlayList.counter++;
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// When reached from another thread, it calls itself again through Dispatcher.Invoke, so
        /// the label is only written on the UI thread.
        /// </summary>
        public void SetBPM(string status)
        {
            if (!CheckAccess())
            {
                Dispatcher.Invoke(new Action<string>(SetBPM), status);
            }
            else
            {
                this.bpmLabel.Content = status;
            }
        }
        #endregion

        /// <summary>
        /// Builds a NoteOn or NoteOff short message with velocity 65 on the given channel and sends
        /// it from a new thread, so the caller does not wait for the device. It returns true right
        /// away, before the send has happened.
        /// </summary>
        private bool SendMidiMessage(int channel, byte note, MidiOutputDevice device, bool noteON)
        {
            MidiShortMessage msg;
            if (noteON)
                msg = new MidiShortMessage(MIDIStatus.NoteOn, (byte)channel, note, 65, 0);// Set channel and note and create a note on msg
            else
                msg = new MidiShortMessage(MIDIStatus.NoteOff, (byte)channel, note, 65, 0);// Set channel and note and create a note off msg
            Thread midiSocket = new Thread(() => BassMidiPlayer.SendMidiMessage(device, msg));
            midiSocket.Start();
            return true;
        }

        #region BASS ENGINE EVENTS

        BassEngine bassEngine;
        /// <summary>
        /// Updates the UI from engine property changes; the local variable shadows the field with
        /// BassEngine.Instance. While CanPause is true it handles cover art, BPM text, new BPM
        /// points and the clock; otherwise it only updates the clock. Any exception is written to
        /// the console and that change is dropped.
        /// </summary>
        private void BassEngine_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BassEngine bassEngine = BassEngine.Instance;
            try
            {
                if (bassEngine.CanPause)
                {
                    switch (e.PropertyName)
                    {
                        case "FileTag":
                            if (bassEngine.FileTag != null)
                            {
                                TagLib.Tag t = bassEngine.FileTag.Tag;
                                if (t.Pictures.Length > 0)
                                {
                                    // Reads the first embedded picture into a BitmapImage.
                                    // CacheOption.OnLoad decodes it during EndInit so the stream
                                    // can be closed afterwards, and formats WPF cannot decode are
                                    // ignored.
                                    using (MemoryStream ms = new MemoryStream(t.Pictures[0].Data.Data))
                                    {
                                        BitmapImage image = null;
                                        try
                                        {
                                            image = new BitmapImage();
                                            image.BeginInit();
                                            image.CacheOption = BitmapCacheOption.OnLoad;
                                            image.StreamSource = ms;
                                            image.EndInit();

                                        }
                                        catch (NotSupportedException)
                                        {
                                        }
                                        ms.Close();
                                    }
                                }
                            }
                            break;

                        case "BPMCount":
                            SetBPM(BassEngine.Instance.bpmcount);
                            break;
                        case "pointBPM":
                            if (bpmOn.IsChecked == true)
                            {
                                BlinkingAnm(ElipseBPM, 500, 2);
                                // The loop bounds make it run a single pass, for the newest entry
                                // of pointBPMdt.
                                for (int i = BassEngine.Instance.pointBPMdt.Count - 1; i < BassEngine.Instance.pointBPMdt.Count; i++)
                                {
                                    bool status = false;
                                    TimeSpan Point = BassEngine.Instance.pointBPMdt[BassEngine.Instance.pointBPMdt.Count - 1].Point;
                                    {
                                        // A new BPM point is added only if no row in BPMpoint has
                                        // the same Point; breaking on the first match keeps status
                                        // true.
                                        foreach (BPMSelection b in BPMpoint)
                                        {
                                            if (b.Point.Equals(Point))
                                            {
                                                status = true;
                                                break;
                                            }
                                            else
                                            {
                                                status = false;
                                            }
                                        }
                                    }
                                    // Takes note, channel, delay and comment from the editor
                                    // controls; for example, note "C" with octave "4" gives "C 4".
                                    // Fadelbl must hold an integer, or Convert.ToInt32 throws and
                                    // the outer catch logs it.
                                    string note = notePad.Text + " " + notePad_octave.Text;
                                    if (!status) BPMpoint.Add(new BPMSelection()
                                    {
                                        SelectedOption = 1,
                                        Point = Point,
                                        Note = note,
                                        Channel = Chann.Text,
                                        Delay = Convert.ToInt32(Fadelbl.Text),
                                        Comment = pointName.Text,
                                        Options = new List<select>()
                                {
                                    new select { TeamName = "MIDI", selectId = 1 },
                                    new select { TeamName = "OSC", selectId = 2 },
                                    new select { TeamName = "LUA", selectId = 3}
                                }
                                    });
                                    bpmdt.Items.SortDescriptions.Add(new SortDescription("Point", ListSortDirection.Ascending));
                                }
                            }
                            break;
                        case "ChannelPosition":
                            if (timerLblTimeContr)
                            {
                                // Remaining time: a 200 s track at position 50 s shows 00:02:30.
                                clockDisplay.Time = TimeSpan.FromSeconds(bassEngine.ChannelLength - bassEngine.ChannelPosition);
                            }
                            else
                            {
                                clockDisplay.Time = TimeSpan.FromSeconds(bassEngine.ChannelPosition);
                            }
                            break;
                    }
                }
                else
                {
                    switch (e.PropertyName)
                    {
                        case "ChannelPosition":
                            if (timerLblTimeContr)
                            {
                                clockDisplay.Time = TimeSpan.FromSeconds(bassEngine.ChannelLength - bassEngine.ChannelPosition);
                            }
                            else
                            {
                                clockDisplay.Time = TimeSpan.FromSeconds(bassEngine.ChannelPosition);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ошибка в сценарии:" + ex);
            }
        }
        #endregion
        /// <summary>
        /// Resets both ramp values, then starts a fresh ramp timer with the given interval in
        /// milliseconds. The static DelayTimerMessage is replaced by the new timer, and
        /// OnDelayTimerMessageEvent stops it when the ramp ends.
        /// </summary>
        private void CreateTimerDelay(int timer)
        {
            floatmessage = 0f;
            floatmessageminus = 1f;
            DelayTimerMessage = new System.Timers.Timer(timer);
            DelayTimerMessage.Elapsed += OnDelayTimerMessageEvent;
            DelayTimerMessage.AutoReset = true;
            DelayTimerMessage.Enabled = true;
            DelayTimerMessage.Start();
        }
        #region METHODS

        #region PLAY BUTTON METHODS

        #region PLAY BUTTON METHODS

        /// <summary>
        /// Checks that a MIDI output exists and is open before playback, with Russian messages
        /// under the ru-RU culture and English ones otherwise. It returns false after showing a
        /// message, and the final check also rejects a disposed device.
        /// </summary>
        private bool checkPlayBtn()
        {
            if (System.Globalization.CultureInfo.CurrentCulture.ToString().Equals("ru-RU"))
            {

                if (BassMidiPlayer._outDevice == null)
                {
                    MessageBox.Show("MIDI выход не установлен, или уже используется! Настройте MIDI выход в настройках!", "Ошибка MIDI выхода", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
                if (BassMidiPlayer._outDevice.IsOpened == false)
                {
                    MessageBox.Show("MIDI выход не установлен, или уже используется! Настройте MIDI выход в настройках!", "Ошибка MIDI выхода", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;

                }
            }
            else
            {
                if (BassMidiPlayer._outDevice == null)
                {
                    MessageBox.Show("ERROR MIDI OUTPUT!", "Please check midi output settings!", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                    return false;
                }
            }
            if (BassMidiPlayer._outDevice.IsDisposed || BassMidiPlayer._outDevice.IsOpened == false)
            {
                MessageBox.Show("ERROR MIDI OUTPUT!", "Please check midi output settings!", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                return false;
            }
            return true;
        }
        #endregion




        /// <summary>
        /// Playback starts only when the MIDI check passes, but SetupEventHandler runs in both
        /// cases.
        /// </summary>
        private void PlayButton_Click(object sender, RoutedEventArgs e)
        {
            if(checkPlayBtn())Play();

            SetupEventHandler();
        }

        /// <summary>
        /// Runs a licence check first while none has succeeded. The timers are started even when
        /// CanPlay is false.
        /// </summary>
        private void Play()
        {
            if (!licenable) checkLic();
            if (bassEngine.CanPlay) bassEngine.Play();
            dispatcherTimer.Start();
            aTimer.Start();
        }


        /// <summary>
        /// Acts only while CanPause is true. It stops the counter timer before pausing the engine
        /// and turns the MIDI indicator red.
        /// </summary>
        private void Pause()
        {
            if (bassEngine.CanPause)
            {
                aTimer.Stop();
                bassEngine.Pause();
                dispatcherTimer.Stop();
                UIMidiMessage_Event(false);
            }
        }



        private void PauseButton_Click(object sender, RoutedEventArgs e)
        {
            Pause();
        }

        /// <summary>
        /// Works like Pause for the indicator and timers, but is gated on CanStop and stops the
        /// engine.
        /// </summary>
        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            if (bassEngine.CanStop)
            {
                UIMidiMessage_Event(false);
                bassEngine.Stop();
                dispatcherTimer.Stop();
                aTimer.Stop();
            }

        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFile();
        }

        #endregion

        /// <summary>
        /// Each theme loader ticks its own menu item and disables it so the active theme cannot be
        /// picked again, then clears the merged dictionaries. The default theme leaves none merged.
        /// </summary>
        private void LoadDefaultTheme()
        {
            DefaultThemeMenuItem.IsChecked = true;
            DefaultThemeMenuItem.IsEnabled = false;
            ExpressionDarkMenuItem.IsChecked = false;
            ExpressionDarkMenuItem.IsEnabled = true;
            ExpressionLightMenuItem.IsChecked = false;
            ExpressionLightMenuItem.IsEnabled = true;
            Resources.MergedDictionaries.Clear();
        }

        private void LoadExpressionDarkTheme()
        {
            DefaultThemeMenuItem.IsChecked = false;
            DefaultThemeMenuItem.IsEnabled = true;
            ExpressionDarkMenuItem.IsChecked = true;
            ExpressionDarkMenuItem.IsEnabled = false;
            ExpressionLightMenuItem.IsChecked = false;
            ExpressionLightMenuItem.IsEnabled = true;
            Resources.MergedDictionaries.Clear();
            // Also creates the OSC ports file when missing, so it exists before
            // OSCcollection.Instance.LoadOSCPorts runs later in the constructor.
            if (!Filesystem.FileExist(Constants.oscports))Filesystem.CreateFile(Constants.oscports);

            // ExpressionDark.xaml is loaded as a component of the application and merged into the
            // window's resources.
            ResourceDictionary dictionary = Application.LoadComponent(new Uri("ExpressionDark.xaml", UriKind.Relative)) as ResourceDictionary;
            this.Resources.MergedDictionaries.Add(dictionary);
        }

        private void LoadExpressionLightTheme()
        {
            DefaultThemeMenuItem.IsChecked = false;
            DefaultThemeMenuItem.IsEnabled = true;
            ExpressionDarkMenuItem.IsChecked = false;
            ExpressionDarkMenuItem.IsEnabled = true;
            ExpressionLightMenuItem.IsChecked = true;
            ExpressionLightMenuItem.IsEnabled = false;
            Resources.MergedDictionaries.Clear();


            ResourceDictionary dictionary = Application.LoadComponent(new Uri("ExpressionLight.xaml", UriKind.Relative)) as ResourceDictionary;
            this.Resources.MergedDictionaries.Add(dictionary);
        }

        private void DefaultThemeMenuItem_Checked(object sender, RoutedEventArgs e)
        {
            LoadDefaultTheme();
        }

        private void ExpressionDarkMenuItem_Checked(object sender, RoutedEventArgs e)
        {
            LoadExpressionDarkTheme();
        }

        private void ExpressionLightMenuItem_Checked(object sender, RoutedEventArgs e)
        {
            LoadExpressionLightTheme();
        }




        /// <summary>
        /// Opening settings aborts the Art-Net thread first. The plugin-toggle handler is attached
        /// here and removed on Closed, where the field is also cleared, so each settings window
        /// holds one subscription. The timecode sender listens to ValueChanged when it exists.
        /// </summary>
        private void MidiSettings_click(object sender, RoutedEventArgs e)
        {
            if(senderThread != null)senderThread.Abort();
            _MidiSettings = new MIDISettings();
            _MidiSettings.Closed += (s, args) =>
            {
                _MidiSettings.ResolumePluginToggled -= new EventHandler<bool>(this.SettingsWindow_ResolumePluginToggled);
                _MidiSettings = null;
            };
            _MidiSettings.ResolumePluginToggled += new EventHandler<bool>(this.SettingsWindow_ResolumePluginToggled);
            if (mtcSender != null) _MidiSettings.ValueChanged += mtcSender.OnValueChanged;
            _MidiSettings.Show();
        }

        /// <summary>
        /// Current settings window, or null once it has closed.
        /// </summary>
        MIDISettings _MidiSettings;

        /// <summary>
        /// The dialog accepts .mp3, .m4a and .wav files; the chosen file goes through
        /// AddFileToPlaylist.
        /// </summary>
        private void OpenFile()
        {
            var dlg = new Microsoft.Win32.OpenFileDialog()
            {
                Filter = "(*.mp3,*.wav, *.m4a)|*.mp3;*.m4a;*.wav"
            };
            if (dlg.ShowDialog() == true)
            {
                AddFileToPlaylist(dlg.FileName);
            }
        }


        /// <summary>
        /// Adds the file to the PlayList data and saves it, then adds it to PlaylistManager and
        /// serialises all playlists to Constants.PlayListFile. With Constants.showdeazmatch set,
        /// only a first file is kept, the browse and open controls are disabled and
        /// Constants.licstring is shown. Otherwise both controls are enabled.
        /// </summary>
        private void AddFileToPlaylist(string filename)
        {
            PlayList.PlayListObject playlistItem = new PlayList.PlayListObject();
            playlistItem.Name = PlayList.GetFileName(filename);
            playlistItem.PathName = filename;
            if (Constants.showdeazmatch)
            {
                if (PlayList.PlayListData.Count < 1) PlayList.PlayListData.Add(playlistItem);
                BrowseButton.IsEnabled = false;
                OpenFileMenuItem.IsEnabled = false;
                MessageBox.Show(Constants.licstring);
            }
            else
            {
                PlayList.PlayListData.Add(playlistItem);
                BrowseButton.IsEnabled = true;
                OpenFileMenuItem.IsEnabled = true;
            }

            PlayList.SavePlayList();
            this.PlaylistManager.AddFileToPlaylist(PlaylistManager.playlists, filename, TabPlaylistInfo);
            PlaylistManager.SerializePlaylists(PlaylistManager.playlists, Constants.PlayListFile);
        }

        private void OpenFileMenuItem_Click(object sender, RoutedEventArgs e)
        {
            OpenFile();
        }

        private void CloseMenuItem_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Saves the playlist and history; it does not delete anything itself.
        /// </summary>
        private void MenuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            PlayList.SavePlayList();
            SaveHistory();
        }

        private void equalizer_TargetUpdated(object sender, DataTransferEventArgs e)
        {
        }

        private void equalizer_DragLeave(object sender, DragEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Attached property that holds a Slider on any element. SetSlider writes it, and
        /// OnValueChanged stores a slider on its window while that slider is loaded.
        /// </summary>
        public static readonly DependencyProperty SliderProperty = DependencyProperty.RegisterAttached("Slider", typeof(Slider), typeof(MainWindow));

        #region HELP VOIDS

        private void About_Click(object sender, RoutedEventArgs e)
        {
            About _about = new About();
            _about.Show();
        }

        /// <summary>
        /// Adds a cue at the playhead from the editor controls. OSC choices also create an OSC
        /// collection entry. The cue itself is added only while CanPlay or IsPlaying; MIDI cues use
        /// "note octave" as their note, and the others use the point name. The history entry is
        /// added in every case, a duplicate name only triggers a warning, and history and cue list
        /// are then saved.
        /// </summary>
        private void AddPoint_Click(object sender, RoutedEventArgs e)
        {
            if (!licenable) checkLic();
            BlinkingAnm(elipseCUE, 300, 3);
            // Index 1, the generic OSC output, goes to the collection with option 0.
            if (SelectionOpt.SelectedIndex == 1) OSCcollection.Instance.AddToOSCToCollection(pointName.Text, System.Drawing.Color.Red, pointName.Text, pointName.Text, "Кью", 0);
            // SelectionOpt index 3 is ONYX and index 4 onward are the named OSC ports, so the OSC
            // collection gets SelectedIndex - 3: the first named port becomes option 1.
            if (SelectionOpt.SelectedIndex > 3) OSCcollection.Instance.AddToOSCToCollection(pointName.Text, System.Drawing.Color.Red, pointName.Text, pointName.Text, "Кью", SelectionOpt.SelectedIndex - 3);
            // The else belongs to the inner if, so both branches need CanPlay or IsPlaying. The
            // option passed is SelectedIndex + 1: MIDI 1, OSC 2, LUA 3, ONYX 4, first named port
            // 5.
            if (bassEngine.CanPlay || bassEngine.IsPlaying)
                if (SelectionOpt.SelectedIndex == 0) bassEngine.AddPoint(notePad.Text + " " + notePad_octave.Text, pointName.Text, Chann.SelectedIndex, SelectionOpt.SelectedIndex + 1, Convert.ToInt32(Fadelbl.Text), "Кью");
                else bassEngine.AddPoint(pointName.Text, pointName.Text, Chann.SelectedIndex, SelectionOpt.SelectedIndex + 1, Convert.ToInt32(Fadelbl.Text), "Кью");
            // The duplicate warning appears after the cue has been added and does not stop the
            // history entry below.
            foreach (RALMEFEN.Tabs.History.HistoryObject history in History.Instance.HistoryData)
            {
                if (history.Name.Equals(pointName.Text)) MessageBox.Show("Name " + pointName.Text + "  already in use", "Alert", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            History.Instance.AddToHistory(SelectionOpt.SelectedIndex + 1, pointName.Text, SelectionOpt.SelectedIndex == 0 ? notePad.Text + " " + notePad_octave.Text : pointName.Text, Chann.Text, DateTime.Today);
            this.DataContext = this;
            SaveHistory();
            Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
        }

        private static void OnEndDemos(Object source, ElapsedEventArgs e)
        {
            MessageBox.Show("Reason: " + MainWindow.licestatus);
            Environment.Exit(0);
        }

        /// <summary>
        /// Checks the licence. Unless Constants.licenseable is already true, it reads Name and
        /// License from HKCU\Software\ShowTimePlayer when that key exists. It asks the server at
        /// Constants.LicenseServer through Authorize.Auth, stores the result in
        /// Constants.licenseable and stops TimerProg. On success licenable is set. On failure the
        /// count goes up, a message and a modal About dialog are shown, and TimerProg restarts.
        /// </summary>
        void checkLic()
        {
            if (!Constants.licenseable)
            {
                RegistryKey rk = Registry.CurrentUser;
                RegistryKey sk0 = rk.OpenSubKey("Software", true);
                string iuser = "";
                string license = "";
                RegistryKey os = Registry.CurrentUser.OpenSubKey("Software\\ShowTimePlayer\\");
                if (os != null)
                {
                    RegistryKey sk1 = sk0.OpenSubKey(@"ShowTimePlayer", true);
                    if (sk1.ValueCount > 0)
                    {
                        iuser = sk1.GetValue("Name").ToString();
                        license = sk1.GetValue("License").ToString();
                        sk1.Close();
                    }
                }
                string key = license;
                string name = iuser;
                AudioInitialization.AudioSource.Authorize auth = new AudioInitialization.AudioSource.Authorize();
                string sURL = Constants.LicenseServer;
                auth.ServerAuthUrl = sURL;
                auth.ProductName = name;
                bool result = auth.Auth(key);
                ;
                TimerProg.Enabled = false;
                TimerProg.Stop();

                if (result)
                {
                    Constants.licenseable = true;
                }
                else
                {
                    Constants.licenseable = false;
                }
            }
            ;
            // If licenseable was already true on entry, the registry and server are skipped and
            // TimerProg keeps running, so each 60-second tick just sets licenable again.
            if (Constants.licenseable) licenable = true;
            else
            {
                liccount = liccount + 1;
                MessageBox.Show("Ошибка лицензии", "Лицензия не найдена, проверьте правильность ввода");
                About a = new About();
                a.Focus();
                a.ShowDialog();
                a.Activate();
                TimerProg.Start();
                // liccount becomes 1 on the first failure and 2 on the second, which ends the
                // process.
                if (liccount > 1) System.Environment.Exit(0);
                
            }
            ;
        }
        /// <summary>
        /// Parses the start and end texts as TimeSpans (for example "00:01:30") and adds a
        /// PointObject to Sports; text that is not a valid TimeSpan makes TimeSpan.Parse throw. The
        /// cue grid is rebound to BassEngine.pointData afterwards.
        /// </summary>
        public void AddToDt(String opt, string pt, string end, string Note, int Chan, int fade, string Comment)
        {
            if (!licenable) checkLic();
            TimeSpan pointTime = TimeSpan.Parse(pt);
            TimeSpan endpointTime = TimeSpan.Parse(end);
            Sports.Add(new PointObject()
            {
                SelectedOption = Convert.ToInt32(opt),
                Options = new List<select>()
                {
                    new select { TeamName = "MIDI", selectId = 1 },
                    new select { TeamName = "OSC", selectId = 2 },
                    new select { TeamName = "LUA", selectId = 3 }
                },
                PointStart = pointTime,
                PointEnd = endpointTime,
                Channel = Chan,
                Fade = fade,
                Note = Note,
                Comments = Comment
            });
            this.DataContext = this;
            dt.ItemsSource = BassEngine.pointData;
           
        }

        /// <summary>
        /// Delay is in milliseconds: new TimeSpan(ticks) counts 10,000 ticks per millisecond, so
        /// Delay 500 puts the end point half a second after Point. The BPM row's channel text must
        /// parse as an int.
        /// </summary>
        public void AddToDt(BPMSelection bpm)
        {
            if (!licenable) checkLic();
            TimeSpan dual = new TimeSpan(bpm.Delay * 10000);
            BassEngine.Instance.AddPoint(bpm.Note, bpm.Comment, Convert.ToInt32(bpm.Channel), bpm.SelectedOption, bpm.Point, bpm.Point + dual, bpm.Delay);

        }

        public void AddToDt()
        {
        }

        /// <summary>
        /// Clicking a cell runs SequenceRun with the column's display index, so the action depends
        /// on which column was clicked. Errors are only logged.
        /// </summary>
        private void dt_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (dt.Items.Count > 0 && dt.CurrentCell != null && dt.CurrentCell.Column != null)
                {
                    var column = dt.CurrentCell.Column.DisplayIndex;
                    SequenceRun(column);
                }
            }
            catch (Exception ex){
                Console.WriteLine("Ошибка: " + ex.Message);
            }
        }
        /// <summary>
        /// Seeks to the first selected BPM row and sets the loop selection from its Point to Point
        /// plus Fadelbl milliseconds; Point 00:00:10 with 250 selects 10.00 to 10.25 s. Any
        /// exception, such as having no selection, is logged with a fixed message.
        /// </summary>
        private void SequenceBMPRun(int column)
        {
            try
            {
                var temp = (BPMSelection)bpmdt.SelectedCells[0].Item;
                TimeSpan dual = new TimeSpan(Convert.ToInt32(Fadelbl.Text) * 10000);
                bassEngine.ChannelPosition = temp.Point.TotalSeconds;
                bassEngine.SelectionBegin = temp.Point;
                bassEngine.SelectionEnd = temp.Point + dual;
            }
            catch { System.Console.WriteLine("Заданный элемент находится вне границ массива"); }
        }
        /// <summary>
        /// Previews a cue by column, reading it from BassEngine.Instance.pointDt at the grid's
        /// SelectedIndex, so the grid order must match that list. Column 1 seeks to Point and sends
        /// note on (velocity 65) or OSC 1. Column 2 seeks to EndPoint and sends velocity 0, which
        /// MIDI treats as note off, or OSC 0. Column 3 selects the whole span and sends both, 50 ms
        /// apart; other columns do nothing.
        /// </summary>
        private void SequenceRun(int column)
        {
            byte note = 0;
            DataPoint temp = BassEngine.Instance.pointDt[dt.SelectedIndex];
            // Only MIDI cues (option 1) have a note name to convert, such as "C 4"; for all other
            // cues note stays 0.
            if (temp.SelectedOption == 1) note = (byte)BassMidiPlayer.getNumberFromMidiNote(temp.Note);
            if (column == 1)
            {
                bassEngine.ChannelPosition = temp.Point.TotalSeconds;
                if (temp.SelectedOption == 1)
                {
                    MidiShortMessage message = new MidiShortMessage(MIDIStatus.NoteOn, (byte)temp.Channel, note, 0x41, 0);
                    BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, message);
                }
                else
                if (temp.SelectedOption == 2)
                    SendMessage(temp.Note, 1);
            }

            else if (column == 2)
            {
                bassEngine.ChannelPosition = temp.EndPoint.TotalSeconds;
                if (temp.SelectedOption == 1)
                {
                    MidiShortMessage message = new MidiShortMessage(MIDIStatus.NoteOn, (byte)temp.Channel, note, 0, 0);
                    BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, message);
                }
                else
                if (temp.SelectedOption == 2)
                    SendMessage(temp.Note, 0);
            }
            else if (column == 3)
            {
                bassEngine.ChannelPosition = temp.Point.TotalSeconds;
                bassEngine.SelectionBegin = temp.Point;
                bassEngine.SelectionEnd = temp.EndPoint;

                if (temp.SelectedOption == 1)
                {
                    MidiShortMessage message = new MidiShortMessage(MIDIStatus.NoteOn, (byte)temp.Channel, note, 0x41, 0);
                    BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, message);
                }
                else
                if (temp.SelectedOption == 2)
                    SendMessage(temp.Note, 1);
                // Thread.Sleep blocks the calling UI thread for these 50 ms between the on and off
                // messages.
                Thread.Sleep(50);
                if (temp.SelectedOption == 1)
                {
                    MidiShortMessage message = new MidiShortMessage(MIDIStatus.NoteOn, (byte)temp.Channel, note, 0, 0);
                    BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, message);
                }
                else
                if (temp.SelectedOption == 2)
                    SendMessage(temp.Note, 0);
            }
        }


        /// <summary>
        /// Sends a string argument to Settings.OSCAddress on OSCport. Unlike the other overloads it
        /// does not add a leading slash, so mess must already start with "/".
        /// </summary>
        public static void SendMessage(String mess, String text)
        {
            IPEndPoint ipLocalEndPoint = new IPEndPoint(IPAddress.Parse(RALMEFEN.Properties.Settings.Default.OSCAddress), OSCport);
            OscMessage messageto = new OscMessage(ipLocalEndPoint, mess);
            OscBundle new1 = new OscBundle(ipLocalEndPoint);
            messageto.Append(text);
            messageto.Send(ipLocalEndPoint);
        }
        /// <summary>
        /// A missing leading slash is added, so "cue/1" becomes "/cue/1"; an empty address makes
        /// Substring throw. The address setting must parse as an IP address.
        /// </summary>
        public static void SendMessage(String mess, int text)
        {
            String findsymbol = mess.Substring(0, 1);
            if (!findsymbol.Equals("/")) mess = "/" + mess;
            IPEndPoint ipLocalEndPoint = new IPEndPoint(IPAddress.Parse(RALMEFEN.Properties.Settings.Default.OSCAddress), OSCport);
            OscMessage messageto = new OscMessage(ipLocalEndPoint, mess);
            OscBundle new1 = new OscBundle(ipLocalEndPoint);
            messageto.Append(text);
            messageto.Send(ipLocalEndPoint);
        }
        /// <summary>
        /// Works like the int overload but with a float argument; the fade ramp uses it for values
        /// between 0 and 1.
        /// </summary>
        public static void SendMessage(String mess, float text)
        {
            String findsymbol = mess.Substring(0, 1);
            if (!findsymbol.Equals("/")) mess = "/" + mess;
            IPEndPoint ipLocalEndPoint = new IPEndPoint(IPAddress.Parse(RALMEFEN.Properties.Settings.Default.OSCAddress), OSCport);
            OscMessage messageto = new OscMessage(ipLocalEndPoint, mess);
            OscBundle new1 = new OscBundle(ipLocalEndPoint);
            messageto.Append(text);
            messageto.Send(ipLocalEndPoint);
        }
        /// <summary>
        /// Narrowing cast used for "float" payloads; digits beyond float precision, about seven,
        /// are lost.
        /// </summary>
        public static float ToSingle(double value)
        {
            return (float)value;
        }
        /// <summary>
        /// portName "OSC" sends to OSCAddress on the port read from settings. Any other name is sent to
        /// every configured port with that name, and nothing is sent if none matches. A malformed
        /// address in a matching entry makes IPAddress.Parse throw.
        /// </summary>
        public static void SendMessage(String mess, double text, String portName, String TypeData)
        {
            String findsymbol = mess.Substring(0, 1);
            if (!findsymbol.Equals("/")) mess = "/" + mess;
            if (portName.Equals("OSC"))
            {
                IPEndPoint ipLocalEndPoint = new IPEndPoint(IPAddress.Parse(RALMEFEN.Properties.Settings.Default.OSCAddress), RALMEFEN.Properties.Settings.Default.OSCPorts);
                OscMessage messageto = new OscMessage(ipLocalEndPoint, mess);
                OscBundle new1 = new OscBundle(ipLocalEndPoint);
                // TypeData picks the argument type. "string" sends text.ToString() in the current
                // culture, and "int" uses Convert.ToInt32, which rounds halves to even (2.5 gives
                // 2, 3.5 gives 4). "float" narrows to float, and any other value is sent as an
                // int.
                switch (TypeData)
                {
                    case "string":
                        string m = text.ToString();
                        messageto.Append(m);
                        break;
                    case "int":
                        int i = Convert.ToInt32(text);
                        messageto.Append(i);
                        break;
                    case "float":
                        var f = ToSingle(text);
                        messageto.Append(f);
                        break;
                    default:
                        messageto.Append(Convert.ToInt32(text));
                        break;
                }

                messageto.Send(ipLocalEndPoint);
            }
            else
            {
                // Every port entry whose PortName matches gets its own message, built from that
                // entry's address and port.
                foreach (var obj in OSCcollection.Instance.PortsOSC)
                {
                    if (obj.PortName.Equals(portName))
                    {
                        IPAddress ipString = System.Net.IPAddress.Parse(obj.address);
                        IPEndPoint ipLocalEndPoint = new IPEndPoint(ipString, obj.Port);
                        OscMessage messageto = new OscMessage(ipLocalEndPoint, mess);
                        OscBundle new1 = new OscBundle(ipLocalEndPoint);
                        switch (TypeData)
                        {
                            case "string":
                                string m = text.ToString();
                                messageto.Append(m);
                                break;
                            case "int":
                                int i = Convert.ToInt32(text);
                                messageto.Append(i);
                                break;
                            case "float":
                                var f = ToSingle(text);
                                messageto.Append(f);
                                break;
                            default:
                                messageto.Append(Convert.ToInt32(text));
                                break;
                        }
                        messageto.Send(ipLocalEndPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same routing as the overload above, but always with an int argument.
        /// </summary>
        public static void SendMessage(String mess, int text, String portName)
        {
            String findsymbol = mess.Substring(0, 1);
            if (!findsymbol.Equals("/")) mess = "/" + mess;
            if (portName.Equals("OSC"))
            {
                IPEndPoint ipLocalEndPoint = new IPEndPoint(IPAddress.Parse(RALMEFEN.Properties.Settings.Default.OSCAddress), RALMEFEN.Properties.Settings.Default.OSCPorts);
                OscMessage messageto = new OscMessage(ipLocalEndPoint, mess);
                OscBundle new1 = new OscBundle(ipLocalEndPoint);
                messageto.Append(text);
                messageto.Send(ipLocalEndPoint);
            }
            else
            {
                foreach (var obj in OSCcollection.Instance.PortsOSC)
                {
                    if (obj.PortName.Equals(portName))
                    {
                        IPAddress ipString = System.Net.IPAddress.Parse(obj.address);
                        IPEndPoint ipLocalEndPoint = new IPEndPoint(ipString, obj.Port);
                        OscMessage messageto = new OscMessage(ipLocalEndPoint, mess);
                        OscBundle new1 = new OscBundle(ipLocalEndPoint);
                        messageto.Append(text);
                        messageto.Send(ipLocalEndPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Works like the others, but with a caller-chosen port on Settings.OSCAddress and a string
        /// argument.
        /// </summary>
        public static void SendMessage(String mess, String text, int port)
        {
            String findsymbol = mess.Substring(0, 1);
            if (!findsymbol.Equals("/")) mess = "/" + mess;
            IPEndPoint ipLocalEndPoint = new IPEndPoint(IPAddress.Parse(RALMEFEN.Properties.Settings.Default.OSCAddress), port);
            OscMessage messageto = new OscMessage(ipLocalEndPoint, mess);
            OscBundle new1 = new OscBundle(ipLocalEndPoint);
            messageto.Append(text);
            messageto.Send(ipLocalEndPoint);
        }
        private void NoteConfig_click(object sender, RoutedEventArgs e)
        {
            NotesSetting notes = new NotesSetting();
            notes.Show();
        }

        /// <summary>
        /// Removes the row at SelectedIndex once for each selected row, reading SelectedIndex again
        /// each time, then writes the list to disk. With nothing in the list it only warns.
        /// SetupSync is called in both cases.
        /// </summary>
        private void dg_DeleteClick(object sender, RoutedEventArgs e)
        {
            if (BassEngine.pointData.Count > 0)
            {
                var temp = dt.SelectedItems.Count;

                for (var i = 0; i < temp; i++)
                {
                    BassEngine.pointData.RemoveAt(dt.SelectedIndex);
                }
                Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
            }
            else
            {
                MessageBox.Show("No items to delete", "No items", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            BassEngine.Instance.SetupSync();
        }




        #endregion

        /// <summary>
        /// Stops the Art-Net thread and the MIDI device, then ends the process, which also ends the
        /// thread-pool timers.
        /// </summary>
        private void MainWindow1_Closed(object sender, EventArgs e)
        {
            if (senderThread != null) senderThread.Abort();
            BassMidiPlayer.StopDevice(BassMidiPlayer._outDevice);
            Environment.Exit(0);
        }

        #region DATA GRID

        /// <summary>
        /// Writes the whole cue list each time a cell edit ends.
        /// </summary>
        private void dt_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
        }

        /// <summary>
        /// Writes the cue list and then saves the history as well.
        /// </summary>
        private void dg_SaveClick(object sender, RoutedEventArgs e)
        {
            Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
            this.SaveHistory();
        }

        /// <summary>
        /// Writes the whole history collection to Constants.HistoryFile.
        /// </summary>
        private void SaveHistory()
        {
            Serializator.Serialize(Constants.HistoryFile, History.Instance.HistoryData);
        }

        /// <summary>
        /// Flips between elapsed and remaining time and saves the choice; the clock changes on the
        /// next ChannelPosition update.
        /// </summary>
        private void clockDisplay_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (timerLblTimeContr == false)
            {
                timerLblTimeContr = true;
                RALMEFEN.Properties.Settings.Default.TimeReversTrue = true;
            }
            else
            {
                timerLblTimeContr = false;
                RALMEFEN.Properties.Settings.Default.TimeReversTrue = false;
            }

            RALMEFEN.Properties.Settings.Default.Save();
        }




        #region BPM DATA GRID


        private void dt_MouseDown2(object sender, MouseButtonEventArgs e)
        {
            SequenceBMPRun(1);
        }

        /// <summary>
        /// Clicking the panel binds the BPM grid to BPMpoint.
        /// </summary>
        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DataContext = this;
            bpmdt.ItemsSource = BPMpoint;
        }

        private void txtTarget_Drop(object sender, DragEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid == null)
                return;

            var dataGridSource = e.Data.GetData("DragSource") as DataGrid;
            var data = e.Data.GetData(typeof(CommandsObj));

            if (dataGridSource == null || data == null)
            {
                return;
            }
        }

        private void dt_com_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }
        /// <summary>
        /// GetPosition(null) gives window coordinates, which match the comparison in
        /// dt_com_PreviewMouseMove.
        /// </summary>
        private void dt_com_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _startPoint = e.GetPosition(null);
        }
        /// <summary>
        /// Walks up the visual tree from current, current included, and returns the first element
        /// of type T, or null after the root.
        /// </summary>
        private static T FindAnchestor<T>(DependencyObject current)
            where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }
        /// <summary>
        /// Starts a copy drag of a command row once the left button is held and the pointer has
        /// moved past the system drag threshold on either axis. The row under the pointer is found
        /// through its visual parents. The payload carries the CommandsObj plus the source grid
        /// under "DragSource", which the drop handlers check.
        /// </summary>
        private void dt_com_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (!_startPoint.HasValue)
                return;

            DataGrid sourceDataGrid = sender as DataGrid;

            if (sourceDataGrid == null)
                return;

            Point position = e.GetPosition(null);

            Vector diff = _startPoint.Value - position;

            if (e.LeftButton == MouseButtonState.Pressed &&
                (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance))
            {
                DataGridRow row = FindAnchestor<DataGridRow>((DependencyObject)e.OriginalSource);

                if (row == null)
                    return;

                var data = (CommandsObj)(sourceDataGrid.ItemContainerGenerator.ItemFromContainer(row));

                if (data == null)
                    return;

                DataObject dragData = new DataObject(data);
                dragData.SetData("DragSource", sender);
                // DoDragDrop blocks until the drop ends. Clearing _startPoint afterwards means a
                // new press is needed for the next drag.
                DragDrop.DoDragDrop(sourceDataGrid, dragData, DragDropEffects.Copy);
                _startPoint = null;
            }
        }

        /// <summary>
        /// Fades the ellipse's opacity from 1 to 0 over lenght milliseconds and back (AutoReverse),
        /// repeated repetiton times, so one cycle lasts twice lenght. (300, 3) blinks for 1.8 s and
        /// (500, 1) for 1 s. The animation ends at opacity 1.
        /// </summary>
        private void BlinkingAnm(Ellipse elp, int lenght, double repetiton)
        {
            DoubleAnimation Anclip = new DoubleAnimation
            {
                From = 1.0,
                To = 0.0,
                Duration = new Duration(TimeSpan.FromMilliseconds(lenght)),
                AutoReverse = true,
                RepeatBehavior = new RepeatBehavior(repetiton)
            };

            Storyboard sb = new Storyboard();
            sb.Children.Add(Anclip);

            Storyboard.SetTarget(Anclip, elp);
            Storyboard.SetTargetProperty(Anclip, new PropertyPath("Opacity"));
            sb.Begin(elp);
        }



        private void dt_com_Drop(object sender, DragEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid == null)
                return;

            var dataGridSource = e.Data.GetData("DragSource") as DataGrid;
            var data = e.Data.GetData(typeof(CommandsObj));

            if (dataGridSource == null || data == null)
            {
                return;
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Asks for confirmation first. Yes clears both engine point lists, the engine state and
        /// Sports, then writes the empty list; the "No items" message does not stop the clearing.
        /// No just writes the list again unchanged.
        /// </summary>
        private void dg_ClearAll(object sender, RoutedEventArgs e)
        {
            MessageBoxResult answerchoice = MessageBox.Show("Вы точно хотите удалить все записи?", "Удалить все записи?", MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (answerchoice == MessageBoxResult.Yes)
            {
                if (BassEngine.pointData.Count > 0)
                {
                }
                else
                {
                    MessageBox.Show("No items to delete", "No items", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                BassEngine.Instance.pointDt.Clear();
                BassEngine.pointData.Clear();
                BassEngine.Instance.ClearEngine();
                Sports.Clear();
                Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
            }
            else if (answerchoice == MessageBoxResult.No)
            {
                Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
            }
        }

        #endregion

        #region LUA Обработчики кнопок и событий Lua 

        /// <summary>
        /// Runs the editor text through the shared engine and awaits it, so errors thrown by LuaCmd
        /// land in the catch and are shown in a message box.
        /// </summary>
        private async void ExecString_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string luaScript = MainTextBox.Text;
                await _lua.LuaCmd(luaScript);
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(() =>
                {
                    MessageBox.Show("Ошибка выполнения Lua-скрипта: " + ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);

                });
            }


        }

        /// <summary>
        /// Enter runs the whole editor text and then the console line on a new LUAEngine, without
        /// awaiting either, and clears the input. Setting Handled keeps the key from reaching the
        /// text box.
        /// </summary>
        private void Consolainput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                LUAEngine luaEngine = new LUAEngine();
                luaEngine.LuaCmd(MainTextBox.Text);
                luaEngine.LuaCmd(Consolainput.Text);
                Consolainput.Text = "";
            }

        }

        #endregion

        /// <summary>
        /// Each history button carries the entry name in Tag. While the engine can play or is
        /// playing, the matching entry is added as a cue with its own note, channel and option and
        /// the Fadelbl delay; the cue list is saved in either case.
        /// </summary>
        private void btnHistoryClick(object sender, RoutedEventArgs e)
        {
            if (sender is not Button btn) return;
            foreach (RALMEFEN.Tabs.History.HistoryObject objHistory in History.Instance.HistoryData)
            {
                if (objHistory.Name.Equals(btn.Tag))
                {
                    BlinkingAnm(elipseCUE, 300, 3);

                    if (bassEngine.CanPlay || bassEngine.IsPlaying)
                        bassEngine.AddPoint(objHistory.Note, objHistory.Name, Convert.ToInt32(objHistory.Channel), objHistory.SelectedOption, Convert.ToInt32(Fadelbl.Text), "Кью");
                    AddToDt();
                    this.DataContext = this;
                    dt.ItemsSource = BassEngine.pointData;
                    Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
                }
            }

        }
        private void history_del(object sender, RoutedEventArgs e)
        {
            if (!licenable) checkLic();
            History.Instance.HistoryData.Remove((RALMEFEN.Tabs.History.HistoryObject)lsthistory.SelectedItem);
            SaveHistory();
        }
        /// <summary>
        /// Adds the selected cue row to the favourites and saves them.
        /// </summary>
        private void OnyAddToFavorBtn(object sender, RoutedEventArgs e)
        {
            if (!licenable) checkLic();
            OnyxCollection.Instance.OnyxFavorCollectionData.Add((RALMEFEN.Tabs.OnyxCollection.OnyxCUECollectionObject)dtOnyCue.SelectedItem);
            OnyxCollection.Instance.SaveOnyFavorCollection();
        }

        private void OnyAddToFavorBtnTC(object sender, RoutedEventArgs e)
        {
            if (!licenable) checkLic();
            OnyxCollection.Instance.OnyxFavorCollectionData.Add((RALMEFEN.Tabs.OnyxCollection.OnyxCUECollectionObject)dtOnyTC.SelectedItem);
            OnyxCollection.Instance.SaveOnyFavorCollection();
        }

        /// <summary>
        /// Chase rows are copied field by field into a cue object, so the favourites list holds
        /// only one type.
        /// </summary>
        private void OnyAddToFavorBtnChase(object sender, RoutedEventArgs e)
        {
            if (!licenable) checkLic();
            OnyxCollection.OnyxCHASECollectionObject obj = (OnyxCollection.OnyxCHASECollectionObject)dtOnyChase.SelectedItem;
            OnyxCollection.OnyxCUECollectionObject o = new OnyxCollection.OnyxCUECollectionObject()
            {
                CueListID = obj.CueListID,
                DispMode = obj.DispMode,               
                Name = obj.Name,
                Options = obj.Options,
                OverRideCueList = obj.OverRideCueList,
                SelectedOption = obj.SelectedOption,
                VisCueListId = obj.VisCueListId,
                Tracking = obj.Tracking,
                PriorityLevel = obj.PriorityLevel

            };
            OnyxCollection.Instance.OnyxFavorCollectionData.Add(o);
            OnyxCollection.Instance.SaveOnyFavorCollection();
        }

        private void history_clear(object sender, RoutedEventArgs e)
        {
            if (!licenable) checkLic();
            History.Instance.HistoryData.Clear();
            SaveHistory();
        }

        #region HOTKEYS
        /// <summary>
        /// Moves the playhead back by 0.1 s; CtrShortcut3 moves it forward by the same amount.
        /// </summary>
        public void CtrShortcut2(object sender, ExecutedRoutedEventArgs e)
        {
            bassEngine.ChannelPosition = bassEngine.ChannelPosition - 0.1f;
        }
        public void CtrShortcut3(object sender, ExecutedRoutedEventArgs e)
        {
            bassEngine.ChannelPosition = bassEngine.ChannelPosition + 0.1f;
        }
        public void CtrShortcut4(object sender, ExecutedRoutedEventArgs e)
        {

        }
        public void CtrShortcut5(object sender, ExecutedRoutedEventArgs e)
        {
        }
        public void CtrShortcut6(object sender, ExecutedRoutedEventArgs e)
        {

        }
        public void CtrShortcut7(object sender, ExecutedRoutedEventArgs e)
        {

        }
        /// <summary>
        /// Toggles playback: it plays when the engine can play, and otherwise pauses. Pause itself
        /// does nothing unless CanPause is true.
        /// </summary>
        private void PlayCmd(object sender, ExecutedRoutedEventArgs e)
        {
            if (bassEngine.CanPlay) Play();
            else Pause();
        }
        #endregion

        #region LUA
        /// <summary>
        /// Handles the Lua file named in the button's Tag. Under Tab1 it adds a LUA cue (option 3)
        /// whose command is ExecFile("name"), for example ExecFile("intro.lua"). Under Tab3 it
        /// appends that command to the editor.
        /// </summary>
        private void btnLuaAdd(object sender, RoutedEventArgs e)
        {
            if (sender is not Button btn) return;
            foreach (RALMEFEN.Tabs.History.LuaFileObject objLua in History.LuaFileData)
            {
                if (objLua.Name.Equals(btn.Tag) && TabActiveControl.Equals("Tab1"))
                {
                    BlinkingAnm(elipseCUE, 300, 3);
                    String addLuaF = "ExecFile(\"" + objLua.Name + "\")";

                    if (bassEngine.CanPlay || bassEngine.IsPlaying)
                        bassEngine.AddPoint(addLuaF, objLua.Name, 0, 3, objLua.Name);
                    AddToDt();
                    this.DataContext = this;
                    dt.ItemsSource = BassEngine.pointData;
                    Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
                }
                if (objLua.Name.Equals(btn.Tag) && TabActiveControl.Equals("Tab3"))
                {
                    String addLuaF = "ExecFile(\"" + objLua.Name + "\")";
                    LuaCreateStringVoid(addLuaF, 3, 0, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Appends generated Lua to the editor, chosen by version. 3 adds luaFileExe as is, and 2
        /// wraps it as OSCMessage("address", osc1, port). 1 adds a note-on and note-off pair:
        /// channel 2 with "C 4" gives MidiSendNoteOn(2, "C 4") and MidiSendNoteOff(2, "C 4"). Any
        /// other version adds nothing.
        /// </summary>
        private void LuaCreateStringVoid(String luaFileExe, int version, int osc1, int osc2, int chan, int port)
        {
            if (version == 3)
            {
                MainTextBox.Text += luaFileExe + System.Environment.NewLine;
            }
            else if (version == 2)
            {
                string addLuaF = "OSCMessage(\"" + luaFileExe + "\", " + osc1 + ", " + port + ")";
                MainTextBox.Text += addLuaF + System.Environment.NewLine;
            }
            else if (version == 1)
            {
                string addLuaFnoteon = "MidiSendNoteOn(" + chan + ", \"" + luaFileExe + "\")";
                string addLuaFnoteoff = "MidiSendNoteOff(" + chan + ", \"" + luaFileExe + "\")";
                MainTextBox.Text += addLuaFnoteon + System.Environment.NewLine;
                MainTextBox.Text += addLuaFnoteoff + System.Environment.NewLine;
            }
        }
        #endregion

        #region Resolume
        /// <summary>
        /// Clip buttons: under Tab1 the clip becomes a cue with its command as the note and
        /// "layer|clip" as both name and comment, so layer 2 clip 5 gives "2|5". Under Tab3 an
        /// OSCMessage line is appended with value 1 and the port looked up for the clip's option.
        /// </summary>
        private void btnResolumeClipClick(object sender, RoutedEventArgs e)
        {
            if (!licenable) checkLic();
            if (sender is not Button btn) return;
            foreach (ResolumeResolume.ResolumeObject objHistory in ResolumeResolume.ResolumeData)
            {
                if (objHistory.Command.Equals(btn.Tag) && TabActiveControl.Equals("Tab1"))
                {
                    BlinkingAnm(elipseCUE, 300, 3);
                    if (bassEngine.CanPlay || bassEngine.IsPlaying)
                        bassEngine.AddPoint(objHistory.Command, objHistory.Layer + "|" + objHistory.Clip, 0, objHistory.SelectedOption, objHistory.Layer + "|" + objHistory.Clip);
                    AddToDt();
                    this.DataContext = this;
                    dt.ItemsSource = BassEngine.pointData;
                    Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
                }
                else if (objHistory.Command.Equals(btn.Tag) && TabActiveControl.Equals("Tab3"))
                    LuaCreateStringVoid(objHistory.Command, 2, 1, 0, objHistory.SelectedOption, Constants.GetOSCPORTbySELECTOPT(objHistory.SelectedOption));

            }
        }
        /// <summary>
        /// Command buttons work the same way; the cue takes the command's Tab as its name and
        /// NameComm as its comment.
        /// </summary>
        private void btnResolumeCommClick(object sender, RoutedEventArgs e)
        {
            if (sender is not Button btn) return;
            foreach (ResolumeResolume.ResolumeComObject objHistory in ResolumeResolume.ResolumeComData)
            {
                if (objHistory.Command.Equals(btn.Tag) && TabActiveControl.Equals("Tab1"))
                {
                    BlinkingAnm(elipseCUE, 300, 3);
                    if (bassEngine.CanPlay || bassEngine.IsPlaying)
                        bassEngine.AddPoint(objHistory.Command, objHistory.Tab, 0, objHistory.SelectedOption, objHistory.NameComm);
                    AddToDt();
                    Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
                }
                else if (objHistory.Command.Equals(btn.Tag) && TabActiveControl.Equals("Tab3"))

                {
                    LuaCreateStringVoid(objHistory.Command, 2, 1, 0, objHistory.SelectedOption, Constants.GetOSCPORTbySELECTOPT(objHistory.SelectedOption));
                }
            }
        }

        #endregion

        /// <summary>
        /// Each selected BPM row becomes an engine cue through AddToDt(BPMSelection), which turns
        /// the row's Delay into the end point.
        /// </summary>
        private void dg_AddClick(object sender, RoutedEventArgs e)
        {
            if (!licenable) checkLic();
            if (bpmdt.Items.Count == 0 || bpmdt.Items.Count == -1) { return; }
            var index = bpmdt.SelectedIndex;
            for (var i = 0; i < bpmdt.SelectedItems.Count; i++)
            {
                var playlistItem = (BPMSelection)bpmdt.SelectedItems[i];
                this.AddToDt(playlistItem);
            }
        }

        private void dg_ClearClick(object sender, RoutedEventArgs e)
        {
            BPMpoint.Clear();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            BassEngine.Instance._bpm.TapBeat();
            BassEngine.Instance._bpm.Reset(22400);
            BassEngine.Instance._bpm.SetSamperate(22400);
        }

        /// <summary>
        /// Removes SelectedItems[0] as many times as rows were selected. Removing an item also
        /// drops it from the selection, so the next selected row moves to index 0.
        /// </summary>
        private void bpm_DeleteClick(object sender, RoutedEventArgs e)
        {
            if (BPMpoint.Count > 0)
            {
                BPMSelection selected;
                var temp = bpmdt.SelectedItems.Count;
                for (var i = 0; i < temp; i++)
                {

                    selected = (BPMSelection)bpmdt.SelectedItems[0];
                    BPMpoint.Remove(selected);
                }
                Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
            }
            else
            {
                MessageBox.Show("No items to delete", "No items", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }



        private void MenuItemRename_Click(object sender, RoutedEventArgs e)
        {

        }

        private void MenuItemRelocate_Click(object sender, RoutedEventArgs e)
        {

        }
        #endregion


        /// <summary>
        /// Opens the offset window, whose event shifts every cue by STARToffset: forward when
        /// IsOperator is true, backward otherwise. The loop runs over a ToList copy, so removing
        /// from and re-adding to pointData inside it is allowed, and the order stays the same. A
        /// point shifted below zero, such as 00:00:05 minus 00:00:10, only raises a warning and is
        /// kept.
        /// </summary>
        private void dg_setoffset(object sender, RoutedEventArgs e)
        {
            Offsets offset = new Offsets();
            offset.OffsetAction += (s, args) => {
                this.Dispatcher.Invoke(() =>
                {   if (args.IsOperator)
                    {

                        BassEngine.pointData.ToList().ForEach(dp =>
                        {
                            BassEngine.pointData.Remove(dp);
                            dp.Point = dp.Point + args.STARToffset;
                            dp.EndPoint = dp.EndPoint + args.STARToffset;
                            BassEngine.pointData.Add(dp);
                        });
                    }
                    else {
                        BassEngine.pointData.ToList().ForEach(dp =>
                        {
                            BassEngine.pointData.Remove(dp);
                            dp.Point = dp.Point - args.STARToffset;
                            dp.EndPoint = dp.EndPoint - args.STARToffset;
                            if (dp.Point < TimeSpan.FromMinutes(0)) MessageBox.Show("Внимание! Тригер не может быть отрицательным или меньше 0!");
                            BassEngine.pointData.Add(dp);
                        });
                    }
                });
            };
            offset.Show();        
        }

        /// <summary>
        /// Zips the whole Constants.pathShows folder into the chosen .stpbackup file.
        /// </summary>
        private void BackupLibrary(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog saveFileDlg = new Microsoft.Win32.SaveFileDialog();
            saveFileDlg.Filter = "(*.stpbackup|*.stpbackup";
            saveFileDlg.InitialDirectory = @"SHOWS";
            saveFileDlg.RestoreDirectory = true;
            if (saveFileDlg.ShowDialog() == true)
            {
                ZipFile.CreateFromDirectory(Constants.pathShows, saveFileDlg.FileName);
            }
        }

        /// <summary>
        /// Restores a backup. It extracts into tempUnzip under the working directory, moves each
        /// top-level file into Constants.pathShows, replacing any file of the same name, and
        /// deletes the temp folder with anything left in it. Files inside subfolders of the archive
        /// are not moved. Any failure prints a fixed message, and tempUnzip is then left in place.
        /// </summary>
        private void LoadBackuplIB(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openfileDlg = new Microsoft.Win32.OpenFileDialog();
            openfileDlg.Filter = "(*.stpbackup|*.stpbackup";
            if (openfileDlg.ShowDialog() == true)
            {
                try
                {
                    string zipPath = openfileDlg.FileName;
                    Console.WriteLine(@"Zip's path: " + zipPath);

                    string extractPath = Path.Combine(Directory.GetCurrentDirectory(), "tempUnzip");

                    string directoryPath = Constants.pathShows;
                    ZipFile.ExtractToDirectory(zipPath, extractPath);

                    string[] allFiles = Directory.GetFiles(extractPath);
                    foreach (var thisFile in allFiles)
                    {
                        FileInfo tempFileInfo = new FileInfo(thisFile);

                        if (File.Exists(Path.Combine(directoryPath, tempFileInfo.Name)))
                        {
                            File.Delete(Path.Combine(directoryPath, tempFileInfo.Name));
                            File.Move(tempFileInfo.FullName, Path.Combine(directoryPath, tempFileInfo.Name));
                        }
                        else
                        {
                            File.Move(tempFileInfo.FullName, Path.Combine(directoryPath, tempFileInfo.Name));
                        }
                    }
                    Directory.Delete(extractPath, true);

                }
                catch (Exception ex)
                {
                    Console.WriteLine(@"Backup not loaded");
                }
            }
        }

        /// <summary>
        /// Adapts the editor to the chosen type. OSC (index 1) disables note and channel and fills
        /// an example address, and LUA (index 2) fills a file name. All other items (MIDI, ONYX and
        /// the named ports) re-enable those controls and reset the name to "Point".
        /// </summary>
        private void SelectionOpt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            String text = SelectionOpt.Text;
            if(SelectionOpt.SelectedIndex ==1)
            {
                notePad.IsEnabled = false;
                notePad_octave.IsEnabled = false;
                Chann.IsEnabled = false;   
                pointName.Text = "/OSCCOMMAND/1";
            }
          
            else if (SelectionOpt.SelectedIndex == 2)
            {
                pointName.Text = "file.lua";
                notePad.IsEnabled = false;
                notePad_octave.IsEnabled = false;
                Chann.IsEnabled = false;

            }
            else
            {
                pointName.Text = "Point";
                notePad.IsEnabled = true;
                notePad_octave.IsEnabled = true;
                Chann.IsEnabled = true;
            }

        }

        /// <summary>
        /// Clears the name box every time it gets focus, removing the example text set above as
        /// well as any earlier input.
        /// </summary>
        private void pointName_GotFocus(object sender, RoutedEventArgs e)
        {
            pointName.Clear();
        }

        /// <summary>
        /// Loads and runs a chosen script. Only the file name, without its folder, is handed to
        /// ReadLuaFile and ExecLuaFile.
        /// </summary>
        private void ExecScript_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new Microsoft.Win32.OpenFileDialog()
            {
                Filter = "(*.lua)|*lua"
            };
            RALMEFEN.LuaEngine.LUAEngine lua = new RALMEFEN.LuaEngine.LUAEngine();
            if (dlg.ShowDialog() == true)
            {

                string tempLuaFile = Path.GetFileName(dlg.FileName);
                MainTextBox.Text = lua.ReadLuaFile(tempLuaFile);
                lua.ExecLuaFile(tempLuaFile);
            }
        }

        private void MainTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

            UpdateLineNumbers();
        }

        /// <summary>
        /// Saves the editor text; the dialog starts in the same Scripts folder the constructor
        /// creates.
        /// </summary>
        private void SaveScript_Click(object sender, RoutedEventArgs e)
        {
            var textLua = MainTextBox.Text;
            string app = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string path = Path.Combine(app, "ShowTimePlayer", "Lua", "Scripts");
            Microsoft.Win32.SaveFileDialog saveFileDlg = new Microsoft.Win32.SaveFileDialog()
            {
                InitialDirectory = path,
                Filter = "Lua Files(*.Lua)|*.lua|All(*.*)|*"
            };
            if (saveFileDlg.ShowDialog() == true)
            {
                System.IO.File.WriteAllText(saveFileDlg.FileName, textLua);
            }
        }


        #region Добавление в таблицу воспроизведения
        /// <summary>
        /// Shared by the cue, flash and fader buttons. The button Tag is Name + Note + Channel, so
        /// "C" + "4" + "1" gives "C41". Under Tab1 a match becomes a MIDI cue (option 1) with note
        /// "C 4"; under Tab3 it becomes a note-on/off pair in the editor.
        /// </summary>
        private void AddFromDT(ObservableCollection<RALMEFEN.Tabs.NotesCollection.NotesCollectionObject> noteobj, object sender, RoutedEventArgs e)
        {
            if (sender is not Button btn) return;
            foreach (RALMEFEN.Tabs.NotesCollection.NotesCollectionObject objNote in noteobj)
            {
                if ((objNote.Name + objNote.Note + objNote.Channel.ToString()).Equals(btn.Tag) && TabActiveControl.Equals("Tab1"))
                {
                    BlinkingAnm(elipseCUE, 300, 3);
                    if (bassEngine.CanPlay || bassEngine.IsPlaying)
                        bassEngine.AddPoint(objNote.Name + " " + objNote.Note, objNote.Note, objNote.Channel, 1, objNote.NoteDescription);
                    AddToDt();
                    this.DataContext = this;
                    dt.ItemsSource = BassEngine.pointData;
                    Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
                }
                else if ((objNote.Name + objNote.Note + objNote.Channel.ToString()).Equals(btn.Tag) && TabActiveControl.Equals("Tab3"))
                    LuaCreateStringVoid(objNote.Name + " " + objNote.Note, 1, 0, 0, objNote.Channel, 0);
            }
        }
        private void btnCueClick(object sender, RoutedEventArgs e)
        {            
            this.AddFromDT(NotesCollection.Instance.CollectionCueData, sender, e);
        }


        private void btnaddFlshcmd(object sender, RoutedEventArgs e)
        {
            this.AddFromDT(NotesCollection.Instance.CollectionFlashData, sender, e);
        }

        /// <summary>
        /// Appends the button's Tag text to the editor as a new line.
        /// </summary>
        private void btnaddToLuaEditor(object sender, RoutedEventArgs e)
        {
            if (sender is not Button btn) return;
            MainTextBox.Text += btn.Tag + System.Environment.NewLine;
        }
        /// <summary>
        /// Rebuilds the gutter as "1\n2\n...\n" up to the editor's LineCount, so three lines give
        /// "1\n2\n3\n". The gutter height is then matched to the editor.
        /// </summary>
        private void UpdateLineNumbers()
        {
            var textBox = MainTextBox;
            int totalLines = textBox.LineCount;
            string lineNumbersText = "";

            for (int i = 1; i <= totalLines; i++)
            {
                lineNumbersText += i.ToString() + "\n";
            }
            LineNumbers.Text = lineNumbersText;
            LineNumbers.Height = textBox.ActualHeight;

        }

        #endregion

        #region Faders
        private void btnFadersclick(object sender, RoutedEventArgs e)
        {
            this.AddFromDT(NotesCollection.Instance.CollectionEnableData, sender, e);
        }
        #endregion
        #region OSC SENDER 
        /// <summary>
        /// A sender whose content is "MTC" switches Constants.MTCEnable. In both handlers Topmost
        /// follows the popup toggle.
        /// </summary>
        private void popup_Unchecked(object sender, RoutedEventArgs e)
        {
            string tagname = ((ContentControl)e.Source).Content.ToString();
            if (tagname.Equals("MTC")) Constants.MTCEnable = false;
            if (popup.IsChecked == true)
                this.Topmost = true;
            else
                this.Topmost = false;
            RALMEFEN.Properties.Settings.Default.Save();
        }

        private void popup_Checked(object sender, RoutedEventArgs e)
        {
            string tagname = ((ContentControl)e.Source).Content.ToString();
            if (tagname.Equals("MTC")) Constants.MTCEnable = true;
            if (popup.IsChecked == true)
                this.Topmost = true;
            else
                this.Topmost = false;
            RALMEFEN.Properties.Settings.Default.Save();
        }
        #endregion

        #region ONYX
        /// <summary>
        /// Adds the selected favourite as an ONYX cue (option 4) when one is selected and the
        /// engine can play or is playing. The cue list is written either way.
        /// </summary>
        private void btnOnyFavorClick(object sender, RoutedEventArgs e)
        {
            BlinkingAnm(elipseCUE, 300, 3);
            OnyxCollection.OnyxCUECollectionObject objOny = (OnyxCollection.OnyxCUECollectionObject)dtOnyFav.SelectedItem;
            if (objOny != null && (bassEngine.CanPlay || bassEngine.IsPlaying))
                bassEngine.AddPoint(objOny.CueListID.ToString(), objOny.Name, objOny.CueListID, objOny.SelectedOption, objOny.CueListID.ToString(), objOny.SelectedOption, 4, objOny.Name);
            AddToDt();
            Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
        }
        /// <summary>
        /// Buttons carry the cue list ID in Tag; the matching entry becomes an ONYX cue at the
        /// playhead.
        /// </summary>
        private void btnOnyTCClick(object sender, RoutedEventArgs e)
        {
            if (sender is not Button btn) return;
            foreach (OnyxCollection.OnyxCUECollectionObject objOny in OnyxCollection.Instance.OnyxTIMECODECollectionData)
            {
                if (objOny.CueListID.Equals(btn.Tag))
                {
                    BlinkingAnm(elipseCUE, 300, 3);
                    if (bassEngine.CanPlay || bassEngine.IsPlaying)
                        bassEngine.AddPoint(objOny.CueListID.ToString(), objOny.Name, objOny.CueListID, objOny.SelectedOption, objOny.CueListID.ToString(), objOny.SelectedOption, 4, objOny.Name);
                    AddToDt();
                    Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
                }
            }
        }
        private void btnOnyChaseClick(object sender, RoutedEventArgs e)
        {
            if (sender is not Button btn) return;
            foreach (OnyxCollection.OnyxCHASECollectionObject objOny in OnyxCollection.Instance.OnyxCHASECollectionData)
            {
                if (objOny.CueListID.Equals(btn.Tag))
                {
                    BlinkingAnm(elipseCUE, 300, 3);
                    if (bassEngine.CanPlay || bassEngine.IsPlaying)
                        bassEngine.AddPoint(objOny.CueListID.ToString(), objOny.Name, objOny.CueListID, objOny.SelectedOption, objOny.CueListID.ToString(), objOny.SelectedOption, 4, objOny.Name);
                    AddToDt();
                    Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
                }
            }
        }
        private void btnOnyCueClick(object sender, RoutedEventArgs e)
        {
            if (sender is not Button btn) return;
            foreach (OnyxCollection.OnyxCUECollectionObject objOny in OnyxCollection.Instance.OnyxCUECollectionData)
            {
                if (objOny.CueListID.Equals(btn.Tag))
                {
                    BlinkingAnm(elipseCUE, 300, 3);
                    if (bassEngine.CanPlay || bassEngine.IsPlaying)
                        bassEngine.AddPoint(objOny.CueListID.ToString(), objOny.Name, objOny.CueListID, objOny.SelectedOption, objOny.CueListID.ToString(), objOny.SelectedOption, 4, objOny.Name);
                    AddToDt();
                    Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
                }
            }
        }

        #endregion

        #region OSC Click

        /// <summary>
        /// Maps OSC entries to cue options. SelectedOption 0 is the generic OSC output, stored as
        /// option 2. A named port k is stored as k + 4, the same option AddPoint_Click gives it
        /// (SelectionOpt index k + 3, plus one), so port 1 becomes option 5. Under Tab3 an
        /// OSCMessage line is written instead, with the port looked up for that option.
        /// </summary>
        private void btnOscCueClick(object sender, RoutedEventArgs e)
        {
            if (sender is not Button btn) return;
            foreach (RALMEFEN.Tabs.OSCcollection.OSCcollectionDataObject objOSC in OSCcollection.Instance.OSCcollectionData)
            {
                if (objOSC.OSC.Equals(btn.Tag) && TabActiveControl.Equals("Tab1"))
                {
                    BlinkingAnm(elipseCUE, 300, 3);
                    if (objOSC.SelectedOption == 0)
                    {
                        if (bassEngine.CanPlay || bassEngine.IsPlaying)
                            bassEngine.AddPoint(objOSC.OSC, objOSC.Name, objOSC.Data1, objOSC.Data2, objOSC.TypeData, 0, objOSC.SelectedOption + 2, objOSC.NoteDescription);

                    }
                    else
                    {
                        if (bassEngine.CanPlay || bassEngine.IsPlaying)
                            bassEngine.AddPoint(objOSC.OSC, objOSC.Name, objOSC.Data1, objOSC.Data2, objOSC.TypeData, 0, objOSC.SelectedOption + 4, objOSC.NoteDescription);
                    }
                    AddToDt();
                    Filesystem.WriteDataGrid(PlayList.GetFileName(FilePath), BassEngine.Instance.pointDt);
                }
                else if (objOSC.OSC.Equals(btn.Tag) && TabActiveControl.Equals("Tab3"))
                    if (objOSC.SelectedOption == 0) LuaCreateStringVoid(objOSC.OSC, 2, Convert.ToInt32(objOSC.Data1), Convert.ToInt32(objOSC.Data2), objOSC.SelectedOption, Constants.GetOSCPORTbySELECTOPT(objOSC.SelectedOption + 2));
                    else LuaCreateStringVoid(objOSC.OSC, 2, Convert.ToInt32(objOSC.Data1), Convert.ToInt32(objOSC.Data2), objOSC.SelectedOption, Constants.GetOSCPORTbySELECTOPT(objOSC.SelectedOption + 4));
            }
        }
        #endregion

        #region OSC функции и свойства
        private void OscCueClearAllBtn(object sender, RoutedEventArgs e)
        {
            OSCcollection.Instance.OSCcollectionData.Clear();
            OSCcollection.Instance.SaveNotesCollection();
        }

        /// <summary>
        /// Shows the copy cursor only for drags that carry the "FileName" format. Errors while
        /// reading the formats are ignored.
        /// </summary>
        private void MainWindow1_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                string[] formats = e.Data.GetFormats();
                Console.WriteLine(string.Join(", ", formats) ?? "");
                if (formats.Contains("FileName"))
                {
                    e.Effects = DragDropEffects.Copy;
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
            }
            catch (Exception ex) { }
        }
        #endregion

        #region OSC SENDER



        #endregion

        private void waveformTimeline_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {

        }
        //------------------------------------Scroll waveform---------------
        private void OnScrollViewerPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Ctrl+wheel scales the content horizontally, multiplying the current scale by 1.1 per
            // step in or 0.9 out, so 1.0 becomes 1.1 and then 1.21. Without Ctrl the wheel scrolls
            // 20 pixels per event, with downward turns moving right, clamped between 0 and
            // ScrollableWidth.
            if (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control)
            {
                // Увеличение масштаба
                var scrollViewer = sender as ScrollViewer;
                var zoomFactor = e.Delta > 0 ? 1.1 : 0.9;
                var scale = scrollViewer.LayoutTransform.Value.M11 * zoomFactor;

                var mousePosition = e.GetPosition(scrollViewer);
                var relativeMousePosition = scrollViewer.TranslatePoint(mousePosition, scrollViewer.Content as UIElement);

                scrollViewer.LayoutTransform = new ScaleTransform(scale, 1, relativeMousePosition.X, relativeMousePosition.Y);
                e.Handled = true;
            }
            else
            {
                var scrollViewer = sender as ScrollViewer;
                int delta = e.Delta;
                double offset = scrollViewer.HorizontalOffset;
                double viewportWidth = scrollViewer.ViewportWidth;
                double scrollableWidth = scrollViewer.ScrollableWidth;

                if (delta < 0)
                {
                    offset = Math.Min(offset + 20, scrollableWidth);
                }
                else
                {
                    offset = Math.Max(offset - 20, 0);
                }

                scrollViewer.ScrollToHorizontalOffset(offset);
                e.Handled = true;
            }
        }
        //-------------------Playlist due-------------------------------
        private void pl_delPlaylist(System.Object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void pl_renamePlaylist(System.Object sender, System.Windows.RoutedEventArgs e)
        {
        }


        private void pl_clearPlaylist(System.Object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void PlaylistRename(object sender, RoutedEventArgs e)
        {

        }


        private void PlaylistDelete(object sender, RoutedEventArgs e)
        {
        }

        private void PlayFilesListview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }




        public void SetSlider(UIElement parentElement, Slider value)
        {
            parentElement.SetValue(SliderProperty, value);
        }

        /// <summary>
        /// When the slider loads, it is stored on its window through SliderProperty and the
        /// window's wheel drives it; on unload both are undone. Removing with a new delegate works
        /// because delegates for the same method and target compare equal.
        /// </summary>
        private void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var prop = d as Slider;
            prop.Loaded += (ss, ee) =>
            {
                var window = Window.GetWindow(prop);

                if (window != null)
                {
                    SetSlider(window, prop);
                    window.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.xscroll_PreviewMouseWheel);
                }
            };

            prop.Unloaded += (ss, ee) =>
            {
                var window = Window.GetWindow(prop);

                if (window != null)
                {
                    SetSlider(window, null);
                    window.PreviewMouseWheel -= new System.Windows.Input.MouseWheelEventHandler(this.xscroll_PreviewMouseWheel);
                }
            };
        }

        /// <summary>
        /// Seek mode: each wheel event moves the playhead by 0.01 s, backward on downward turns.
        /// </summary>
        private void waveformTimeline_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (e.Delta < 0)
                BassEngine.Instance.ChannelPosition -= 0.01;
            else if (e.Delta > 0)
                BassEngine.Instance.ChannelPosition += 0.01;
        }

        #region Функции управления окнами
        /// <summary>
        /// Moves xscroll by SmallChange scaled by the wheel delta. A standard notch of 120 with
        /// SmallChange 1 adds 1.2, and -120 subtracts it.
        /// </summary>
        private void xscroll_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var num = e.Delta;
            if (num == 0)
            {
                return;
            }
            xscroll.Value += xscroll.SmallChange * e.Delta / 100;
        }



        /// <summary>
        /// Middle-click toggles seek mode. The first press hides the horizontal scrollbar and makes
        /// the wheel over the waveform seek; any press while the mode is on turns it off again.
        /// </summary>
        private void waveScroll_MouseDown(object sender, MouseButtonEventArgs e)
        {

            if (e.MiddleButton == MouseButtonState.Pressed && !wavescrollpress)
            {
                waveScroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                waveformTimeline.MouseWheel += waveformTimeline_MouseWheel;
                wavescrollpress = true;
            }
            else
            if (wavescrollpress)
            {
                waveScroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                waveformTimeline.MouseWheel -= waveformTimeline_MouseWheel;
                wavescrollpress = false;
            }
        }



        /// <summary>
        /// Muting keeps the current engine volume in _volume when it is not 0, then sets the stream
        /// and the slider to 0 and saves 0. A volume of 70 therefore comes back as 70 on unmute.
        /// </summary>
        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            if (BassLike.volume != 0) _volume = BassLike.volume;
            BassLike.SetVolume(BassEngine.Instance.ActiveStreamHandle, 0);
            volumeLbl.Content = "MUTE";
            sliderVolume.Value = 0;
            RALMEFEN.Properties.Settings.Default.Volume = 0;
            RALMEFEN.Properties.Settings.Default.Save();
            sliderVolume.IsEnabled = false;
            _volumemute = false;
        }



        /// <summary>
        /// Restores the remembered volume to the stream, the label, the slider and the saved
        /// setting.
        /// </summary>
        private void ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            BassLike.SetVolume(BassEngine.Instance.ActiveStreamHandle, _volume);
            volumeLbl.Content = _volume.ToString() + "%";
            RALMEFEN.Properties.Settings.Default.Volume = _volume;
            RALMEFEN.Properties.Settings.Default.Save();
            sliderVolume.Value = _volume;
            sliderVolume.IsEnabled = true;
            _volumemute = true;
        }
        /// <summary>
        /// Truncates the slider value, so 42.7 is shown and saved as 42%. Every change is saved to
        /// settings immediately.
        /// </summary>
        private void sliderVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double newValue = e.NewValue;
            BassLike.SetVolume(BassEngine.Instance.ActiveStreamHandle, (int)newValue);
            volumeLbl.Content = ((int)newValue).ToString() + "%";
            RALMEFEN.Properties.Settings.Default.Volume = (int)newValue;
            RALMEFEN.Properties.Settings.Default.Save();
        }
        private void MainWindow1_Loaded(object sender, RoutedEventArgs e)
        {

        }



        private void Button_Toggle_Click(object sender, RoutedEventArgs e)
        {

        }

        #endregion

        #region Methods

        /// <summary>
        /// Opens a dictionary window for each history entry whose name equals the menu item's Tag;
        /// SLD keeps the last one opened.
        /// </summary>
        private void add_to_dictClick(object sender, RoutedEventArgs e)
        {
            if (sender is not MenuItem btn) return;
            foreach (RALMEFEN.Tabs.History.HistoryObject objHistory in History.Instance.HistoryData)
            {
                if (btn.Tag.Equals(objHistory.Name))
                {
                    SLD = new RALMEFEN.View.SelectCueDictionary(objHistory.Name);
                    SLD.Show();
                }
            }
        }
        private void OnyFavor_del(object sender, RoutedEventArgs e)
        {
            OnyxCollection.Instance.OnyxFavorCollectionData.Remove((RALMEFEN.Tabs.OnyxCollection.OnyxCUECollectionObject)dtOnyFav.SelectedItem);
            OnyxCollection.Instance.SaveOnyFavorCollection();
        }
        private void OnyFavor_ClearAllBtn(object sender, RoutedEventArgs e)
        {
            OnyxCollection.Instance.OnyxFavorCollectionData.Clear();
            OnyxCollection.Instance.SaveOnyFavorCollection();
        }
        /// <summary>
        /// Creates an OnyxClass from the connector fields and runs InitOnyx.
        /// </summary>
        private void ONyCueClearAllBtn(object sender, RoutedEventArgs e)
        {
            OnyxClass onyx = new OnyxClass(_mpcconnector, _onyconnector, _showplayersettings);
            onyx.InitOnyx();
        }
        /// <summary>
        /// Called through NoteSelectUpdate. Every row whose point has exactly this start and end
        /// turns light green, and a DispatcherTimer with Interval end minus start paints it dark
        /// slate grey again, so 00:00:10 to 00:00:12 stays green for 2 s. Rows with no generated
        /// container, such as virtualised rows out of view, are skipped. A negative span makes the
        /// Interval setter throw.
        /// </summary>
        public void HighlightRow(TimeSpan point, TimeSpan endPoint)
        {
            foreach (var dataPoint in BassEngine.pointData)
            {
                if (dataPoint.Point == point && dataPoint.EndPoint == endPoint)
                {
                    DataGridRow row = dt.ItemContainerGenerator.ContainerFromItem(dataPoint) as DataGridRow;
                    if (row != null)
                    {
                        row.Background = new SolidColorBrush(Colors.LightGreen);
                        TimeSpan chn = TimeSpan.FromSeconds((double)bassEngine.ChannelPosition);
                        DispatcherTimer timer = new DispatcherTimer();
                        timer.Interval = (endPoint - point);
                        timer.Tick += (s, e) =>
                        {
                            row.Background = new SolidColorBrush(Colors.DarkSlateGray);
                            timer.Stop();
                            _timers.Remove(dataPoint);
                        };
                        timer.Start();
                        _timers[dataPoint] = timer;
                    }
                }
            }
        }

        /// <summary>
        /// Stops the Art-Net thread and the MIDI device, then ends the process.
        /// </summary>
        private void MainWindow1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (senderThread != null) senderThread.Abort();
            BassMidiPlayer.StopDevice(BassMidiPlayer._outDevice);
            Environment.Exit(0);
        }

        /// <summary>
        /// Adds the executor whose No equals the Tag as option 5 while GMA2Tab is the active plugin
        /// tab. The comment joins name, sequence and the chosen option's label. This handler makes
        /// no CanPlay or IsPlaying check.
        /// </summary>
        private void btnGMA2AddClick(object sender, RoutedEventArgs e)
        {
            if (sender is not Button btn) return;
            foreach (ExecutorInfo objExe in GrandMA2.client.Executors)
            {
                if (objExe.No.Equals(btn.Tag) && TabPluginsActiveControl.Equals("GMA2Tab"))
                {
                    bassEngine.AddPoint(objExe.No, objExe.Name, 0d, 0d, "5", objExe.SelectedOption, 5, objExe.Name +" "+ objExe.Sequence+ " COMMAND:" + objExe.Options[objExe.SelectedOption].TeamName);
                }

            }
        }

        private string TabActiveControl { get; set; }
        private string TabPluginsActiveControl { get; set; }

        /// <summary>
        /// Keeps the active tab's Tag, such as "Tab1" or "Tab3", which the add buttons test, and
        /// reports it to a new LUAEngine. Tabs without a tag leave the previous value in place.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (products.SelectedItem is TabItem selectedTab)
            {
                string tag = selectedTab.Tag?.ToString();
                if (!string.IsNullOrEmpty(tag))
                {
                    LUAEngine lua = new LUAEngine();
                    lua.NotifyActiveTab(tag);
                    TabActiveControl = tag;
                }
            }
        }

        /// <summary>
        /// Plugin tabs are tracked by control Name instead of Tag, for example "GMA2Tab".
        /// </summary>
        private void PLUGINSTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (PLUGINSTab.SelectedItem is TabItem selectedTab)
            {
                string tag = selectedTab.Name?.ToString();
                if (!string.IsNullOrEmpty(tag))
                {
                    TabPluginsActiveControl = tag;
                }
            }
        }
        #endregion

        #region CLASS

        /// <summary>
        /// Option entry for the type combo boxes: id 1 is MIDI, 2 OSC and 3 LUA, as used throughout
        /// this file.
        /// </summary>
        public class select
        {
            public int selectId { get; set; }
            public string TeamName { get; set; }
        }

        /// <summary>
        /// Row of the BPM grid; Delay is in milliseconds and becomes the span end in
        /// AddToDt(BPMSelection).
        /// </summary>
        public class BPMSelection
        {
            private int _selectedOption;

            public System.TimeSpan Point { get; set; }
            public string Note { get; set; }
            public string Channel { get; set; }
            public string Comment { get; set; }
            public int Delay { get; set; }
            public int SelectedOption
            {
                get { return _selectedOption; }
                set
                {
                    if (_selectedOption != value)
                    {
                        _selectedOption = value;
                    }
                }
            }
            public List<select> Options { get; set; }
        }

        /// <summary>
        /// Row type for Sports, filled by AddToDt(string, ...).
        /// </summary>
        public class PointObject
        {

            public string _SportName;

            private int _selectedOption;


            public string SportName
            {
                get { return _SportName; }
                set
                {
                    _SportName = value;
                }
            }
            public TimeSpan PointStart { get; set; }
            public TimeSpan PointEnd { get; set; }
            public bool SendMSG { get; set; }
            public string Note { get; set; }
            public int Channel { get; set; }
            public int Fade { get; set; }
            public string Comments { get; set; }

            public int SelectedOption
            {
                get { return _selectedOption; }
                set
                {
                    if (_selectedOption != value)
                    {
                        _selectedOption = value;
                    }
                }
            }
            public List<select> Options { get; set; }
        }

        /// <summary>
        /// Row type for the commands grid, also used as the drag payload.
        /// </summary>
        public class CommandsObj
        {
            public string _ComName;
            private int _selectedOption;

            public string ComName
            {
                get { return _ComName; }
                set
                {
                    _ComName = value;
                }
            }

            public string Note { get; set; }

            public string CommandsNAME { get; set; }

            public int SelectedOption
            {
                get { return _selectedOption; }
                set
                {
                    if (_selectedOption != value)
                    {
                        _selectedOption = value;
                    }
                }
            }
            public List<select> Options { get; set; }

        }
        public class MyItem
        {
            public List<String> AString { get; set; }
            public TimeSpan PointStart { get; set; }
            public TimeSpan PointEnd { get; set; }
            public String Note { get; set; }
            public String Comments { get; set; }
        }
        #endregion

        #region SYSTEM

        #endregion
        #region mainwindow elements Resolume init
        /// <summary>
        /// Art-Net timecode thread; it stays null unless enabled in settings.
        /// </summary>
        public Thread senderThread;
        private static System.Timers.Timer timerEnd;
        #endregion
        #region START PROCESS
        /// <summary>
        /// Fills the editor lists with octaves 0 to 31, channels 0 to 15 and the twelve note names
        /// from C to B. C, octave 0 and channel 0 are preselected, so the note text starts as "C
        /// 0".
        /// </summary>
        private void StartProc()
        {
            for (int j = 0; j < 32; j++)
            {
                notePad_octave.Items.Add(j);
            }
            for (int j = 0; j < 16; j++)
            {
                Chann.Items.Add(j);
            }
            Chann.SelectedIndex = 0;
            notePad.Items.Add("C");
            notePad.Items.Add("C#");
            notePad.Items.Add("D");
            notePad.Items.Add("D#");
            notePad.Items.Add("E");
            notePad.Items.Add("F");
            notePad.Items.Add("F#");
            notePad.Items.Add("G");
            notePad.Items.Add("G#");
            notePad.Items.Add("A");
            notePad.Items.Add("A#");
            notePad.Items.Add("B");
            notePad.SelectedIndex = 0;
            notePad_octave.SelectedIndex = 0;
        }
        #endregion

        #region Message Controller
        bool devinfo = false;
        #endregion

        /// <summary>
        /// Guards the one-time loading block in the constructor.
        /// </summary>
        bool started = true;
        string TabPlaylistInfo ="";
        /// <summary>
        /// Manages the playlists persisted to Constants.PlayListFile.
        /// </summary>
        public PlaylistManager PlaylistManager = new PlaylistManager();

        #region Functionals

        internal static void InitFunctionals()
        {

        }
        #endregion
    }
}
