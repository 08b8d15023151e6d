using System;
using System.Windows.Forms;

namespace JaldeTia.Controls
{
    /// <summary>
    /// An up-down box for a whole number.
    /// </summary>
    public class NumberUpDown : UserControl
    {
        private NumericUpDown upDown = new NumericUpDown { Dock = DockStyle.Fill, Minimum = int.MinValue, Maximum = int.MaxValue };

        public event EventHandler ValueChanged;

        public NumberUpDown()
        {
            upDown.ValueChanged += (s, e) => ValueChanged?.Invoke(this, e);
            Controls.Add(upDown);
        }

        public int Value
        {
            get { return (int)upDown.Value; }
            set { upDown.Value = value; }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            upDown.BackColor = BackColor;
            base.OnBackColorChanged(e);
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            upDown.ForeColor = ForeColor;
            base.OnForeColorChanged(e);
        }
    }
}
