/*
 * Keeps application-wide user options in one shared instance backed by an XML file in the same
 * folder as the device settings. Instance loads on first access and never reloads, so changes live
 * only in memory until Save is called. MidiAutoconnect is the only option that raises a change
 * event.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace JaldeTia.Settings
{
    [Serializable]
    public class UserSettings
    {
        private static UserSettings instance;

        public static UserSettings Instance
        {
            get
            {
                // The first read loads from disk, or falls back to defaults if loading fails.
                // Every later read returns that same object.
                if (instance == null)
                    instance = Load();
                return instance;
            }
        }

        public string RegEmail = "";
        public string RegKey = "";

        private bool _midiAutoconnect;

        public int PTSensitivity = 60;

        public bool FKeyAutoEnable;
        public bool MaxExtMIDIServiceDisableCheck;
        public bool MaxExtMIDIServiceAutoStop;
        public bool StartMinimized;

        /// <summary>
        /// One serializer instance serves both Load and Save.
        /// </summary>
        private static readonly XmlSerializer serial =
            new XmlSerializer(typeof(UserSettings));

        private UserSettings()
        {
        }

        public bool MidiAutoconnect
        {
            get
            {
                return _midiAutoconnect;
            }
            set
            {
                // The event fires only on a real change, so setting the current value again does
                // nothing.
                if (value != _midiAutoconnect)
                {
                    _midiAutoconnect = value;
                    // The sender passed is the new value as a boxed bool, not this object, so
                    // handlers read the setting from sender.
                    if (MidiAutoconnectChanged != null)
                        MidiAutoconnectChanged(MidiAutoconnect, EventArgs.Empty);
                }
                else
                    _midiAutoconnect = value;
            }
        }

        public event EventHandler MidiAutoconnectChanged;

        private static UserSettings Load()
        {
            try
            {
                string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My Maxxyz Files", "JaldeTia");
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                
                using (StreamReader reader = new StreamReader(Path.Combine(filePath, "UserSettings.xml")))
                    return (UserSettings)serial.Deserialize(reader);
            }
            catch
            {
                // Any read failure, including a first run with no file, yields the defaults:
                // PTSensitivity 60, empty strings and false flags.
                return new UserSettings();
            }
        }

        public void Save()
        {
            string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My Maxxyz Files", "JaldeTia");
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }

            // Written to a temporary file that then replaces the old one, so a failed save leaves
            // the old file whole; the error reaches the caller.
            string file = Path.Combine(filePath, "UserSettings.xml");
            using (StreamWriter writer = new StreamWriter(file + ".tmp"))
                serial.Serialize(writer, this);
            // File.Replace needs an existing target, so the first save moves the temp file into
            // place instead.
            if (File.Exists(file))
                File.Replace(file + ".tmp", file, null);
            else
                File.Move(file + ".tmp", file);
        }
    }
}
