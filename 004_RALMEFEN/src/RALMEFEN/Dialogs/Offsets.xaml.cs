using System;
using System.Windows;

namespace RALMEFEN.Dialogs
{
    /// <summary>
    /// Asks for a time to shift all cues by, later (Add) or earlier (Subtract).
    /// </summary>
    public partial class Offsets : Window
    {
        public class OffsetEventArgs : EventArgs
        {
            public bool IsOperator { get; set; }
            public TimeSpan STARToffset { get; set; }
        }

        public event EventHandler<OffsetEventArgs> OffsetAction;

        public Offsets()
        {
            InitializeComponent();
        }

        private void Shift(bool add)
        {
            TimeSpan offset;
            if (!TimeSpan.TryParse(txtoffset.Text, out offset))
            {
                MessageBox.Show("Time format: hh:mm:ss.fff", "Offset");
                return;
            }
            OffsetAction?.Invoke(this, new OffsetEventArgs { IsOperator = add, STARToffset = offset });
            this.Close();
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            Shift(true);
        }

        private void Subtract_Click(object sender, RoutedEventArgs e)
        {
            Shift(false);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
