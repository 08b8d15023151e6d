// Stand-in for midi-dot-net's Midi.InputDevice: a MIDI input port; no MIDI driver is reached, so no device is installed.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Midi
{
    public class InputDevice
    {
        private static List<InputDevice> installedDevices = new List<InputDevice>();

        public string Name { get; private set; }

        public static ReadOnlyCollection<InputDevice> InstalledDevices
        {
            get { return installedDevices.AsReadOnly(); }
        }

        public static void RefreshInstalledDevices()
        {
            installedDevices = new List<InputDevice>();
        }
    }
}
