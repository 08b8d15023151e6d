using System;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace RALMEFEN
{
    /// <summary>
    /// Interaction logic for modalpoint.xaml
    /// </summary>
    public partial class ModalPoint : Window
    {
        public ModalPoint()
        {
            InitializeComponent();
            LoadExpressionDarkTheme();

            lblTime.Content = Properties.Settings.Default.LastSettingTime.ToString() + " milliseconds";
            // Assigning Value raises ValueChanged whenever it differs from the slider's current
            // value, so the label is rewritten by the handler. A saved 0 raises no event and keeps
            // the text above. Values outside 0–1000 are clamped by the slider.
            delaySlider.Value = Properties.Settings.Default.LastSettingTime;
        }
        private System.Configuration.Configuration
            currentConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

        private TimeSpan tm;
        public static double delayNote;
        private void LoadExpressionDarkTheme()
        {
            this.Resources.MergedDictionaries.Clear();

            ResourceDictionary expressionDark = Application.LoadComponent(new Uri("ExpressionDark.xaml", System.UriKind.Relative)) as ResourceDictionary;

            this.Resources.MergedDictionaries.Add(expressionDark);
        }

        private void saveBtn_Click(object sender, RoutedEventArgs e)
        {
            // The slider gives fractional values. Convert.ToInt32 rounds half to even, so 2.5
            // becomes 2 and 3.5 becomes 4.
            Properties.Settings.Default.LastSettingTime = Convert.ToInt32(delaySlider.Value);
            Properties.Settings.Default.Save();
            this.Close();
        }

        private void delaySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            tm = TimeSpan.FromMilliseconds(delaySlider.Value);
            // The value is not rounded here, so the label can show fractions such as 512.34.
            lblTime.Content = tm.TotalMilliseconds.ToString() + " millisecond";
        }
    }
}
