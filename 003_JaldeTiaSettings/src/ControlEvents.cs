/*
 * Holds the Function bound to each of five control events and reports whether any of them is set.
 * GenericDeviceControl reads and writes these properties by name through reflection.
 */
using System;
using System.Reflection;
using System.Linq;

namespace JaldeTia.Settings
{
    [Serializable]
    public class ControlEvents
    {
        public Function OnButtonDown { get; set; }

        public Function OnButtonUp { get; set; }

        public Function OnFaderMove { get; set; }

        public Function OnButtonDown_Shift { get; set; }

        public Function OnButtonUp_Shift { get; set; }

        public bool HasAnyEvent()
        {
            // Checks every public property of type Function, so a new event property is covered
            // without changing this loop. It returns on the first binding that is not null.
            foreach (var p in typeof(ControlEvents).GetProperties().Where(x => x.PropertyType == typeof(Function)))
            {
                if (p.GetValue(this) != null)
                    return true;
            }

            return false;
        }
    }
}
