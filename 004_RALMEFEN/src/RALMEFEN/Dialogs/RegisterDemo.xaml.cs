using System.Windows;
using AudioInitialization.AudioSource;

namespace RALMEFEN.Dialogs
{
    /// <summary>
    /// Asks the licence server for a demo registration under the given name.
    /// </summary>
    public partial class RegisterDemo : Window
    {
        public RegisterDemo()
        {
            InitializeComponent();
        }

        private void RegisterBtn_Click(object sender, RoutedEventArgs e)
        {
            Authorize aut = new Authorize();
            aut.ServerAuthUrl = Constants.LicenseServer;
            aut.ProductName = txtname.Text;
            if (aut.Auth(""))
            {
                MessageBox.Show("Succsess! Demo registered");
                Close();
            }
            else
                lblinfo.Content = aut.ResponseStatus;
        }
    }
}
