using System.Windows.Forms;

namespace JaldeTia.Controls
{
    /// <summary>
    /// A read-only list grid, one whole row selected at a time.
    /// </summary>
    public class TSGrid : UserControl
    {
        public DataGridView DataGridView { get; } = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            MultiSelect = false,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            BindingContext = new BindingContext()
        };

        public TSGrid()
        {
            Controls.Add(DataGridView);
            // With its own BindingContext and handle, the grid makes its columns as soon as DataSource is set,
            // and Mono does not make them again when the window is shown.
            CreateControl();
        }
    }
}
