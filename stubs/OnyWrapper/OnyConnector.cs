// Stand-in for the Onyx console connector: the cue-list table comes from OnyxCueLists.txt beside the program, and cue-list commands are written to Console.
using System;
using System.Data;
using System.IO;

namespace OnyWrapper
{
    public class OnyConnector
    {
        public const string CueListFile = "OnyxCueLists.txt";

        /// <summary>
        /// The console's cue lists. Without the file the table has its columns and no rows.
        /// </summary>
        public DataTable dataTable_0;

        /// <summary>
        /// File lines: CueListId;CueListName;VisCueListId;DisplayMode;PriorityLevel;Tracking;OverRideCueList
        /// (DisplayMode 1 cue, 2 chase, 4 timecode). Empty lines and lines starting with # are skipped.
        /// </summary>
        public OnyConnector()
        {
            dataTable_0 = new DataTable("CueLists");
            dataTable_0.Columns.Add("CueListId", typeof(int));
            dataTable_0.Columns.Add("CueListName", typeof(string));
            dataTable_0.Columns.Add("VisCueListId", typeof(int));
            dataTable_0.Columns.Add("DisplayMode", typeof(int));
            dataTable_0.Columns.Add("PriorityLevel", typeof(int));
            dataTable_0.Columns.Add("Tracking", typeof(bool));
            dataTable_0.Columns.Add("OverRideCueList", typeof(bool));
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CueListFile);
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                string[] f = line.Split(';');
                dataTable_0.Rows.Add(int.Parse(f[0]), f[1], int.Parse(f[2]), int.Parse(f[3]), int.Parse(f[4]), bool.Parse(f[5]), bool.Parse(f[6]));
            }
        }

        public void PlayCueListID(int cueListId) => Send("Go", cueListId);
        public void StopCueListID(int cueListId) => Send("Release", cueListId);
        public void PauseCueListID(int cueListId) => Send("Pause", cueListId);
        public void BackCueListID(int cueListId) => Send("Back", cueListId);
        public void ToggCueListID(int cueListId) => Send("Toggle", cueListId);

        private static void Send(string action, int cueListId)
        {
            Console.WriteLine("Onyx: " + action + " CueList " + cueListId);
        }
    }
}
