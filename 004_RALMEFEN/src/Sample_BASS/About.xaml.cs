/*
 * Shows and checks the user's license for the player. On construction it applies the dark theme
 * and reads the stored name and key from a subkey of HKCU\Software into the two text boxes. It
 * then asks Authorize, pointed at Constants.LicenseServer, whether they are valid, and reports the
 * outcome in a message box and in the licinfo label. Saving runs the same check on typed values
 * and stores them on success, and removing clears them. Closing the window while
 * Constants.licenseable is false ends the process.
 */
using AutoUpdaterDotNET;
using Bespoke.Common;
using Bespoke.Common.Osc;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO.Compression;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using AudioInitialization.AudioSource;
using AudioInitialization.AudioSource.ASIO;
using Microsoft.Win32;
using radio42.Multimedia.Midi;
using WPFSoundVisualizationLib;
using RALMEFEN;
using WindowsFormsApplication1.cs;

namespace Sample_BASS
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    /// 
    public partial class About : Window
    {
        /// <summary>
        /// Set when no stored name was found, so the first left click on the name box clears its
        /// default text; the click handler then resets it so later clicks keep what the user typed.
        /// lictxtbox2 does the same for the key box.
        /// </summary>
        bool lictxtbox = false;
        bool lictxtbox2 = false;
        public About()
        {
            InitializeComponent();
            LoadExpressionDarkTheme();

            RegistryKey HKCU = Registry.CurrentUser;
            RegistryKey software = HKCU.OpenSubKey("Software", true);
            string namelic = "";
            string liclic = "";
            // The subkey is probed read-only first and opened writable through software only if it
            // exists, and values are read only when it holds any, so a fresh install leaves both
            // strings empty.
            RegistryKey startupAppKey2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\ShowTimePlayer\\");
            if (startupAppKey2 != null)
            {
                RegistryKey key = software.OpenSubKey("ShowTimePlayer", true);
                if (key.ValueCount > 0)
                {
                    namelic = key.GetValue("Name").ToString();
                    liclic = key.GetValue("License").ToString();
                    key.Close();
                }
            }
            Console.WriteLine(namelic);

            if (string.IsNullOrEmpty(namelic))
            {
                lictxtbox = true;
                lictxtbox2 = true;
            }
            else
            {
                lictxtbox2 = false;
                lictxtbox = false;
                lictxt.Text = namelic;
                lickey.Text = liclic;
            }

            // The check runs even when both strings are empty, so each time the window is built a
            // message box reports a result before the window is shown.
            var license = liclic;
            string serverRoute = Constants.LicenseServer;
            string productName = namelic;

            Authorize Aut = new Authorize();
            Aut.ServerAuthUrl = serverRoute;
            Aut.ProductName = productName;
            bool auth = Aut.Auth(license);
            if (!auth)
            {
                MessageBox.Show("Reason: " + Aut.ResponseStatus);
                Console.WriteLine("Auth fail!");
                Console.WriteLine("Reason: " + Aut.ResponseStatus);
                licinfo.Content = Aut.ResponseStatus;

            }
            else
            {
                MessageBox.Show("Succsess! License done");
                Console.WriteLine("Success!");
                licinfo.Content = "Succsess! License done";
                // Locking the inputs and both buttons keeps a valid stored license from being
                // edited until remiveClick re-enables them; this path leaves Constants.licenseable
                // unchanged.
                this.lictxt.IsEnabled = false;
                this.lickey.IsEnabled = false;
                this.savelic.IsEnabled = false;
                this.RegisterDemo.IsEnabled = false;

            }

        }
        private void LoadExpressionDarkTheme()
        {
            // Clearing drops any dictionaries merged from XAML, so the window uses only this
            // theme; the cast with as yields null if the loaded component is not a
            // ResourceDictionary.
            this.Resources.MergedDictionaries.Clear();

            ResourceDictionary expressionDark = System.Windows.Application.LoadComponent(new Uri("ExpressionDark.xaml", UriKind.Relative)) as ResourceDictionary;
            this.Resources.MergedDictionaries.Add(expressionDark);
        }


        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link target through the shell, then refills both boxes from the saved
            // settings licensename and license.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
            lictxt.Text = RALMEFEN.Properties.Settings.Default.licensename;
            lickey.Text = RALMEFEN.Properties.Settings.Default.license;
        }

        private void savelic_Click(object sender, RoutedEventArgs e)
        {
            // The name box doubles as the product name sent to the server, and the key box
            // supplies the license.
            var license = lickey.Text;
            string serverRoute = Constants.LicenseServer;
            string productName = lictxt.Text;

            Authorize Aut = new Authorize();
            Aut.ServerAuthUrl = serverRoute;
            Aut.ProductName = productName;
            bool auth = Aut.Auth(license);
            if (!auth)
            {
                MessageBox.Show("Reason: " + Aut.ResponseStatus);
                Console.WriteLine("Auth fail!");
                Console.WriteLine("Reason: " + Aut.ResponseStatus);
                licinfo.Content = Aut.ResponseStatus;
                // Recording the failure means any later attempt to close the window ends the
                // process through the closing handlers.
                Constants.licenseable = false;
            }
            else
            {
                RegistryKey HKCU = Registry.CurrentUser;
                RegistryKey software = HKCU.OpenSubKey("Software", true);
                // CreateSubKey opens the subkey if it exists or creates it, so repeated saves
                // overwrite Name and License in place.
                RegistryKey key = software.CreateSubKey("ShowTimePlayer");
                key.SetValue("Name", lictxt.Text);
                key.SetValue("License", lickey.Text);
                key.Close();
                MessageBox.Show("Succsess! License done! For non comercial use");
                Console.WriteLine("Success!");
                licinfo.Content = "Succsess! License done";
                this.lictxt.IsEnabled = false;
                this.lickey.IsEnabled = false;
                this.savelic.IsEnabled = false;
                this.RegisterDemo.IsEnabled = false;
                // licenseable must be true before Close, because Close raises Window_Closing and
                // Window_Closed, which would otherwise exit the process.
                Constants.licenseable = true;
                Close();
            }
        }

        private void remiveClick(object sender, RoutedEventArgs e)
        {
            this.lictxt.IsEnabled = true;
            this.lickey.IsEnabled = true;
            this.savelic.IsEnabled = true;
            lictxt.Text = "";
            lickey.Text = "";
            RegistryKey HKCU = Registry.CurrentUser;
            RegistryKey software = HKCU.OpenSubKey("Software", true);
            RegistryKey key = software.OpenSubKey("ShowTimePlayer", true);
            // Values are deleted only when the subkey exists and holds some; a missing subkey
            // skips straight on.
            if (key != null && key.ValueCount > 0)
            {
                key.DeleteValue("Name");
                key.DeleteValue("License");
                key.Close();
            }

            // Whether the subkey is removed depends on the value count of Software itself, not of
            // the subkey.
            if (software.ValueCount > 0)
                software.DeleteSubKey("ShowTimePlayer");

            // The saved settings are blanked and persisted too, so the hyperlink handler no longer
            // refills the boxes.
            RALMEFEN.Properties.Settings.Default.licensename = "";
            RALMEFEN.Properties.Settings.Default.license = "";
            RALMEFEN.Properties.Settings.Default.Save();
            Console.WriteLine("NO LICENSE!");
            licinfo.Content = "NO LICENSE PRODUCT FOUND.";
        }

        private void RegisterDemo_Click(object sender, RoutedEventArgs e)
        {
            RALMEFEN.Dialogs.RegisterDemo rd = new RALMEFEN.Dialogs.RegisterDemo();
            rd.Show();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (!Constants.licenseable)
            {
                MessageBox.Show("Please register license");
                Environment.Exit(0);
            }
        }

        private void lictxt_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (lictxtbox)
                lictxt.Text = "";

            lictxtbox = false;
        }

        private void lickey_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (lictxtbox2)
                lickey.Text = "";

            lictxtbox2 = false;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing runs before Closed, so with licenseable still false the process exits here
            // with code 0, and the check in Window_Closed is reached only when this one passed.
            if (!Constants.licenseable)
            {
                MessageBox.Show("Please register license");
                Environment.Exit(0);
            }
        }
    }
}
