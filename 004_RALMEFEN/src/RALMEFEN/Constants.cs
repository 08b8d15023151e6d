using System;
using System.Collections.Generic;
using System.IO;
using RALMEFEN.Tabs;
using WPFSoundVisualizationLib;

namespace RALMEFEN
{
    /// <summary>
    /// Shared paths, flags and the cue target options (MIDI, OSC, LUA, ONYX and one per
    /// configured OSC port, ids from 5).
    /// </summary>
    public static class Constants
    {
        private static readonly string pathApp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ShowTimePlayer");
        public static readonly string pathShows = Path.Combine(pathApp, "SHOWS") + Path.DirectorySeparatorChar;
        public static readonly string oscports = Path.Combine(pathApp, "oscports.dat");
        public static readonly string PlayListFile = Path.Combine(pathApp, "playlists.dat");
        public static readonly string HistoryFile = Path.Combine(pathApp, "history.dat");
        public static readonly string NotesFile = Path.Combine(pathApp, "notes.dat");
        public static readonly string OSCLibraryFile = Path.Combine(pathApp, "osclibrary.dat");
        public static readonly string OnyxFavorFile = Path.Combine(pathApp, "onyxfavorites.dat");
        public static string LicenseServer = "https://license.example/RALMEFENPlayer/auth";
        public static bool licenseable { get; set; }
        public static bool showdeazmatch => !licenseable;
        public static string licstring = "Demo version: only one file can be added to the playlist.";
        public static int MIDIFPS { get; set; }
        public static bool EditPlay { get; private set; }

        /// <summary>
        /// The MTC check box state is kept in the MTCEnable setting.
        /// </summary>
        public static bool MTCEnable
        {
            get { return Properties.Settings.Default.MTCEnable; }
            set { Properties.Settings.Default.MTCEnable = value; }
        }

        public static void initApp()
        {
            Directory.CreateDirectory(pathShows);
            MIDIFPS = Properties.Settings.Default.MIDII_FPS;
        }

        public static void EditCheckBoxPlay(Sample_BASS.MainWindow mainWindow)
        {
            mainWindow.CheckEditPlayChanged += (isChecked) => EditPlay = isChecked;
        }

        public static List<select> GetSelect()
        {
            List<select> list = new List<select>();
            list.Add(new select { selectId = 1, TeamName = "MIDI", TypeId = 1 });
            list.Add(new select { selectId = 2, TeamName = "OSC", TypeId = 2, Port = Properties.Settings.Default.OSCPorts });
            list.Add(new select { selectId = 3, TeamName = "LUA", TypeId = 3 });
            list.Add(new select { selectId = 4, TeamName = "ONYX", TypeId = 4 });
            int id = 5;
            foreach (var port in OSCcollection.Instance.PortsOSC)
            {
                list.Add(new select { selectId = id, TeamName = port.PortName, TypeId = id, Port = port.Port });
                id++;
            }
            return list;
        }

        /// <summary>
        /// Option 5 and up is the configured OSC port at index option - 5; any other option is the
        /// broadcast port from the settings.
        /// </summary>
        public static int GetOSCPORTbySELECTOPT(int option)
        {
            int index = option - 5;
            if (index >= 0 && index < OSCcollection.Instance.PortsOSC.Count)
                return OSCcollection.Instance.PortsOSC[index].Port;
            return Properties.Settings.Default.OSCPorts;
        }

        /// <summary>
        /// The port name for SendMessage: "OSC" (the broadcast port) unless the option is a
        /// configured port.
        /// </summary>
        public static string GetOSCPORTNamebySELECTOPT(int option)
        {
            int index = option - 5;
            if (index >= 0 && index < OSCcollection.Instance.PortsOSC.Count)
                return OSCcollection.Instance.PortsOSC[index].PortName;
            return "OSC";
        }
    }
}
