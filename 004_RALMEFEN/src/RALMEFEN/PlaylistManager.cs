using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using RALMEFEN.Model;
using Sample_BASS;

namespace RALMEFEN
{
    /// <summary>
    /// The playlists shown in the playlist view and saved to Constants.PlayListFile.
    /// </summary>
    public class PlaylistManager
    {
        public static ObservableCollection<Playlist> playlists = new ObservableCollection<Playlist>();

        [Serializable]
        public class Song
        {
            public string Name { get; set; }
            public string Duration { get; set; }
            public string FilePath { get; set; }
            public string Title { get; set; }
        }

        public void AddPlaylist(ObservableCollection<Playlist> playlists, string name)
        {
            playlists.Add(new Playlist { Name = name });
        }

        /// <summary>
        /// Adds the file to the named playlist, or to the first one when no playlist has that name.
        /// Duration and title come from the file's tags.
        /// </summary>
        public void AddFileToPlaylist(ObservableCollection<Playlist> playlists, string filePath, string playlistName)
        {
            Playlist playlist = playlists.FirstOrDefault(p => p.Name == playlistName) ?? playlists.FirstOrDefault();
            if (playlist == null) return;
            Song song = new Song { Name = Path.GetFileNameWithoutExtension(filePath), FilePath = filePath, Duration = TimeSpan.Zero.ToString() };
            song.Title = song.Name;
            try
            {
                using (TagLib.File file = TagLib.File.Create(filePath))
                {
                    song.Duration = file.Properties.Duration.ToString();
                    if (!string.IsNullOrEmpty(file.Tag.Title)) song.Title = file.Tag.Title;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Playlist: no tags in " + filePath + ": " + ex.Message);
            }
            playlist.Songs.Add(song);
        }

        public static void SerializePlaylists(ObservableCollection<Playlist> playlists, string file)
        {
            Serializator.Serialize(file, playlists);
        }

        /// <summary>
        /// Fills the given collection with the saved playlists (none when the file is missing or
        /// empty) and returns it, so views bound to it show them.
        /// </summary>
        public static ObservableCollection<Playlist> DeserializePlaylists(ObservableCollection<Playlist> playlists, string file)
        {
            playlists.Clear();
            if (Filesystem.Length(file) > 0)
            {
                foreach (Playlist playlist in Serializator.Deserialize<ObservableCollection<Playlist>>(file)) playlists.Add(playlist);
            }
            return playlists;
        }
    }

    /// <summary>
    /// The song picked in the playlist view, handed to ButtonClick's handlers.
    /// </summary>
    public class PlaylistFiles : EventArgs
    {
        public static event EventHandler ButtonClick;

        public PlaylistManager.Song SelectedSong { get; set; }

        public static void OnButtonClick(object sender, PlaylistManager.Song song)
        {
            ButtonClick?.Invoke(sender, new PlaylistFiles { SelectedSong = song });
        }
    }
}
