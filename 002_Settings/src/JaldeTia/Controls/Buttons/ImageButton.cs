namespace JaldeTia.Controls.Buttons
{
    /// <summary>
    /// The flat OptionButton, with its text set as TextButton.
    /// </summary>
    public class ImageButton : OptionButton
    {
        public string TextButton
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
