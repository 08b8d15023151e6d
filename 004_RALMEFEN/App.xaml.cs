using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows;

namespace Sample_BASS
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private static List<CultureInfo> m_Languages = new List<CultureInfo>() { new CultureInfo("en-US"), new CultureInfo("ru-RU") };

        public static List<CultureInfo> Languages
        {
            get { return m_Languages; }
        }

        public static event EventHandler LanguageChanged;

        public static CultureInfo Language
        {
            get { return Thread.CurrentThread.CurrentUICulture; }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                if (value.Equals(Thread.CurrentThread.CurrentUICulture)) return;

                Thread.CurrentThread.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;

                LanguageChanged?.Invoke(Application.Current, new EventArgs());
            }
        }
    }
}
