/*
 * Loads and saves show files under Constants.pathShows and keeps the engine's cue points in step
 * with the current option list. LoadShow first tries the current format, an
 * ObservableCollection<DataPoint> read through Serializator. If that throws, it reads the older
 * List<PointData> form and replays each entry through BassEngine.Instance.AddPointOldShow.
 * UpdateShowOptions then rebuilds each point's Options from Constants.GetSelect(), and SaveShow
 * writes the points sorted by time.
 */
using Microsoft.Win32;
using RALMEFEN;
using RALMEFEN.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Timers;
using System.Windows;
using WPFSoundVisualizationLib;
using WindowsFormsApplication1.cs;

namespace Sample_BASS
{
    public static class ShowFilesystem
    {
        public static List<string> files = new List<string>();
        /// <summary>
        /// open filenames for edit
        /// </summary>
        public static List<PointData> ShowListData = new List<PointData>();

        /// <summary>
        /// show list for web access
        /// </summary>
        [Serializable]
        public class ShowListObject
        {
            public string _Name;
            public string Name
            {
                get { return _Name; }
                set
                {
                    _Name = value;
                }
            }
            public string PathName { get; set; }
        }

        public static int counter = 0;

        public static string GetFileName(string file)
        {
            // Takes the text after the last backslash: "C:\shows\a.show" gives "a.show", and a
            // string with no backslash comes back whole.
            var FileName = (file).Split(new[] { @"\" }, StringSplitOptions.None);
            return FileName[FileName.Length - 1];
        }

        public static void UpdateShowOptions()
        {
            foreach (DataPoint pd in BassEngine.Instance.pointDt)
            {
                if (pd.Options != null)
                {
                    // Each point gets fresh select objects copied field by field, so points do not
                    // share option instances; points whose Options is null are left alone.
                    pd.Options.Clear();
                
                    foreach (select sel in Constants.GetSelect())
                    {
                    
                        pd.Options.Add(new select() { selectId = sel.selectId, Port = sel.Port, TeamName = sel.TeamName, TypeId = sel.TypeId });
                    }
                }

            }
        }

        public static void LoadShow(string showname)
        {
                BassEngine.Instance.pointDt.Clear();
            
            // A missing show file is created first; a zero-length file skips both reads and leaves
            // the cleared list as the loaded show.
            if (!Filesystem.FileExist(Constants.pathShows + showname))
                Filesystem.CreateFile(Constants.pathShows + showname);

            if (Filesystem.Length(Constants.pathShows + showname) > 0)
            {
                try
                {
                    BassEngine.pointData = Serializator.Deserialize<ObservableCollection<DataPoint>>(Constants.pathShows + showname);
                    foreach (DataPoint pd in BassEngine.pointData)
                    {
                        pd.OSCData1 = 1;
                    }
                }
                catch
                {
                    Console.WriteLine("OLD SHOW FILES LOAD");
                    // If the old format also fails, the exception rethrown by Serializator leaves
                    // this method before UpdateShowOptions runs.
                    ShowListData = Serializator.Deserialize<List<PointData>>(Constants.pathShows + showname);

                    foreach (PointData pd in ShowListData)
                    {
                        BassEngine.Instance.AddPointOldShow(pd.Note, pd.Comment, 1, 0, pd.Channel,pd.SelectedOption, pd.Point, pd.EndPoint, Convert.ToInt32(pd.Fade));
                    }
                }
            
            }
                UpdateShowOptions();
        }

        public static void SaveShow(string showname, ObservableCollection<DataPoint> Pointdt)
        {
            // Sorting ascending by Point into a new collection reorders only what is written; the
            // caller's collection keeps its order.
            Pointdt = new ObservableCollection<DataPoint>(Pointdt.OrderBy(o => o.Point));

            Serializator.Serialize(Constants.pathShows + showname, Pointdt);
        }


    }
}
