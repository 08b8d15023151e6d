/*
 * Renames one song in a named playlist. The caller sets Name, NameID and PlaylistName before
 * showing the window. Accept replaces the song at index NameID with a copy that takes the edited
 * text as both Name and Title. It then saves all playlists to the playlist file and passes the
 * change to the playlist view model. The other button only closes the window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sample_BASS;

namespace RALMEFEN.Dialogs
{
    /// <summary>
    /// Interaction logic for Rename.xaml
    /// </summary>
    public partial class Rename : Window
    {
        public static int renameindex;
        private string _name;
        private int _nameID;
        private string _plname;

        public Rename()
        {
            InitializeComponent();
        }


        public string Name
        {
            get { return _name; }
            // Setting this also fills the text box.
            set { txtname.Text = value; this._name = value; }
        }

        public int NameID
        {
            get { return _nameID; }
            set
            { this._nameID = value; }
        }

        public string PlaylistName
        {
            get { return _plname; }
            set { _plname = value; }
        }

        private void Accept_Click(object sender, RoutedEventArgs e)
        {
            var newname = this.txtname.Text;

            // Takes the selected song, at NameID; a missing playlist or song throws here.
            var oldsong = PlaylistManager.playlists.FirstOrDefault(p => p.Name == this.PlaylistName).Songs[NameID];

            // Duration and FilePath are copied from the old song, so only the displayed name and
            // title change.
            var newsong = new PlaylistManager.Song() {Name = newname,Duration = oldsong.Duration,FilePath = oldsong.FilePath,Title = newname};

            PlaylistManager.playlists.FirstOrDefault(p => p.Name == this.PlaylistName).Songs.Remove(oldsong);
            PlaylistManager.playlists.FirstOrDefault(p => p.Name == this.PlaylistName).Songs.Add(newsong);
            // The file is written before the view model is updated.
            PlaylistManager.SerializePlaylists(PlaylistManager.playlists,Constants.PlayListFile);
            //list
            ViewModel.PlaylistViewModel.RenameFileToPlaylist(this.NameID, newname, newsong.Duration, newsong.FilePath, this.PlaylistName, newsong);
            this.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
