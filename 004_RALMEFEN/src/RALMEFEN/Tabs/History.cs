using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Sample_BASS;
using WPFSoundVisualizationLib;

namespace RALMEFEN.Tabs
{
    /// <summary>
    /// Cues added so far (the History tab) and the Lua script files of the Lua tab.
    /// </summary>
    public class History
    {
        private static History instance;
        public static History Instance
        {
            get { if (instance == null) instance = new History(); return instance; }
        }

        /// <summary>
        /// Name handed to the NoteHistoryRename dialog.
        /// </summary>
        public static string HistoryTempNameReturn { get; set; }

        public ObservableCollection<HistoryObject> HistoryData { get; set; } = new ObservableCollection<HistoryObject>();

        public static ObservableCollection<LuaFileObject> LuaFileData { get; set; } = new ObservableCollection<LuaFileObject>();

        [Serializable]
        public class HistoryObject
        {
            public string Name { get; set; }
            /// <summary>Note and octave, "C# 4".</summary>
            public string Note { get; set; }
            public string Channel { get; set; }
            /// <summary>Point type: 1 MIDI, 2 OSC, 3 LUA, 4 ONYX, 5.. named OSC ports.</summary>
            public int SelectedOption { get; set; }
            public DateTime DT { get; set; }
            public List<select> Options { get; set; }
        }

        public class LuaFileObject
        {
            public string Name { get; set; }
            public string Path { get; set; }
        }

        public void AddToHistory(int selectedOption, string name, string note, string channel, DateTime date)
        {
            HistoryData.Add(new HistoryObject
            {
                Name = name,
                Note = note,
                Channel = channel,
                SelectedOption = selectedOption,
                DT = date,
                Options = Constants.GetSelect()
            });
        }

        /// <summary>
        /// Reads back what MainWindow.SaveHistory wrote to Constants.HistoryFile.
        /// </summary>
        public void LoadHistory()
        {
            if (Filesystem.Length(Constants.HistoryFile) == 0) return;
            HistoryData.Clear();
            foreach (HistoryObject h in Serializator.Deserialize<ObservableCollection<HistoryObject>>(Constants.HistoryFile))
                HistoryData.Add(h);
        }

        /// <summary>
        /// After the OSC ports change, as ShowFilesystem.UpdateShowOptions does for the show's cues.
        /// </summary>
        public static void UpdateHistoryOptions()
        {
            foreach (HistoryObject h in Instance.HistoryData)
                h.Options = Constants.GetSelect();
        }

        /// <summary>
        /// Lists the .lua files of Documents\ShowTimePlayer\Lua\Scripts, where LUAEngine runs them from.
        /// </summary>
        public static void LoadLuaFile()
        {
            LuaFileData.Clear();
            string dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ShowTimePlayer", "Lua", "Scripts");
            if (!Directory.Exists(dir)) return;
            foreach (string file in Directory.GetFiles(dir, "*.lua"))
                LuaFileData.Add(new LuaFileObject { Name = System.IO.Path.GetFileName(file), Path = file });
        }
    }
}
