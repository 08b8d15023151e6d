/*
 * A settings window for MIDI, OSC, ArtNet and MIDI timecode, sound output, GrandMA2 and plugin
 * toggles, backed by RALMEFEN.Properties.Settings.Default. The constructor fills the controls from
 * those settings and from the devices reported by BassMidiPlayer and Bass. It also loads the OSC
 * port list from Constants.oscports into OSCcollection.Instance, which the grid shows directly.
 * Each save button checks its own inputs, writes and saves its group of settings, applies them to
 * the running engine or client, and closes the window. The plugin toggles save on every change and
 * add or remove the matching tabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using RALMEFEN.Core;
using RALMEFEN.Tabs;
using RALMEFEN;
using radio42.Multimedia.Midi;
using WindowsFormsApplication1.cs;
using Un4seen.Bass;
using ArtNetTimecode;
using System.Windows.Threading;


namespace Sample_BASS
{
    /// <summary>
    /// Interaction logic for MIDISettings.xaml
    /// </summary>
    public partial class MIDISettings : Window
    {

        /// <summary>
        /// Raised with false after any plugin toggle changes, whichever plugin it was.
        /// </summary>
        public event EventHandler<bool> ResolumePluginToggled;
       
        /// <summary>
        /// The MIDI output index selected when the window opened; SaveMidiSet_click compares the
        /// new choice against it to decide whether the open device must be closed first.
        /// </summary>
        int lastmidiout;
        int lastmiditimecodeout;
        /// <summary>
        /// The ArtNet timecode sender thread, which stays null until SaveTimecode_btn_Click starts
        /// it; it is held only by this window instance.
        /// </summary>
        Thread senderThread;

        public MIDISettings()
        {        
            InitializeComponent();

            PluginsLoadCheckConfig();
            // initPort runs first, and a missing ports file is created empty so that LoadOSCPorts
            // has a file to read.
            OSCcollection.Instance.initPort();
            if (!Filesystem.FileExist(RALMEFEN.Constants.oscports)) Filesystem.CreateFile(RALMEFEN.Constants.oscports);
            OSCcollection.Instance.LoadOSCPorts();
            portView.ItemsSource = OSCcollection.Instance.PortsOSC;
            // Clearing first leaves ExpressionDark.xaml as the only merged dictionary of this
            // window.
            this.Resources.MergedDictionaries.Clear();
           ResourceDictionary dict = Application.LoadComponent(new Uri(@"ExpressionDark.xaml", UriKind.Relative)) as ResourceDictionary;
            this.Resources.MergedDictionaries.Add(dict);
           

            foreach (var device in BassMidiPlayer.GetMidiDevice())
            {
                var name = MidiOutputDevice.GetDeviceDescription(device);
                ListMidiOut.Items.Add(name);
            }

            txtOscinputPort.Text = RALMEFEN.Properties.Settings.Default.OscInputPort.ToString(); 
           
            // The four MIDI timecode rates. The chosen index is stored in MIDII_FPS and passed to
            // SetFPS, so this order gives each index its meaning.
            string[] artnetfps = { "FPS 24", "FPS 25", "FPS 29.97", "FPS 30" };

            _gma2Login.Text = RALMEFEN.Properties.Settings.Default.GMA2Login.ToString();
            _gma2Password.Text = RALMEFEN.Properties.Settings.Default.GMA2Password.ToString();
            _gma2Port.Text = RALMEFEN.Properties.Settings.Default.GMA2Port.ToString();
            _gma2IP.Text = RALMEFEN.Properties.Settings.Default.GMA2IP.ToString();

       
            _ArtnetFPS_cmb.ItemsSource = Enum.GetValues(typeof(ArtNetTimecode.Types));

            // Tabs for plugins that are turned off are taken out of products, and the toggle
            // handlers put them back.
            if (RALMEFEN.Properties.Settings.Default.Plugin_GMA2 == false)       products.Items.Remove(gma);
            if (RALMEFEN.Properties.Settings.Default.Plugin_OSC == false) products.Items.Remove(OSC_tab);


            _ArtnetFPS_cmb.SelectedIndex = RALMEFEN.Properties.Settings.Default.ArtNet_FPS;
            _ArtNet_Checkbox.IsChecked = RALMEFEN.Properties.Settings.Default.ArtNet_Enable;
            _MidiTimecode_Chk.IsChecked = RALMEFEN.Properties.Settings.Default.MidiTimeCode_Enable;
            _MidiFPS_Cmb.ItemsSource = artnetfps;
            _MidiFPS_Cmb.SelectedIndex = RALMEFEN.Properties.Settings.Default.MIDII_FPS;

            var info = new BASS_DEVICEINFO();
            lstsoundoutput.Items.Add("Default sound output");
            // BASS_GetDeviceInfo returns false past the last device, which ends the loop; the same
            // info object is filled again on each pass.
            for (int i = 0; Bass.BASS_GetDeviceInfo(i, info); i++)
            {
                lstsoundoutput.Items.Add(info.ToString());
                Console.WriteLine(info.ToString());
            }

            // The list has an extra first entry, so it runs one ahead of the BASS device number: a
            // setting of -1 selects entry 0, and device 2 selects entry 3.
            if (RALMEFEN.Properties.Settings.Default.SoundPortOut == -1)
                lstsoundoutput.SelectedIndex = 0;
            else
                lstsoundoutput.SelectedIndex = RALMEFEN.Properties.Settings.Default.SoundPortOut + 1;
            var tcin = RALMEFEN.Properties.Settings.Default.MidiPortIN;
            txtOscPortBroadcast.Text = RALMEFEN.Properties.Settings.Default.OSCPorts.ToString();


            // MidiPortIN is the device id, which is its index in ListMidiOut; MidiPortOUT holds the
            // same port, so the assignments below agree.
            ListMidiOut.SelectedIndex = RALMEFEN.Properties.Settings.Default.MidiPortIN;

            lastmiditimecodeout = tcin;
            // When MidiPortOUT is -1 the guarded assignment is skipped, but the assignment after
            // it still sets SelectedIndex to -1, which leaves nothing selected.
            var h = RALMEFEN.Properties.Settings.Default.MidiPortOUT;
            if (h >= 0)
                ListMidiOut.SelectedIndex = h;

            ListMidiOut.SelectedIndex = RALMEFEN.Properties.Settings.Default.MidiPortOUT;


            lastmidiout = h;
            CheckboxStartUp.IsChecked = RALMEFEN.Properties.Settings.Default.MidiAutoConnect;
        }

        void PluginsLoadCheckConfig()
        {
            _tglLUA.IsChecked = RALMEFEN.Properties.Settings.Default.Plugin_LUA;
            _tglOnyx.IsChecked = RALMEFEN.Properties.Settings.Default.Plugin_ONYX;
            _tglOSC.IsChecked = RALMEFEN.Properties.Settings.Default.Plugin_OSC;
            _tglResolume.IsChecked = RALMEFEN.Properties.Settings.Default.Plugin_RESOLUME;
            _tglGMA2.IsChecked = RALMEFEN.Properties.Settings.Default.Plugin_GMA2;
            _tglGMA3.IsChecked = RALMEFEN.Properties.Settings.Default.Plugin_GMA3;
        }

        void StopAndCloseDevice()
        {
            if (BassMidiPlayer._outDevice != null && BassMidiPlayer._outDevice.IsOpened)
            {
                BassMidiPlayer._outDevice.Close();
            }
        }

        /// <summary>
        /// Writes the OSC port file if it exists and refreshes the show and history option lists.
        /// It then stores the MIDI, OSC and sound settings and saves them. Last, it starts the
        /// selected MIDI device and publishes the broadcast port through MainWindow.OSCport before
        /// closing.
        /// </summary>
        private void SaveMidiSet_click(object sender, RoutedEventArgs e)
        {     
            // Ports that are empty or not numbers are refused before anything is changed.
            if (!int.TryParse(txtOscinputPort.Text, out int inputPort) || !int.TryParse(txtOscPortBroadcast.Text, out int broadcastPort))
            {
                MessageBox.Show("Port not valid!");
                return;
            }
            if (Filesystem.FileExist(RALMEFEN.Constants.oscports)) Serializator.Serialize(RALMEFEN.Constants.oscports, OSCcollection.Instance.PortsOSC);
            ShowFilesystem.UpdateShowOptions();
            History.UpdateHistoryOptions();
            RALMEFEN.Properties.Settings.Default.OscInputPort = inputPort;
            RALMEFEN.Properties.Settings.Default.MidiAutoConnect = (bool)CheckboxStartUp.IsChecked;
            // Stored as the device id passed to StartDevice below: ListMidiOut lists the devices in
            // GetMidiDevice order.
            RALMEFEN.Properties.Settings.Default.MidiPortIN = ListMidiOut.SelectedIndex;
            RALMEFEN.Properties.Settings.Default.MidiPortOUT = ListMidiOut.SelectedIndex;
            RALMEFEN.Properties.Settings.Default.OSCPorts = broadcastPort;

            // The open device is closed only when the selection differs from the one the window
            // opened with; StartDevice is called in either case.
            if (lastmidiout != ListMidiOut.SelectedIndex && BassMidiPlayer._outDevice != null)
                StopAndCloseDevice();
            // Undoes the one-entry shift made in the constructor: entry 0 is stored as -1, and
            // entry 3 as device 2.
            if (lstsoundoutput.SelectedIndex == 0)
                RALMEFEN.Properties.Settings.Default.SoundPortOut = -1;
            else
                RALMEFEN.Properties.Settings.Default.SoundPortOut = lstsoundoutput.SelectedIndex - 1;
            RALMEFEN.Properties.Settings.Default.Save();
            
          
           BassMidiPlayer.StartDevice(ListMidiOut.SelectedIndex);
            MainWindow.OSCport = broadcastPort;
         
                Close();

        }

        /// <summary>
        /// Adds one OSC target from the name, address and port boxes. The port must parse as an
        /// int, and the name and address are passed as typed.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (!int.TryParse(txtOscPort.Text, out int port))
            {
                MessageBox.Show("Port not valid!");
                return;
            }
            OSCcollection.Instance.AddPort(txtOscName.Text, txtOscAdress.Text, port);


        }

        private void lstsoundoutput_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        /// <summary>
        /// Removes one entry per selected row, each at the grid's SelectedIndex at that moment, and
        /// then calls History.UpdateHistoryOptions.
        /// </summary>
        private void dg_DeleteClick(object sender, RoutedEventArgs e)
        {
            if (OSCcollection.Instance.PortsOSC.Count > 0)
            {
                var items = portView.SelectedItems.Count;
                for (int i = 0; i < items; i++)
                {
                    OSCcollection.Instance.PortsOSC.RemoveAt(this.portView.SelectedIndex);
                }

                History.UpdateHistoryOptions();
            }
        }

        /// <summary>
        /// Raised with the new MIDI timecode FPS index when the timecode settings are saved.
        /// </summary>
        public event Action<int> ValueChanged;

        private void SaveTimecode_btn_Click(object sender, RoutedEventArgs e)
        {



            if (senderThread != null)
                senderThread.Abort();
            RALMEFEN.Properties.Settings.Default.ArtNet_Enable = (bool)_ArtNet_Checkbox.IsChecked;
            RALMEFEN.Properties.Settings.Default.ArtNet_FPS = _ArtnetFPS_cmb.SelectedIndex;
            RALMEFEN.Properties.Settings.Default.MidiTimeCode_Enable = (bool)_MidiTimecode_Chk.IsChecked;
            RALMEFEN.Properties.Settings.Default.MIDII_FPS = _MidiFPS_Cmb.SelectedIndex;
            // The FPS index goes to the settings, to Constants.MIDIFPS, to ValueChanged listeners
            // and to MidiTimecodeOut.SetFPS, so all four use the same index into the rate list set
            // up in the constructor.
            Constants.MIDIFPS = _MidiFPS_Cmb.SelectedIndex;
            ValueChanged?.Invoke(_MidiFPS_Cmb.SelectedIndex);

            Constants.MTCEnable = (bool)_MidiTimecode_Chk.IsChecked;

            MTCTimecode.MidiTimecodeOut.SetFPS(_MidiFPS_Cmb.SelectedIndex);
            RALMEFEN.Properties.Settings.Default.Save();

            Console.WriteLine("ARTNET TIMECODE RESTART");
            if(senderThread == null)
            {
             // The sender sends only while the ArtNet_Enable setting is on.
             senderThread = new Thread(ArtNetTimecode.ArtNetTimecode.StartTimeCodeArtnet) { Name = "Aet-Net Sender" };
             senderThread.Start();
            }
            Close();
        }

        private void _ArtNet_Checkbox_Checked(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("Enable ARTNET TIMECODE RECIVER");
        }

        private void _ArtNet_Checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unticking ArtNet aborts the sender thread at once, without waiting for a save.
            if (senderThread != null)
                senderThread.Abort();
        }

        /// <summary>
        /// Shared by all six plugin toggles, with the button's Tag choosing which setting to
        /// update. An unknown or missing Tag changes no setting but still saves and raises
        /// ResolumePluginToggled.
        /// </summary>
        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            var item = sender as System.Windows.Controls.Primitives.ToggleButton;
            if (item != null)
            {
                switch (item.Tag?.ToString())
                {
                    case "RESOLUME":
                        RALMEFEN.Properties.Settings.Default.Plugin_RESOLUME = (bool)_tglResolume.IsChecked;
                        break;
                    case "GMA2":
                        RALMEFEN.Properties.Settings.Default.Plugin_GMA2 = (bool)_tglGMA2.IsChecked;
                        // Contains keeps the GMA2 tab from being added twice.
                        if (!products.Items.Contains(gma)) products.Items.Add(gma);
                        break;
                    case "GMA3":
                        RALMEFEN.Properties.Settings.Default.Plugin_GMA3 = (bool)_tglGMA3.IsChecked;
                        break;
                    case "ONYX":
                        RALMEFEN.Properties.Settings.Default.Plugin_ONYX = (bool)_tglOnyx.IsChecked;
                        break;
                    case "OSC":
                        RALMEFEN.Properties.Settings.Default.Plugin_OSC = (bool)_tglOSC.IsChecked;
                        if (!products.Items.Contains(OSC_tab)) products.Items.Add(OSC_tab);
                        break;
                    case "LUA":
                        RALMEFEN.Properties.Settings.Default.Plugin_LUA = (bool)_tglLUA.IsChecked;
                        break;
                }
                RALMEFEN.Properties.Settings.Default.Save();

                ResolumePluginToggled?.Invoke(this, false);
 
            }

        }

        /// <summary>
        /// Mirrors ToggleButton_Checked. Turning GMA2 off also removes its tab and disconnects
        /// GrandMA2.client, and turning OSC off removes the OSC tab. Here the event is raised
        /// before the settings are saved.
        /// </summary>
        private void ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            var item = sender as System.Windows.Controls.Primitives.ToggleButton;
            if (item != null)
            {
                switch (item.Tag?.ToString())
                {
                    case "RESOLUME":
                        RALMEFEN.Properties.Settings.Default.Plugin_RESOLUME = (bool)_tglResolume.IsChecked;
                        break;
                    case "GMA2":
                        products.Items.Remove(gma);
                        GrandMA2.client.Disconnect();
                        Console.WriteLine("GMA2 Plugin off");
                        RALMEFEN.Properties.Settings.Default.Plugin_GMA2 = (bool)_tglGMA2.IsChecked;
                        break;
                    case "GMA3":
                        RALMEFEN.Properties.Settings.Default.Plugin_GMA3 = (bool)_tglGMA3.IsChecked;
                        break;
                    case "ONYX":
                        RALMEFEN.Properties.Settings.Default.Plugin_ONYX = (bool)_tglOnyx.IsChecked;
                        break;
                    case "OSC":
                        products.Items.Remove(OSC_tab);
                        RALMEFEN.Properties.Settings.Default.Plugin_OSC = (bool)_tglOSC.IsChecked;
                        break;
                    case "LUA":
                        RALMEFEN.Properties.Settings.Default.Plugin_LUA = (bool)_tglLUA.IsChecked;
                        break;
                }
                ResolumePluginToggled?.Invoke(this, false);
                RALMEFEN.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Port must parse as an int; otherwise nothing is saved. The client is
        /// disconnected, then re-initialised with the new values.
        /// </summary>
        private void _gmaSaveBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!int.TryParse(_gma2Port.Text, out int port))
            {
                MessageBox.Show("Port not valid!");
                return;
            }
            // The address, login and password are stored exactly as typed.
            RALMEFEN.Properties.Settings.Default.GMA2IP = _gma2IP.Text;
            RALMEFEN.Properties.Settings.Default.GMA2Login = _gma2Login.Text;
            RALMEFEN.Properties.Settings.Default.GMA2Password = _gma2Password.Text;
            RALMEFEN.Properties.Settings.Default.GMA2Port = port;
            RALMEFEN.Properties.Settings.Default.Save();
            GrandMA2.client.Disconnect();
            GrandMA2.GrandMA2Init();
            Close();
        }
    }
}
