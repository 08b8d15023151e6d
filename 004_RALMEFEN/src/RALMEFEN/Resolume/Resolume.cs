using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WPFSoundVisualizationLib;

namespace RALMEFEN.Resolume
{
    /// <summary>
    /// Resolume clips and commands (OSC addresses) of the Resolume tab; each goes to the OSC target
    /// picked in its Port column.
    /// </summary>
    public static class Resolume
    {
        public static ObservableCollection<ResolumeObject> ResolumeData { get; } = new ObservableCollection<ResolumeObject>();
        public static ObservableCollection<ResolumeComObject> ResolumeComData { get; } = new ObservableCollection<ResolumeComObject>();

        public class ResolumeObject
        {
            public string Command { get; set; }
            public int Layer { get; set; }
            public int Clip { get; set; }
            /// <summary>Point type of the target: 2 OSC, 5.. named OSC ports.</summary>
            public int SelectedOption { get; set; }
            public List<select> Options { get; set; }
        }

        public class ResolumeComObject
        {
            public string Command { get; set; }
            public string Tab { get; set; }
            public string NameComm { get; set; }
            public int SelectedOption { get; set; }
            public List<select> Options { get; set; }
        }

        private const int Layers = 3;
        private const int Clips = 8;

        public static void ResolumeClipAdd()
        {
            ResolumeData.Clear();
            ResolumeComData.Clear();
            for (int layer = 1; layer <= Layers; layer++)
                for (int clip = 1; clip <= Clips; clip++)
                    ResolumeData.Add(new ResolumeObject { Command = $"/composition/layers/{layer}/clips/{clip}/connect", Layer = layer, Clip = clip, SelectedOption = 2, Options = GetOptions() });
            AddCom("Composition", "Disconnect all", "/composition/disconnectall");
            AddCom("Composition", "Tempo tap", "/composition/tempocontroller/tempotap");
            AddCom("Composition", "Resync", "/composition/tempocontroller/resync");
            for (int layer = 1; layer <= Layers; layer++)
            {
                AddCom("Layer " + layer, "Clear", $"/composition/layers/{layer}/clear");
                AddCom("Layer " + layer, "Bypass", $"/composition/layers/{layer}/bypassed");
            }
            for (int column = 1; column <= Clips; column++)
                AddCom("Columns", "Column " + column, $"/composition/columns/{column}/connect");
        }

        private static void AddCom(string tab, string name, string command)
        {
            ResolumeComData.Add(new ResolumeComObject { Tab = tab, NameComm = name, Command = command, SelectedOption = 2, Options = GetOptions() });
        }

        /// <summary>
        /// The OSC targets among the point types.
        /// </summary>
        private static List<select> GetOptions()
        {
            return Constants.GetSelect().Where(s => s.selectId == 2 || s.selectId >= 5).ToList();
        }
    }
}
