using System.Windows.Forms;

namespace JaldeTia.Controls.Buttons
{
    /// <summary>
    /// A flat button showing TextButton; a click on it raises this control's Click.
    /// </summary>
    public class ImageButton : UserControl
    {
        private Button button = new Button { Dock = DockStyle.Fill, FlatStyle = FlatStyle.Flat };

        public ImageButton()
        {
            button.Click += (s, e) => OnClick(e);
            Controls.Add(button);
        }

        public string TextButton
        {
            get { return button.Text; }
            set { button.Text = value; }
        }
    }
}
