namespace WPFSoundVisualizationLib
{
    using System;

    /// <summary>
    /// One option of a point's target list (MIDI, OSC port, LUA...).
    /// </summary>
    [Serializable]
    public class select
    {
        public int selectId { get; set; }

        public string TeamName { get; set; }

        public int Port { get; set; }

        public int TypeId { get; set; }
    }
}
