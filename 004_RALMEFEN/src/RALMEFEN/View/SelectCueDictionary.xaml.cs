/*
 * Window that files a history entry, found by name, into a cue category picked from a combo box.
 * The constructor stores the entry name and fills the three categories; Save looks the entry up in
 * History, splits its note into letter and octave, adds it to NotesCollection under the chosen
 * category, saves the collection and closes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RALMEFEN.Tabs;

namespace RALMEFEN.View
{
    /// <summary>
    /// Логика взаимодействия для SelectCueDictionary.xaml
    /// </summary>
    public partial class SelectCueDictionary : Window
    {
        /// <summary>
        /// Name of the history entry to add.
        /// </summary>
        private readonly string historyName;

        public SelectCueDictionary(string text=null)
        {
            InitializeComponent();
            historyName = text;
            List<string> comboItems = new List<string>() { "Отбивки", "Сцены", "Включения" };
            CueCombobx.ItemsSource = comboItems;
            // Preselecting the first category keeps CueCombobx.Text from being empty when Save is
            // pressed without a choice.
            CueCombobx.SelectedIndex = 0;
        }

        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            // Only the first entry whose name matches is filed; with no match nothing is added,
            // yet the window still closes.
            foreach (History.HistoryObject h in History.Instance.HistoryData)
            {
                if (h.Name == historyName)
                {
                    // The history note is "C# 4": note letter, then octave.
                    string[] note = h.Note.Split(' ');
                    // For "C# 4" the octave "4" goes first and "C#" is passed twice; a note with
                    // no space gets octave "0".
                    NotesCollection.Instance.AddToNoteToCollection(note.Length > 1 ? note[1] : "0", note[0], h.Channel, note[0], h.Name, CueCombobx.Text);
                    NotesCollection.Instance.SaveNotesCollection();
                    break;
                }
            }
            Close();
        }
    }
}
