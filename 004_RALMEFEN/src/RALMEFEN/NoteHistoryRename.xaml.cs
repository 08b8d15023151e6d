/*
 * Keeps a rename dialog's text box tied to the static History.HistoryTempNameReturn: the box
 * starts with its value and each edit writes back. A grid column type draws its cells with a
 * template taken from the hosting window.
 */
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;
using RALMEFEN.Tabs;

namespace RALMEFEN
{
    public partial class NoteHistoryRename : Window
    {
        
        public NoteHistoryRename()
        {
            InitializeComponent();
            TextName.Text = History.HistoryTempNameReturn;
        }

        private void TextName_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox t = (TextBox)sender;
            // Every edit is kept in History.HistoryTempNameReturn, the name the dialog returns.
            History.HistoryTempNameReturn = t.Text;
        }
    }

    /// <summary>
    /// In the designer it falls back to the base text element. At run time each cell gets a Control
    /// using the window's "CellTemplate" resource, which inherits the cell's DataContext.
    /// </summary>
    public class MyDataGridTextColumn : DataGridTextColumn
    {
        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                return base.GenerateElement(cell, dataItem);

            var window = Window.GetWindow(cell);
            ControlTemplate template = (ControlTemplate)window.Resources["CellTemplate"];
            Control control = new Control
            {
                Template = template
            };

            return control;
        }
    }
}
