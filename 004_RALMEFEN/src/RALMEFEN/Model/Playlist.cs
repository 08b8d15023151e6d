namespace RALMEFEN.Model
{
    /// <summary>
    /// A named playlist and its songs, kept by PlaylistManager.
    /// </summary>
    [System.Serializable]
    public class Playlist
    {
        public Playlist() { }
        public string Name { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<PlaylistManager.Song> Songs { get; set; } = new System.Collections.ObjectModel.ObservableCollection<PlaylistManager.Song>();
    }
}
