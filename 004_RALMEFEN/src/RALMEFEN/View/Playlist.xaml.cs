/*
 * Code-behind for a playlist user control that builds its own PlaylistViewModel as DataContext and
 * reacts to list events. When a song is newly selected in a playlist list, it is handed to
 * PlaylistFiles.OnButtonClick with this control as the sender. A Rename context menu item finds
 * the ListView it was opened on and shows a modal Rename dialog seeded with the selected song's
 * name, its index and the playlist's name.
 */
using Microsoft.Win32;
using RALMEFEN.ViewModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media.TextFormatting;
using Clipboard = System.Windows.Clipboard;
using ComboBox = System.Windows.Controls.ComboBox;
using ContextMenu = System.Windows.Controls.ContextMenu;
using DataObject = System.Windows.DataObject;
using DragEventArgs = System.Windows.DragEventArgs;
using Label = System.Windows.Controls.Label;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using Orientation = System.Windows.Controls.Orientation;
using Path = System.IO.Path;
using TabControl = System.Windows.Controls.TabControl;
using ToolTip = System.Windows.Controls.ToolTip;
using UserControl = System.Windows.Controls.UserControl;


namespace RALMEFEN.View
{
    /// <summary>
    /// Логика взаимодействия для Playlist.xaml
    /// </summary>
    public partial class Playlist : UserControl
    {
        public Playlist()
        {
            InitializeComponent();
			DataContext = new PlaylistViewModel();
        }
		private void WindowBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		
			System.Windows.MessageBox.Show("test");
		}

        private void Tab_Unselected(object sender, RoutedEventArgs e)
        {
			
        }
   
        private void PlList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item is used, and only if it is a Song; a pure deselection has
            // no added items and does nothing.
            if (e.AddedItems.Count > 0 && e.AddedItems[0] is PlaylistManager.Song song) PlaylistFiles.OnButtonClick(this, song);
        }

        private void Rename_Click(object sender, RoutedEventArgs e)
        {
            // The menu item's parent is the ContextMenu, whose PlacementTarget is the ListView it
            // opened over; these casts throw if the menu is attached to anything else.
            var list = (System.Windows.Controls.ListView)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget;
            // Nothing opens without a selected Song; the list's DataContext must be a
            // Model.Playlist, and the owning window makes the dialog modal over it.
            if (list.SelectedItem is PlaylistManager.Song song) new Dialogs.Rename { Name = song.Name, NameID = list.SelectedIndex, PlaylistName = ((Model.Playlist)list.DataContext).Name, Owner = Window.GetWindow(this) }.ShowDialog();
        }

    }

   
}
