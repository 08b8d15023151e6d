/*
 * Static helpers that keep the player's data in text files. The playlist lives in playlist.txt,
 * written from and read back into PlayList.files. Show cue points live under Constants.pathShows,
 * history entries under Scripts, and cue lines under CUES. Writers create a missing file first and
 * then overwrite it whole. Loaders read fixed-size groups of lines and turn each full group into
 * one object. A show's .dat form goes through ShowFilesystem, while a matching .txt form is parsed
 * here into BassEngine.pointData.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Sample_BASS
{
    public class Filesystem
    {
        /// <summary>
        /// Returns the same answer as File.Exists(file), and when that is false it also prints a
        /// not-found line to the console.
        /// </summary>
        public static bool FileExist(string file)
        {
            var result = true;
            if (!File.Exists(file))
            {
                Console.WriteLine($"Filesystem: File: {file} not found");
                result = false;
                return result;
            }
            return result;
        }
        /// <summary>
        /// Renames within the same directory and keeps the old extension: for C:\music\a.mp3 and
        /// newName "b" the target is C:\music\b.mp3. It returns false and touches nothing when that
        /// target already exists, and true after the move.
        /// </summary>
        public static bool Rename(string filePath, string newName)
        {
            var oldFile = new FileInfo(filePath);
            string ex = Path.GetExtension(filePath);
            string oldDirFile = oldFile.Directory.FullName + "\\" + newName;
            if (File.Exists(oldFile.Directory.FullName + "\\" + newName + ex))
            {
             
                return false;
            }
                
            oldFile.MoveTo(oldFile.Directory.FullName + "\\" + newName + ex);
            return true;
        }
        /// <summary>
        /// Gives the size in bytes, or 0 when the file is missing, so callers cannot tell a missing
        /// file from an empty one.
        /// </summary>
        public static int Length(string file)
        {
            if (File.Exists(file))
            {
                var info = new FileInfo(file);
                var lenghtOfFile = (int)info.Length;
                return lenghtOfFile;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// An existing file is left untouched, so its content is kept.
        /// </summary>
        public static void CreateFile(string file)
        {
            if (!File.Exists(file))
            {
                // File.Create returns an open stream; it is closed at once so the file can be saved
                // to next.
                File.Create(file).Close();
                Console.WriteLine($"Filesystem: Create file: {file}");
            }
        }

        /// <summary>
        /// When playlist.txt is missing, this call creates it and then writes the entries.
        /// </summary>
        public static void WritePlaylist()
        {
            if (!File.Exists("playlist.txt"))
            {

                File.Create("playlist.txt").Close();
            }
            if (File.Exists("playlist.txt"))
            {
                File.WriteAllText("playlist.txt", string.Empty);
                

                // Writes one path per line in PlayList.files order, which LoadPlaylistDefault
                // reads back in the same order.
                System.IO.StreamWriter writer = new System.IO.StreamWriter("playlist.txt");
                foreach (string i in PlayList.files)
                {
                    writer.WriteLine(i);
                }
                writer.Close();
            }
        }
        /// <summary>
        /// Appends to PlayList.files rather than replacing it, so running it twice lists every
        /// entry twice; blank lines are skipped.
        /// </summary>
        public static void LoadPlaylistDefault()
        {
            if (File.Exists("playlist.txt"))
            {

                System.IO.StreamReader reader = new System.IO.StreamReader("playlist.txt");
                string read = "";
                // The loop ends after ReadLine returns null at end of file, and that last null
                // read is filtered out by the IsNullOrEmpty check.
                while (read != null)
                {
                    read = reader.ReadLine();

                    if (!string.IsNullOrEmpty(read))
                    {
                        PlayList.files.Add(read);
                    }
                }

                reader.Close();
            }
        }
        /// <summary>
        /// Makes sure ShowName.dat exists under Constants.pathShows, saves the points through
        /// ShowFilesystem.SaveShow, then deletes ShowName.txt. While a .txt is present,
        /// LoadDataGrid clears BassEngine.pointData after the .dat step and refills it from that
        /// .txt.
        /// </summary>
        public static void WriteDataGrid(string ShowName, System.Collections.ObjectModel.ObservableCollection<WPFSoundVisualizationLib.DataPoint> sport)
        {

            if (!System.IO.File.Exists(RALMEFEN.Constants.pathShows + ShowName + ".dat"))
            {
                System.IO.File.Create(RALMEFEN.Constants.pathShows + ShowName + ".dat").Close();
            }

            if (System.IO.File.Exists(RALMEFEN.Constants.pathShows + ShowName + ".dat"))
            {

                ShowFilesystem.SaveShow(ShowName + ".dat", sport);
                RemoveFile(RALMEFEN.Constants.pathShows + ShowName + ".txt");
            }
            else if (!System.IO.File.Exists(RALMEFEN.Constants.pathShows + ShowName + ".txt"))
            {
                System.IO.File.Create(RALMEFEN.Constants.pathShows + ShowName + ".txt").Close();
            }
            else if (System.IO.File.Exists(RALMEFEN.Constants.pathShows + ShowName + ".txt"))
            {
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter("SHOWS/" + ShowName + ".txt"))
                {
                }

            }
        }

        /// <summary>
        /// Writes four lines per entry, in the order LoadDataHistory reads them: Name, Note, DT,
        /// SelectedOption. That loader parses the third line with DateTime.Parse and the fourth
        /// with Convert.ToInt32, so both values must read back under the same culture.
        /// </summary>
        public static void WriteDataHistory(string ShowName, System.Collections.ObjectModel.ObservableCollection<RALMEFEN.Tabs.History.HistoryObject> sport)
        {

            if (!System.IO.File.Exists("Scripts/" + ShowName + ".txt"))
            {
                System.IO.File.Create("Scripts/" + ShowName + ".txt").Close();
            }

            if (System.IO.File.Exists("Scripts/" + ShowName + ".txt"))
            {
                // A StreamWriter opened on an existing path overwrites it, so the file ends up
                // holding only the current collection.
                using (System.IO.TextWriter writer = new System.IO.StreamWriter("Scripts/" + ShowName + ".txt"))
                {
                    foreach (RALMEFEN.Tabs.History.HistoryObject hs in sport)
                    {
                        writer.WriteLine(hs.Name.ToString() == null ? "" : hs.Name.ToString());
                        writer.WriteLine(hs.Note.ToString() == null ? "" : hs.Note.ToString());
                        writer.WriteLine(hs.DT.ToString() == null ? "" : hs.DT.ToString());
                        writer.WriteLine(hs.SelectedOption.ToString() == null ? "" : hs.SelectedOption.ToString());
                    }
                }
            }
        }
        /// <summary>
        /// Reads groups of four lines into History.Instance; a trailing partial group is dropped. The
        /// date line must parse as a date and the fourth line as an int, or this throws.
        /// </summary>
        public static void LoadDataHistory(string ShowName)
        {

   

            if (System.IO.File.Exists("Scripts/" + ShowName + ".txt"))
            {
                // Entries go into the shared History.Instance, and nothing is cleared here first.
                RALMEFEN.Tabs.History history = RALMEFEN.Tabs.History.Instance;
                string Name = "";
                string com = "";
                string dt = "";
                string note = "";
                string selectOption = "" ;
            
                using (System.IO.StreamReader reader = new System.IO.StreamReader("Scripts/" + ShowName + ".txt"))
                {
                    string positionXsta;
                    int i = 0;
                    while ((positionXsta = reader.ReadLine()) != null)
                    {


                        if (i == 0) Name = positionXsta;
                        if (i == 1) note = positionXsta;
                        if (i == 2) dt = positionXsta;
                        if (i == 3) com = positionXsta;
                        i++;
                        if (i == 4)
                        {
                            i = 0;
                            int v = Convert.ToInt32(com);
                            // The fourth line of the record is passed first as v, followed by the
                            // Name and note lines, with the date line passed last as a parsed
                            // DateTime.
                            history.AddToHistory(v, Name, note, selectOption, DateTime.Parse(dt));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the file if it is present and logs either outcome. An IOException, such as one
        /// from a file still open elsewhere, is printed and swallowed, while other exceptions such
        /// as UnauthorizedAccessException still propagate.
        /// </summary>
        public static void RemoveFile(string file)
        {
            try
            {
                if (System.IO.File.Exists(file))
                {
                    System.IO.File.Delete(file);

                    Console.WriteLine($"Filesystem: File deleted: {file}");
                }
                else
                    Console.WriteLine("File not found");
            }
            catch (System.IO.IOException e)
            {
                Console.WriteLine(e.Message);
                return;
            }
        }

        /// <summary>
        /// Loads a show by name: its .dat form goes through ShowFilesystem.LoadShow, and an empty
        /// .dat is created when none exists. If a .txt form is also present, BassEngine.pointData
        /// is then replaced with the records read from it.
        /// </summary>
        public static void LoadDataGrid(string ShowName)
        {
            if (System.IO.File.Exists(RALMEFEN.Constants.pathShows + ShowName + ".dat"))
            {
                ShowFilesystem.LoadShow(ShowName + ".dat");
            }
            else if (!FileExist(RALMEFEN.Constants.pathShows + ShowName + ".dat"))
                CreateFile(RALMEFEN.Constants.pathShows + ShowName + ".dat");

            if (System.IO.File.Exists(RALMEFEN.Constants.pathShows + ShowName + ".txt"))
            {
                // pointData is cleared only when a .txt exists, so without one it stays as the
                // .dat step left it.
                BassEngine.pointData.Clear();
                string selectOption = "";
                string point = "";
                string endPoint = "";
                string comment = "";
                string portOsc = "";
                string timelast = "";
                using (System.IO.StreamReader reader = new System.IO.StreamReader(RALMEFEN.Constants.pathShows + ShowName + ".txt"))
                {
                    string positionXsta;
                    int i = 0;
                    while ((positionXsta = reader.ReadLine()) != null)
                    {


                        if (i == 0) selectOption = positionXsta;
                        if (i == 1) point = positionXsta;
                        if (i == 2) endPoint = positionXsta;
                        if (i == 3) comment = positionXsta;
                        if (i == 4) portOsc = positionXsta;
                        if (i == 5) timelast = positionXsta;
                        i++;
                        // A record is six lines: option, start, end, comment, OSC port, last time.
                        // The last time is read but not stored.
                        if (i == 6)
                        {
                            i = 0;
                            // Each record becomes one DataPoint with Note fixed to C1, Channel 0,
                            // and the options MIDI=1, OSC=2 and LUA=3. Convert.ToInt32 or
                            // TimeSpan.Parse throwing on a bad line leaves pointData holding the
                            // records added before it.
                            BassEngine.pointData.Add(new WPFSoundVisualizationLib.DataPoint { SelectedOption = Convert.ToInt32(selectOption), Point = TimeSpan.Parse(point), EndPoint = TimeSpan.Parse(endPoint), PortOSC = Convert.ToInt32(portOsc), Note = "C1", Channel = 0, Comment = comment, Options = new List<WPFSoundVisualizationLib.select>() { new WPFSoundVisualizationLib.select { TeamName = "MIDI", selectId = 1 }, new WPFSoundVisualizationLib.select { TeamName = "OSC", selectId = 2 }, new WPFSoundVisualizationLib.select { TeamName = "LUA", selectId = 3 } } });
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Overwrites CUES\filename.scp with a single line time|command|text. For example, time
        /// 1500, command 'G' and text "go" give 1500|G|go, and earlier lines in that file are not
        /// kept.
        /// </summary>
        public static void WriteCue(string filename, int time, char command, string text)
        {
            if (!System.IO.File.Exists("CUES\\" + filename + ".scp"))
            {
                System.IO.File.Create("CUES\\" + filename + ".scp").Close();
            }
            if (System.IO.File.Exists("CUES\\" + filename + ".scp"))
            {
                System.IO.StreamWriter writer = new System.IO.StreamWriter("CUES\\" + filename + ".scp");

                writer.WriteLine($"{time.ToString()}|{command.ToString()}|{text}");
                writer.Close();
            }
        }

    }

}
