/*
 * Gathers every configured input device (the MIDI list, the game-controller list and the single
 * keyboard) and saves or loads them as one XML file under the user's documents folder. Load never
 * throws, and any failure gives an empty set. Save creates the folder when it is missing.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;

namespace JaldeTia.Settings
{
    [Serializable]
    public class InputDevices
    {
        public BindingList<Devices.MidiDev> midiDeviceList { get; set; }

        public BindingList<Devices.JoystickDev> gamepadDeviceList { get; set; }

        public Devices.KeyboardDev keyboardDevice { get; set; }

        public InputDevices()
        {
            midiDeviceList = new BindingList<Devices.MidiDev>();
            gamepadDeviceList = new BindingList<Devices.JoystickDev>();
            keyboardDevice = new Devices.KeyboardDev();
        }

        public static InputDevices Load()
        {
            try
            {
                // The same folder path is built again in Save and in UserSettings, so a change to
                // it must be made in all three places.
                string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My Maxxyz Files", "JaldeTia");                
                if (!Directory.Exists(filePath)){
                    Directory.CreateDirectory(filePath);
                }

                XmlSerializer xmls = new XmlSerializer(typeof(InputDevices));
                using (StreamReader reader = new StreamReader(Path.Combine(filePath, "InputDevices.xml")))
                    return (InputDevices)xmls.Deserialize(reader);
            }
            catch
            {
                // A missing file, a malformed file and a failed folder creation all end here.
                // Callers therefore cannot tell a first run from a damaged file, and the next Save
                // overwrites the damaged file.
                return new InputDevices();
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
            string file = Path.Combine(filePath, "InputDevices.xml");
            XmlSerializer xmls = new XmlSerializer(typeof(InputDevices));

            // A leftover .tmp from an earlier failed save is simply overwritten here.
            using (StreamWriter writer = new StreamWriter(file + ".tmp"))
                xmls.Serialize(writer, this);
            // File.Replace needs an existing target, so the first save moves the temp file into
            // place instead.
            if (File.Exists(file))
                File.Replace(file + ".tmp", file, null);
            else
                File.Move(file + ".tmp", file);
        }
    }
}
