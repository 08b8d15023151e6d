/*
 * Describes a MIDI device by its input and output port names, its options and its list of mapped
 * controls. Controls can be found by name, by the combination of MIDI type, channel and first data
 * byte, or by a bound Function. Each control adds its MIDI address and custom feedback strings to
 * the base event bindings, plus runtime feedback fields that are never written to XML. Lookups
 * report a miss as null or false.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;


namespace JaldeTia.Settings.Devices
{
    [Serializable]
    //MPC MIDI Device based on Generic Device
    public class MidiDev : GenericDev
    {

        public string inputDeviceName { get; set; }

        public string outputDeviceName { get; set; }
	
	    public int deviceSpace { get; set; }

        public int defaultBank { get; set; }

        [DisplayName("MotorizedFaders")]
        public bool motorizedFaders { get; set; }

        [DisplayName("TouchFaders")]
        public bool touchFaders { get; set; }

        public BindingList<MidiDevControl> controls = new BindingList<MidiDevControl>();


        public MidiDev()
        {
        }

        public MidiDev(string friendlyName)
        {
            this.friendlyName = friendlyName;
            // A new device starts with no port chosen ("None" for both ports) and on bank 1.
            this.inputDeviceName = "None";
            this.outputDeviceName = "None";
            this.defaultBank = 1;
        }
    
        public bool GetControlInfo(string controlName, out int channel, out int data1, out int type)
        {
            try
            {
                // First throws when no control has that name. The catch then falls through, so all
                // three outputs are set to 0 and the method returns false.
                MidiDevControl ctrl = controls.First(ct=> ct.controlName == controlName);
                channel = ctrl.controlMidiChannel;
                data1 = ctrl.controlMidiData1;
                type = ctrl.controlMidiType;
                return true;
            }
            catch
            {
            }

            type = channel = data1 = 0;
            return false;
        }

        public MidiDevControl GetControl(string controlName)
        {
            try
            {
               // Unlike the keyboard lookup, this relies on First throwing for a missing name,
               // which the catch turns into null.
               return controls.First(ct => ct.controlName == controlName);
            }
            catch
            {
            }
            return null;
        }

        public MidiDevControl GetControl(int midiType, int channel, int data1)
        {
            try
            {
                // All three fields must match together. For example, type 1, channel 2, data 3
                // finds only a control stored with exactly those values, and only the first such
                // control if there are several.
                return controls.FirstOrDefault(c => (c.controlMidiType == midiType) && (c.controlMidiChannel == channel) && (c.controlMidiData1 == data1));
            }
            catch
            {
            }
            return null;
        }

        public bool ControlExists(string name)
        {
            try
            {
                foreach(var c in controls)
                {
                    if (c.controlName == name)
                        return true;
                }
            }
            catch
            {

            }
            return false;
        }

        public MidiDevControl QueryControl(Function function)
        {
            try
            {
                // Compares by reference against the down, up and fader bindings only. Shifted
                // bindings are not searched, and an equal but separate Function instance does not
                // match.
                var c = controls.First(c1 => (c1.events.OnButtonDown == function) || (c1.events.OnButtonUp == function) || (c1.events.OnFaderMove == function));
                if (c != null)
                    return c;
            }
            catch
            {
            }
            return null;
        }

        public int GetControlCount(bool filter = false, ControlType type = ControlType.Fader)
        {
            // Without filter, every control is counted. With filter, only controls of the given
            // type are counted, and that type is Fader when none is passed.
            if (!filter)
                return controls.Count;

            return controls.Count(c => c.controlType == type);
        }


        public override string ToString()
        {
            return friendlyName;
        }
    }

    [Serializable]
    public class MidiDevControl : GenericDeviceControl
    {
     
        [DisplayName("MidiType")]
        public int controlMidiType { get; set;}
        
        [DisplayName("Channel")]
        public int controlMidiChannel { get; set;}

        [DisplayName("Data")]
        public int controlMidiData1 { get; set;}

        [DisplayName("CustomFeedback")]
        public bool customFeedback { get; set; }

        [DisplayName("CustomFeedbackInit")]
        public String customFeedbackInit { get; set; }

        [DisplayName("CustomFeedbackOn")]
        public String customFeedbackOn { get; set; }

        [DisplayName("CustomFeedbackOff")]
        public String customFeedbackOff { get; set; }

        /***** FEEDBACK ****/
		[XmlIgnore]
        public int latchVal255 = -1;
		/// <summary>
		/// These fields are never saved, so after loading a device, latchVal255 is back at -1 and
		/// the rest hold their type defaults (0, false, DateTime.MinValue).
		/// </summary>
		[XmlIgnore]
		public int lastPhysicalVal255;
		[XmlIgnore]
		public bool latchedBelow;
		
		[XmlIgnore]
		public DateTime lastTouchedTimestamp;
		
		[XmlIgnore]
		public int lastValue127;
        /***** END FEEDBACK ****/

        public MidiDevControl()
        {

        }

    }

}
