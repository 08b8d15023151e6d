using System.Windows;
using System.Windows.Controls;

namespace RALMEFEN.Dialogs
{
    /// <summary>
    /// Interaction logic for EditPlaylistFile.xaml
    /// </summary>
    public partial class EditPlaylistFile : Window
    {
        /// <summary>
        /// The window's XAML holds only an empty grid, so nothing else is set up.
        /// </summary>
        public EditPlaylistFile()
        {
            InitializeComponent();
        }
    }
}
