/*
 * Code-behind for a page that only loads its XAML layout and sets no DataContext here.
 */
using RALMEFEN.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace RALMEFEN.View
{
    /// <summary>
    /// Логика взаимодействия для DataListView.xaml
    /// </summary>
    public partial class DataListView : Page
    {
        public DataListView()
        {
            InitializeComponent();
        }
    }
}
