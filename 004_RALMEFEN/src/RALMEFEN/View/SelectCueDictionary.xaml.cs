using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace RALMEFEN.View
{
    /// <summary>
    /// Логика взаимодействия для SelectCueDictionary.xaml
    /// </summary>
    public partial class SelectCueDictionary : Window
    {

        public SelectCueDictionary(string text=null)
        {
            InitializeComponent();
            // List order fixes each category's index, so SelectedIndex 0 means the first entry.
            List<string> comboItems = new List<string>() { "Отбивки", "Сцены", "Включения" };
            CueCombobx.ItemsSource = comboItems;
            // Preselect the first category so the dialog never opens with no selection.
            CueCombobx.SelectedIndex = 0;
        }

        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
