using System.Collections.ObjectModel;
using System.Linq;
using RALMEFEN.Model;

namespace RALMEFEN.ViewModel
{
    /// <summary>
    /// The playlists for View/Playlist: one tab each, with its songs.
    /// </summary>
    public class PlaylistViewModel
    {
        public ObservableCollection<Playlist> Playlists
        {
            get { return PlaylistManager.playlists; }
        }

        /// <summary>
        /// Rename takes the song out and adds the renamed one at the end; this puts it back at
        /// its place (id) in the playlist and saves the playlists.
        /// </summary>
        public static void RenameFileToPlaylist(int id, string newName, string duration, string filePath, string playlistName, PlaylistManager.Song song)
        {
            Playlist playlist = PlaylistManager.playlists.FirstOrDefault(p => p.Name == playlistName);
            if (playlist == null || id < 0 || id >= playlist.Songs.Count || !playlist.Songs.Contains(song)) return;
            playlist.Songs.Move(playlist.Songs.IndexOf(song), id);
            PlaylistManager.SerializePlaylists(PlaylistManager.playlists, Constants.PlayListFile);
        }
    }
}
