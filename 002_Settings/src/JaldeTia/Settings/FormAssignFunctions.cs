using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JaldeTia.Settings.Devices;
using JaldeTia.Settings.Parameters;

namespace JaldeTia.Settings
{
    /// <summary>
    /// Assigns a Function to each event of the device's controls. The functions are the parameter
    /// classes of JaldeTia.Settings.Parameters (GoToBankParameters gives GoToBank), plus None.
    /// </summary>
    public class FormAssignFunctions : Form
    {
        private JoystickDev dev;
        private Dictionary<string, Type> functions = new Dictionary<string, Type>();
        private List<Tuple<string, Function>> events = new List<Tuple<string, Function>>();
        private bool updating;

        private ListBox list_controls = new ListBox { Name = "list_controls", Dock = DockStyle.Left, Width = 150, IntegralHeight = false };
        private ListBox list_events = new ListBox { Name = "list_events", Dock = DockStyle.Top, Height = 90, IntegralHeight = false };
        private ComboBox combo_function = new ComboBox { Name = "combo_function", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private PropertyGrid propertyGrid1 = new PropertyGrid { Name = "propertyGrid1", Dock = DockStyle.Fill, ToolbarVisible = false };

        public FormAssignFunctions(JoystickDev dev)
        {
            this.dev = dev;
            Text = "Function Assignments: " + dev.friendlyName;
            Size = new Size(600, 400);
            StartPosition = FormStartPosition.CenterParent;

            Panel right = new Panel { Dock = DockStyle.Fill };
            right.Controls.Add(propertyGrid1);
            right.Controls.Add(combo_function);
            right.Controls.Add(list_events);
            Controls.Add(right);
            Controls.Add(list_controls);

            combo_function.Items.Add("None");
            foreach (Type t in typeof(IParameters).Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(IParameters))).OrderBy(x => x.Name))
            {
                string name = t.Name.EndsWith("Parameters") ? t.Name.Substring(0, t.Name.Length - "Parameters".Length) : t.Name;
                functions[name] = t;
                combo_function.Items.Add(name);
            }

            list_controls.SelectedIndexChanged += (s, e) => FillEvents(0);
            list_events.SelectedIndexChanged += list_events_SelectedIndexChanged;
            combo_function.SelectedIndexChanged += combo_function_SelectedIndexChanged;

            foreach (JoystickDevControl control in dev.controls)
                list_controls.Items.Add(control);
            if (list_controls.Items.Count > 0)
                list_controls.SelectedIndex = 0;
        }

        private GenericDeviceControl SelectedControl => (GenericDeviceControl)list_controls.SelectedItem;

        private void FillEvents(int index)
        {
            list_events.Items.Clear();
            if (SelectedControl == null)
                return;
            events = SelectedControl.GetListOfPossibleEvents().ToList();
            foreach (var item in events)
                list_events.Items.Add(item.Item1 + ": " + (item.Item2 == null ? "None" : item.Item2.fName));
            if (index < list_events.Items.Count)
                list_events.SelectedIndex = index;
        }

        private Tuple<string, Function> SelectedEvent => list_events.SelectedIndex < 0 ? null : events[list_events.SelectedIndex];

        private void list_events_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = SelectedEvent;
            updating = true;
            combo_function.SelectedItem = item?.Item2 == null ? "None" : item.Item2.fName;
            updating = false;
            propertyGrid1.SelectedObject = item?.Item2?.fParameters?.Value;
        }

        private void combo_function_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = SelectedEvent;
            if (updating || item == null)
                return;

            string name = (string)combo_function.SelectedItem;
            Function func = name == "None"
                ? new Function(name, false, null, null)
                : new Function(name, SelectedControl.controlType == ControlType.Fader, (IParameters)Activator.CreateInstance(functions[name]), null);
            SelectedControl.SetFunction(item.Item1, func);
            FillEvents(list_events.SelectedIndex);
        }
    }
}
