/*
 * Describes a game controller by its DirectInput instance GUID and its list of mapped controls,
 * and builds a button control from a DirectInput object description. JoystickHandle matches a
 * changed button to a control here by controlType Button and controlNumber.
 */
using System;
using SharpDX.DirectInput;
using System.ComponentModel;


namespace JaldeTia.Settings.Devices
{
    [Serializable]
    public class JoystickDev : GenericDev
    {
        public string inputDeviceName { get; set; }
	
	    public System.Guid deviceGuid { get; set; }
           
        public BindingList<JoystickDevControl> controls = new BindingList<JoystickDevControl>();


        public JoystickDev()
        {
        }

        public JoystickDev(string friendlyName)
        {
            this.friendlyName = friendlyName;
            this.deviceGuid  = Guid.Empty;
        }

        public override string ToString()
        {
            return friendlyName;
        }

    }

    [Serializable]
    public class JoystickDevControl : GenericDeviceControl
    {

        public int controlNumber { get; set; }

        public string originalObjectName { get; set; }
        
        public JoystickDevControl()
        {

        }


        public JoystickDevControl(SharpDX.DirectInput.DeviceObjectInstance obj)
        {
            // Only Button and PushButton objects are accepted. Any other flag value throws, so
            // callers must filter objects before building a control.
            switch(obj.ObjectId.Flags)
            {
                case DeviceObjectTypeFlags.Button:
                case DeviceObjectTypeFlags.PushButton:
                    controlType = ControlType.Button;
                    // Null characters are stripped from the name that DirectInput reports.
                    originalObjectName = obj.Name.Replace("\0","");
                    controlNumber = obj.ObjectId.InstanceNumber;
                    // Names are one-based and zero-padded: instance number 0 gives "Button01", and
                    // instance number 11 gives "Button12".
                    controlName = controlType.ToString() + (controlNumber+1).ToString("00");
                    break;
                default:
                    throw new Exception();
            }
        }

    }
}
