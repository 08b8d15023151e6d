using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using ConsoleEventsLib;
using CueListEventsLib;
using EventHandlerLib;
using JaldeTia.Settings;
using JaldeTia.Settings.Devices;
using JaldeTia.Settings.Parameters;
using SharpDX.DirectInput;
using SynchronizationEventsLib;
using Xunit;

// Mono's WinForms is not safe for two UI threads at once: test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Part 002 driven through its controls as a user would (needs a display: xvfb-run).
public class SettingsTests
{
    static T Find<T>(Control root, string name) where T : Control => (T)root.Controls.Find(name, true).Single();

    static void Click(Control button) => ((Button)button.Controls[0]).PerformClick();

    static bool Pump(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++) { Application.DoEvents(); Thread.Sleep(10); }
        return done();
    }

    static Form Host(Control c)
    {
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        var form = new Form { Width = 800, Height = 600 };
        form.Controls.Add(c);
        form.Show();
        Application.DoEvents();
        return form;
    }

    static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));

    // Answers the next device profile dialog as a user would: types the path, presses Save/Open.
    static void AnswerFileDialog(string path)
    {
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            var dlg = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Text.EndsWith("Device Profile"));
            if (dlg == null) return;
            timer.Stop();
            All(dlg).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            All(dlg).OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
        };
        timer.Start();
    }

    static void Write(string dir, string file, string xml)
    {
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, file), xml);
    }

    static string Channels(params string[] ids) =>
        "<Fixture><Protocol name=\"DMX-512\">" + string.Concat(ids.Select((id, i) => $"<Channel offset=\"{i}\" ID=\"{id}\"/>")) + "</Protocol></Fixture>";

    [Fact]
    public void FixtureFinder_SearchFiltersByChannelsAndListsTheSelectedMatch()
    {
        // Mono's CommonApplicationData is always /usr/share: link the library folder there to a
        // temporary one for the test. MONO_IOMAP=all (Tests.runsettings) reads its backslashes.
        string link = "/usr/share/Martin Professional";
        Assert.False(Directory.Exists(link), link + " exists already");
        string lib = Path.Combine(Path.GetTempPath(), "h2-fixtures-" + Guid.NewGuid().ToString("N"));
        string fixA = Path.Combine(lib, "FixtureLibrary", "ManA", "FixA");
        Write(fixA, "FixA.xml", Channels("Intensity", "Pan", "Tilt"));
        Write(fixA, "Personalities.xml", "<Personalities><Category><Mode name=\"Standard\"></Mode><Mode name=\"Basic\">basic.xslt</Mode></Category></Personalities>");
        Write(fixA, "basic.xslt", "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">"
            + "<xsl:template match=\"@*|node()\"><xsl:copy><xsl:apply-templates select=\"@*|node()\"/></xsl:copy></xsl:template>"
            + "<xsl:template match=\"Channel[@offset='2']\"/></xsl:stylesheet>");
        Write(Path.Combine(lib, "FixtureLibrary", "ManB", "FixB"), "FixB.xml", Channels("Intensity", "Strobe"));
        foreach (string man in new[] { "ManA", "ManB" })   // a bad fixture in each: the walk goes on past it
            Write(Path.Combine(lib, "FixtureLibrary", man, "Bad"), "Personalities.xml", "<Personalities>");
        Process.Start("ln", $"-s \"{lib}\" \"{link}\"").WaitForExit();
        try
        {
            var finder = new FormFixtureFinder();
            using (Host(finder))
            {
                var count = Find<JaldeTia.Controls.NumberUpDown>(finder, "numberUpDown1");
                var grid = Find<DataGridView>(finder, "dataGridView1");
                var results = Find<ListBox>(finder, "listBox1");
                Func<string[]> search = () =>
                {
                    Click(Find<Control>(finder, "optionButton1"));
                    Assert.True(Pump(() => Find<Control>(finder, "optionButton1").Text == "Search"));
                    return results.Items.Cast<object>().Select(r => r.ToString()).OrderBy(r => r).ToArray();
                };

                count.Value = 2;
                Assert.Equal(new[] { "1", "2" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value.ToString()));
                Assert.Equal(new[] { "FixA (Basic)", "FixB" }, search());
                Assert.Equal("Done! Found 2 fixtures.", Find<Label>(finder, "resultLabel").Text);
                grid.Rows[1].Cells[1].Value = "Strobe";
                Assert.Equal(new[] { "FixB" }, search());
                count.Value = 3;
                grid.Rows[1].Cells[1].Value = "--ANY--";
                Assert.Equal(new[] { "FixA (Standard)" }, search());
                count.Value = 2;
                Assert.Equal(new[] { "FixA (Basic)", "FixB" }, search());

                results.SelectedIndex = results.Items.Cast<FixtureInfo>().ToList().FindIndex(r => r.variation == "Basic");
                Assert.Equal(new[] { "1. Intensity", "2. Pan" }, Find<ListBox>(finder, "listBox2").Items.Cast<string>());
            }
        }
        finally
        {
            File.Delete(link);
            Directory.Delete(lib, true);
        }
    }

    [Fact]
    public void GamepadDevices_NewRenameChooseControllerBackupAndLoad()
    {
        DirectInput.Attached.Add(new DeviceInstance { InstanceName = "TestPad", Buttons = new bool[3] });
        var devices = new InputDevices();
        var view = new FormGamepadDevices(devices);
        using (Host(view))
        {
            var name = Find<TextBox>(view, "textBox1");
            var grid = Find<JaldeTia.Controls.TSGrid>(view, "tsGrid1").DataGridView;
            Assert.Equal(new[] { "friendlyName" }, grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name));
            Click(Find<Control>(view, "btn_add"));
            Click(Find<Control>(view, "btn_add"));
            Assert.Equal(new[] { "New", "New1" }, devices.gamepadDeviceList.Select(d => d.friendlyName));

            name.Text = "New";
            Assert.Equal(System.Drawing.Color.Red, name.BackColor);
            name.Text = "";
            Assert.Equal(System.Drawing.Color.Red, name.BackColor);
            Assert.Equal("New1", devices.gamepadDeviceList[1].friendlyName);
            name.Text = "Pad";
            Assert.Equal("Pad", devices.gamepadDeviceList[1].friendlyName);

            var combo = Find<ComboBox>(view, "combo_in");
            combo.SelectedIndex = combo.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "TestPad");
            var pad = devices.gamepadDeviceList[1];
            Assert.Equal("TestPad", pad.inputDeviceName);
            Assert.Equal(new[] { "Button01", "Button02", "Button03" }, pad.controls.Select(c => c.controlName));

            string file = Path.Combine(Path.GetTempPath(), "h2-" + Guid.NewGuid().ToString("N") + ".joystickdev");
            AnswerFileDialog(file);
            Click(Find<Control>(view, "btn_save"));
            AnswerFileDialog(file);
            Click(Find<Control>(view, "btn_load"));
            File.Delete(file);
            var loaded = devices.gamepadDeviceList.Last();
            Assert.Equal(3, devices.gamepadDeviceList.Count);
            Assert.Equal("Pad1", loaded.friendlyName);
            Assert.Equal(new[] { "Button01", "Button02", "Button03" }, loaded.controls.Select(c => c.controlName));

            Click(Find<Control>(view, "btn_del"));
            Assert.Equal(new[] { "New", "Pad1" }, devices.gamepadDeviceList.Select(d => d.friendlyName));

            combo.SelectedIndex = 0;   // "None"
            Assert.Equal((Guid.Empty, 0), (loaded.deviceGuid, loaded.controls.Count));
            grid.CurrentCell = grid.Rows[0].Cells["friendlyName"];   // the user picks "New", the first row
            Click(Find<Control>(view, "btn_del"));
            Click(Find<Control>(view, "btn_del"));
            Assert.Equal(0, grid.RowCount);
            Assert.False(name.Enabled || combo.Enabled);
            Click(Find<Control>(view, "btn_add"));
            Assert.Equal("New", devices.gamepadDeviceList.Single().friendlyName);
        }
    }

    [Fact]
    public void AssignFunctions_ChosenFunctionIsTheControlsButtonFunction()
    {
        var dev = new JoystickDev("Pad");
        var control = new JoystickDevControl { controlName = "Button01", controlType = ControlType.Button };
        dev.controls.Add(control);
        using (var form = new FormAssignFunctions(dev))
        {
            form.Show();
            var events = Find<ListBox>(form, "list_events");
            var function = Find<ComboBox>(form, "combo_function");
            events.SelectedIndex = 0;
            function.SelectedItem = "GoToBank";
            ((GoToBankParameters)Find<PropertyGrid>(form, "propertyGrid1").SelectedObject).BankNumber = 5;

            Assert.True(control.GetButtonFunction(true, false, out Function f));
            Assert.Equal("GoToBank", f.fName);
            Assert.Equal(5, ((GoToBankParameters)f.fParameters.Value).BankNumber);
            Assert.False(control.GetButtonFunction(false, false, out _));

            function.SelectedItem = "None";
            Assert.False(control.GetButtonFunction(true, false, out _));
        }
    }

    class DeviceRecorder : IConsoleConfig
    {
        public List<XElement> Sent = new List<XElement>();
        public void NotifyDevice(string deviceType, string deviceData)
        {
            var x = XElement.Parse(deviceData);
            x.SetAttributeValue("sentType", deviceType);
            Sent.Add(x);
        }
    }

    [Fact]
    public void ConsoleEvents_EachSubscriberPrintsWhenItsEventFires()
    {
        var output = new StringWriter();
        var old = Console.Out;
        Console.SetOut(output);
        try
        {
            new ConsoleConfigSink(); new ConsoleInputSubscriber(); new EventFireSink(); new LogicCueListSink();
            new LogicEventSubscriber(); new OptionChangedListener(); new UICueListSink();

            var console = new ConsoleInputEventClass();
            console.NotifyDevice("Gamepad", "<Device/>");
            console.NotifyButton(1, "b");
            console.NotifySlider(2, "slider data");
            console.NotifyGuiEvent("not subscribed");
            new EventHandlerClass().FireEvent(Guid.Empty, "M", null, null);
            string reason = "r", source = "s", hints = "h";
            new CueListEventClass().CueListResynch(ref reason, ref hints);
            new CueListEventClass().CueListRefresh(ref reason, ref source, ref hints);
            new SynchronizationEventClass().Resynch("me", "all", "load", "desk");
            new SynchronizationEventClass().OptionChanged("Console/Options", "Speed", 3);
        }
        finally
        {
            Console.SetOut(old);
        }
        string text = output.ToString();
        foreach (var line in new[] { "------ MyConsoleConfig/NotifyDevice", "------ MyConsoleInput/NotifyButton", "------ MyConsoleInput/NotifySlider\nslider data",
            "------ MyEventHandler/FireEvent", "------ MyLogicCueListEvent/CueListResynch", "------ MyUICueListEvent/CueListRefresh",
            "ILogicEvent2", "owner: me", "scope: all", "event: load", "source: desk", "OptionChanged", "path: Console/Options", "name: Speed", "value: 3" })
            Assert.Contains(line, text);
        Assert.DoesNotContain("NotifyGuiEvent", text);
    }

    [Fact]
    public void DeviceNotifier_SendsAddThenDrop()
    {
        var recorder = new DeviceRecorder();
        EventRegistry.Subscribe("test", typeof(IConsoleConfig), "NotifyDevice", "", recorder);
        new DeviceNotifier("Pad", "Gamepad", 3).NotifyDrop();
        Assert.Equal(new[] { "Add", "Drop" }, recorder.Sent.Select(x => (string)x.Attribute("event")));
        foreach (var x in recorder.Sent)
            Assert.Equal(("Gamepad", "Gamepad", "Pad", "3", "3"), ((string)x.Attribute("sentType"), (string)x.Attribute("type"), (string)x.Attribute("label"), (string)x.Attribute("deviceSpace"), (string)x.Attribute("switchID")));
    }
}
