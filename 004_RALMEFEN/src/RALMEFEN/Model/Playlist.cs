namespace RALMEFEN.Model
{
    /// <summary>
    /// Holds no state or behaviour; constructing it does nothing.
    /// </summary>
    internal class Playlist
    {
        public Playlist() { }
    }
}
