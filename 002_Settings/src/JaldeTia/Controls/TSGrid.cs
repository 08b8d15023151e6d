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
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        public TSGrid()
        {
            Controls.Add(DataGridView);
        }
    }
}
