using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace JaldeTia.Controls.Buttons
{
    /// <summary>
    /// A flat button; a click on it raises this control's Click.
    /// </summary>
    public class OptionButton : UserControl
    {
        private Button button = new Button { Dock = DockStyle.Fill, FlatStyle = FlatStyle.Flat };

        public OptionButton()
        {
            button.Click += (s, e) => OnClick(e);
            Controls.Add(button);
        }

        [Browsable(true)]
        public override string Text
        {
            get { return button.Text; }
            set { button.Text = value; }
        }
    }
}
