/*
 * Holds one cue point of the older show format, which ShowFilesystem.LoadShow reads back and
 * replays when the current format fails.
 */
using System;
using System.Windows;

namespace Sample_BASS
{
    /// <summary>
    /// Fade is stored as text and converted with Convert.ToInt32 on load.
    /// </summary>
    [Serializable]
    public class PointData
    {
        public string Fade { get; set; }
        public TimeSpan Point { get; set; }
        public string Note { get; set; }
        public string Comment { get; set; }

        public int Channel { get; set; }

        public TimeSpan EndPoint { get; set; }

        private int _selectedOption;

        public int SelectedOption
        {
            //getter
            get { return _selectedOption; }
            //setter
            set
            {
                if (_selectedOption != value)
                {
                    _selectedOption = value;

                }
            }
        }     

     
    }
}
