/*
 * Holds the keyboard's mapped controls, each identified by a key code, and looks one up by that
 * code.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace JaldeTia.Settings.Devices
{
    [Serializable]
    public class KeyboardDev
    {
        public KeyboardDevControl GetControl(int keyCode)
        {
            try
            {
               // Returns the first control with that key code, or null when none matches. A later
               // entry with the same key code is never returned.
               return controls.FirstOrDefault(c => c.keyCode==keyCode);
            }
            catch
            {
            }
            return null;
        }

        public BindingList<KeyboardDevControl> controls = new BindingList<KeyboardDevControl>();
        
        public KeyboardDev()
        {

        }


    }

    [Serializable]
    public class KeyboardDevControl : GenericDeviceControl
    {
        public int keyCode;

        public KeyboardDevControl()
        {
        }

    }

}
