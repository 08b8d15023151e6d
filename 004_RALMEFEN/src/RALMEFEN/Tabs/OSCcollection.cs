using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sample_BASS;
using WPFSoundVisualizationLib;

namespace RALMEFEN.Tabs
{
    /// <summary>
    /// The named OSC targets (Settings › OSC) and the OSC command library of the Notes window and
    /// the main window's OSC tab.
    /// </summary>
    public class OSCcollection
    {
        private static OSCcollection instance;
        public static OSCcollection Instance
        {
            get { if (instance == null) instance = new OSCcollection(); return instance; }
        }

        public ObservableCollection<OscPort> PortsOSC { get; } = new ObservableCollection<OscPort>();

        public ObservableCollection<OSCcollectionDataObject> OSCcollectionData { get; } = new ObservableCollection<OSCcollectionDataObject>();

        [Serializable]
        public class OscPort
        {
            public string PortName { get; set; }
            public string address { get; set; }
            public int Port { get; set; }
        }

        [Serializable]
        public class OSCcollectionDataObject
        {
            public string Name { get; set; }
            /// <summary>OSC address.</summary>
            public string OSC { get; set; }
            /// <summary>Value sent on.</summary>
            public double Data1 { get; set; }
            /// <summary>Value sent off.</summary>
            public double Data2 { get; set; }
            /// <summary>"int", "float" or "string".</summary>
            public string TypeData { get; set; }
            /// <summary>Target: 0 the broadcast "OSC", n the port PortsOSC[n - 1]; also the index into Options.</summary>
            public int SelectedOption { get; set; }
            public List<select> Options { get; set; }
            public string NoteDescription { get; set; }
        }

        public OSCcollection()
        {
            // The main window builds its lists before it loads the ports itself.
            LoadOSCPorts();
        }

        public void initPort()
        {
            PortsOSC.Clear();
        }

        /// <summary>
        /// Reads the ports that MIDISettings saves to Constants.oscports.
        /// </summary>
        public void LoadOSCPorts()
        {
            if (Filesystem.Length(Constants.oscports) == 0) return;
            ObservableCollection<OscPort> ports = Serializator.Deserialize<ObservableCollection<OscPort>>(Constants.oscports);
            PortsOSC.Clear();
            foreach (OscPort p in ports)
                PortsOSC.Add(p);
        }

        public void AddPort(string name, string address, int port)
        {
            PortsOSC.Add(new OscPort { PortName = name, address = address, Port = port });
        }

        /// <summary>
        /// Option n of an OSC command: 0 "OSC" (broadcast), n the n-th named port.
        /// </summary>
        private List<select> GetPortOptions()
        {
            List<select> options = new List<select> { new select { selectId = 0, TeamName = "OSC", Port = Properties.Settings.Default.OSCPorts } };
            for (int i = 0; i < PortsOSC.Count; i++)
                options.Add(new select { selectId = i + 1, TeamName = PortsOSC[i].PortName, Port = PortsOSC[i].Port });
            return options;
        }

        public void AddToOSCToCollection(string name, System.Drawing.Color color, int data1, int data2, double data1d, double data2d, string oscAddress, string description, string kind, string typeData, int portOption)
        {
            OSCcollectionData.Add(new OSCcollectionDataObject
            {
                Name = name,
                OSC = oscAddress,
                Data1 = data1d,
                Data2 = data2d,
                TypeData = typeData,
                SelectedOption = portOption,
                Options = GetPortOptions(),
                NoteDescription = description
            });
            SaveNotesCollection();
        }

        /// <summary>
        /// A cue added in the main window: sends 1 on and 0 off as int.
        /// </summary>
        public void AddToOSCToCollection(string name, System.Drawing.Color color, string oscAddress, string description, string kind, int portOption)
        {
            AddToOSCToCollection(name, color, 1, 0, 1, 0, oscAddress, description, kind, "int", portOption);
        }

        /// <summary>
        /// Saves the OSC command library (the name is the one the callers use).
        /// </summary>
        public void SaveNotesCollection()
        {
            Serializator.Serialize(Constants.OSCLibraryFile, OSCcollectionData);
        }

        public void OSCCollectionLoad()
        {
            if (Filesystem.Length(Constants.OSCLibraryFile) == 0) return;
            ObservableCollection<OSCcollectionDataObject> data = Serializator.Deserialize<ObservableCollection<OSCcollectionDataObject>>(Constants.OSCLibraryFile);
            OSCcollectionData.Clear();
            foreach (OSCcollectionDataObject o in data)
                OSCcollectionData.Add(o);
        }
    }
}
