/*
 * Defines the base device, which has only a display name, and the base control, which owns a
 * ControlEvents set and reads or writes its bindings. SetFunction and GetListOfPossibleEvents
 * reach event properties through reflection, so any event name passed in must match a
 * ControlEvents property name exactly. GetButtonFunction and GetFaderFunction pick the binding to
 * run for an incoming button edge or fader move, and return false when nothing is bound.
 */
using System;
using System.Linq;
using SharpDX.DirectInput;
using System.ComponentModel;
using System.Windows.Forms;
using JaldeTia.Settings;
using JaldeTia.Settings.Parameters;


namespace JaldeTia.Settings.Devices
{
    [Serializable]
    public class GenericDev
    {
        public string friendlyName { get; set; }

        public GenericDev()
        {
        }
    }

    [Serializable]
    public class GenericDeviceControl
    {
        [DisplayName("Name")]
        public string controlName { get; set; }

        [Browsable(false)]
        public ControlType controlType { get; set; }
        
        [Browsable(false)]
        public ControlEvents events { get; set; }

        public GenericDeviceControl()
        {
            events = new ControlEvents();
        }

        public override string ToString()
        {
            return controlName;
        }

        public void SetFunction(string eventName, Function func)
        {
            try
            {     
                // A Function named "None" clears the binding instead of storing it. An unknown
                // event name or a null func throws, and the empty catch drops the error, so events
                // stays unchanged.
                if(func.fName != "None") typeof(ControlEvents).GetProperty(eventName).SetValue(events, func);
                else typeof(ControlEvents).GetProperty(eventName).SetValue(events, null);
            }
            catch
            {
            }
        }

        public BindingList<Tuple<String, Function>> GetListOfPossibleEvents(){
            BindingList<Tuple<String, Function>> list = new BindingList<Tuple<String, Function>>();

            // The prefix "OnButton" matches OnButtonDown, OnButtonDown_Shift, OnButtonUp and
            // OnButtonUp_Shift, in that order after sorting. "OnFader" matches only OnFaderMove.
            // An event with no binding is still listed, with a null Function.
            String eventNamePrefix = "On" + controlType.ToString(); //"OnButton", or "OnFader"

            Function f;
            //Find with linq all properties in events object that starts with "On"
            foreach (var p in typeof(ControlEvents).GetProperties().Where(x => x.Name.StartsWith(eventNamePrefix)).OrderBy(x => x.Name))
            {
                f = (Function)p.GetValue(events);

                list.Add(new Tuple<string,Function>(p.Name, f));
            }

            return list;
        }

        public bool GetButtonFunction(bool down, bool shift, out Function func)
        {
            func = null;

            // Shift falls back to the plain bindings only when neither shifted binding exists. If
            // just one shifted binding is set, the other shifted edge returns false and does not
            // fall back to the plain binding.
            if(shift && events.OnButtonDown_Shift == null && events.OnButtonUp_Shift == null)
                shift = false;

            if (down)
            {
                func = shift ? events.OnButtonDown_Shift : events.OnButtonDown;
            }
            else
            {
                func = shift ? events.OnButtonUp_Shift : events.OnButtonUp;
            }

            return func != null;
        }

        public bool GetFaderFunction(out Function function)
        {
            function = null;

            if (events.OnFaderMove == null)
                return false;

            function = events.OnFaderMove;

            return true;
        }

    }
}
