using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JaldeTia.Settings;
using JaldeTia.Settings.Devices;
using JaldeTia.Settings.Parameters;
using SharpDX.DirectInput;
using Xunit;

public class JaldeTiaSettingsTests
{
    // HOME (Mono's Personal folder) is set to a temporary folder by Tests.runsettings.
    static string SettingsFile(string name)
    {
        string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        Assert.Contains("showcontrol-test-home", personal);
        string file = Path.Combine(personal, "My Maxxyz Files", "JaldeTia", name);
        if (File.Exists(file))
            File.Delete(file);
        return file;
    }

    class TextParams : IParameters
    {
        public string Address { get; set; }
        public override Type GetParameterType() { return typeof(TextParams); }
    }

    public class Built { public static int Count; public Built() { Count++; } }

    static MidiDev Midi(out Function f)
    {
        var dev = new MidiDev("X-Touch");
        dev.controls.Add(new MidiDevControl { controlName = "Fader1", controlType = ControlType.Fader, controlMidiType = 176, controlMidiData1 = 7 });
        var b = new MidiDevControl { controlName = "Btn1", controlType = ControlType.Button, controlMidiType = 144, controlMidiChannel = 2, controlMidiData1 = 60 };
        f = new Function("GoToBank", false, new GoToBankParameters { BankNumber = 7 }, null);
        b.SetFunction("OnButtonDown", f);
        dev.controls.Add(b);
        return dev;
    }

    [Fact]
    public void InputDevices_SaveLoad_AndMissingOrBrokenFileGivesEmpty()
    {
        string file = SettingsFile("InputDevices.xml");
        Assert.Empty(InputDevices.Load().midiDeviceList);

        var devices = new InputDevices();
        devices.midiDeviceList.Add(Midi(out _));
        devices.keyboardDevice.controls.Add(new KeyboardDevControl { controlName = "F5", keyCode = 116 });
        devices.Save();
        var loaded = InputDevices.Load();
        var ctrl = loaded.midiDeviceList.Single().GetControl(144, 2, 60);
        Assert.Equal("GoToBank", ctrl.events.OnButtonDown.fName);
        Assert.Equal(7, ((GoToBankParameters)ctrl.events.OnButtonDown.fParameters.Value).BankNumber);
        Assert.Equal("F5", loaded.keyboardDevice.GetControl(116).controlName);

        File.WriteAllText(file, "<InputDevices><midiDeviceList>");
        Assert.Empty(InputDevices.Load().midiDeviceList);
        devices.Save();
        Assert.Single(InputDevices.Load().midiDeviceList);

        // A save that fails (the test's TextParams is private, so it cannot be written) says so and leaves the file whole.
        devices.midiDeviceList[0].controls[1].SetFunction("OnButtonUp", new Function("Osc", false, new TextParams(), null));
        Assert.Throws<InvalidOperationException>(() => devices.Save());
        Assert.Single(InputDevices.Load().midiDeviceList);

        // A parameters type attribute naming a type that is no IParameters is refused before it is built.
        File.WriteAllText(file, File.ReadAllText(file).Replace(typeof(GoToBankParameters).AssemblyQualifiedName, typeof(Built).AssemblyQualifiedName).Replace("GoToBankParameters>", "Built>"));
        Assert.Empty(InputDevices.Load().midiDeviceList);
        Assert.Equal(0, Built.Count);
    }

    [Fact]
    public void UserSettings_DefaultsSaveLoad_AndChangeEventOnlyOnRealChange()
    {
        string file = SettingsFile("UserSettings.xml");
        var load = typeof(UserSettings).GetMethod("Load", BindingFlags.NonPublic | BindingFlags.Static);
        var s = (UserSettings)load.Invoke(null, null);
        Assert.Equal(60, s.PTSensitivity);
        Assert.False(s.MidiAutoconnect);

        int changes = 0;
        s.MidiAutoconnectChanged += (o, e) => changes++;
        s.MidiAutoconnect = true;
        s.MidiAutoconnect = true;
        Assert.Equal(1, changes);
        s.PTSensitivity = 75;
        s.Save();
        var fresh = (UserSettings)load.Invoke(null, null);
        Assert.Equal(75, fresh.PTSensitivity);
        Assert.True(fresh.MidiAutoconnect);

        File.WriteAllText(file, "<UserSettings>");
        Assert.Equal(60, ((UserSettings)load.Invoke(null, null)).PTSensitivity);
        fresh.Save();
        Assert.Equal(75, ((UserSettings)load.Invoke(null, null)).PTSensitivity);
    }

    [Fact]
    public void Function_ToString()
    {
        Assert.Equal("", new Function("None", false, new TextParams(), null).ToString());
        Assert.Equal("Go", new Function("Go", false, null, null).ToString());
        Assert.Equal("Osc(\"/go\")", new Function("Osc", false, new TextParams { Address = "/go" }, null).ToString());
        Assert.Equal("GoToBank(3)", new Function("GoToBank", false, new GoToBankParameters { BankNumber = 3 }, null).ToString());
    }

    [Fact]
    public void GenericDeviceControl_Functions()
    {
        var c = new GenericDeviceControl { controlType = ControlType.Button };
        var down = new Function("Go", false, null, null);
        c.SetFunction("OnButtonDown", down);
        c.SetFunction("NoSuchEvent", down);
        Assert.Equal(new[] { "OnButtonDown", "OnButtonDown_Shift", "OnButtonUp", "OnButtonUp_Shift" }, c.GetListOfPossibleEvents().Select(t => t.Item1));
        Assert.Same(down, c.GetListOfPossibleEvents()[0].Item2);

        Assert.True(c.GetButtonFunction(true, true, out var f));   // no shifted events: falls back
        Assert.Same(down, f);
        Assert.False(c.GetButtonFunction(false, false, out f));
        c.SetFunction("OnButtonUp_Shift", new Function("Back", false, null, null));
        Assert.False(c.GetButtonFunction(true, true, out f));
        Assert.True(c.GetButtonFunction(false, true, out f));
        Assert.Equal("Back", f.fName);

        c.SetFunction("OnButtonDown", new Function("None", false, null, null));
        Assert.Null(c.events.OnButtonDown);

        c.controlType = ControlType.Fader;
        Assert.Equal("OnFaderMove", c.GetListOfPossibleEvents().Single().Item1);
        Assert.False(c.GetFaderFunction(out f));
        c.SetFunction("OnFaderMove", down);
        Assert.True(c.GetFaderFunction(out f));
        Assert.Same(down, f);
        c.controlType = ControlType.Axe;
        Assert.Empty(c.GetListOfPossibleEvents());
    }

    [Fact]
    public void MidiDev_And_KeyboardDev_Lookups()
    {
        var dev = Midi(out var f);
        Assert.True(dev.GetControlInfo("Btn1", out int ch, out int d1, out int type));
        Assert.Equal((2, 60, 144), (ch, d1, type));
        Assert.False(dev.GetControlInfo("Nope", out ch, out d1, out type));
        Assert.Equal((0, 0, 0), (ch, d1, type));
        Assert.Equal("Fader1", dev.GetControl("Fader1").controlName);
        Assert.Null(dev.GetControl("Nope"));
        Assert.Equal("Fader1", dev.GetControl(176, 0, 7).controlName);
        Assert.Null(dev.GetControl(176, 1, 7));
        Assert.Equal("Btn1", dev.QueryControl(f).controlName);
        Assert.Null(dev.QueryControl(new Function("GoToBank", false, null, null)));
        Assert.True(dev.ControlExists("Btn1"));
        Assert.False(dev.ControlExists("Nope"));
        Assert.Equal(2, dev.GetControlCount());
        Assert.Equal(1, dev.GetControlCount(true, ControlType.Fader));

        var kb = new KeyboardDev();
        kb.controls.Add(new KeyboardDevControl { controlName = "A", keyCode = 65 });
        Assert.Equal("A", kb.GetControl(65).controlName);
        Assert.Null(kb.GetControl(66));
    }

    [Fact]
    public void Parameters_RangesHintsAndCopy()
    {
        var bank = new GoToBankParameters { BankNumber = 500 };
        bank.BankNumber = 0;
        bank.NextParameterHint();
        Assert.Equal(500, bank.BankNumber);

        var p = new GenericButtonParameters { PlaybackNumber = 3, Behaviour = BehaviourType.Hold };
        string seq = "";
        for (int i = 0; i < 3; i++, p.NextParameterHint())
            seq += p.PlaybackNumber + "" + p.Behaviour + " ";
        Assert.Equal("3Hold 3Release 4Hold ", seq);
        p.Behaviour = BehaviourType.Click;
        p.PlaybackNumber = 10;
        p.NextParameterHint();
        Assert.Equal(10, p.PlaybackNumber);
        var m = new ModifierKeyParameters { Behaviour = BehaviourType.Release };
        m.NextParameterHint();
        Assert.Equal(BehaviourType.Hold, m.Behaviour);

        var dest = new GenericButtonParameters();
        IParameters.CopyParams(new GoToBankParameters(), dest);
        IParameters.CopyParams(null, dest);
        Assert.Equal(1, dest.PlaybackNumber);
        IParameters.CopyParams(p, dest);
        Assert.Equal((10, BehaviourType.Click), (dest.PlaybackNumber, dest.Behaviour));
    }

    [Fact]
    public void ObjectCopier_ClonesSerializable_RefusesOthers()
    {
        var copy = ObjectCopier.Clone(new GoToBankParameters { BankNumber = 9 });
        Assert.Equal(9, copy.BankNumber);
        Assert.Equal(new[] { "Fader1", "Btn1" }, ObjectCopier.Clone(Midi(out _)).controls.Select(c => c.controlName));
        Assert.Throws<ArgumentException>(() => ObjectCopier.Clone(new TextParams()));
    }

    [Fact]
    public void PropertySorter_OrdersByPropertyOrder()
    {
        var names = new PropertySorter().GetProperties(null, new GenericButtonParameters(), null).Cast<PropertyDescriptor>().Select(d => d.Name).ToArray();
        Assert.Equal(new[] { "BankNumber", "PlaybackNumber", "Behaviour" }, names.Skip(4));
    }

    [Fact]
    public void JoystickHandle_RaisesControlChangedOnButtonChange()
    {
        var pad = new DeviceInstance { InstanceName = "Pad", Buttons = new bool[4] };
        DirectInput.Attached.Add(pad);
        Assert.Contains(JoystickHandle.GetJoysticks(), d => d.InstanceGuid == pad.InstanceGuid);
        var dev = new JoystickDev("Pad");
        var handle = new JoystickHandle(pad.InstanceGuid, dev);
        foreach (var o in handle.joystick.GetObjects())
            dev.controls.Add(new JoystickDevControl(o));
        Assert.Equal("Pad", handle.ToString());

        JoystickControlChangedEventArgs changed = null;
        handle.ControlChanged += (h, e) => changed = e;
        handle.StartAcquiring();
        // The polling timer's Tick, raised as the message loop raises it (Mono's loop does not tick it reliably).
        object timer = typeof(JoystickHandle).GetField("joystickTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handle);
        Action tick = () => typeof(System.Windows.Forms.Timer).GetMethod("OnTick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(timer, new object[] { EventArgs.Empty });
        tick();
        Assert.Null(changed);
        pad.Buttons[2] = true;
        tick();
        Assert.NotNull(changed);
        handle.StopAcquiring();
        Assert.Equal((2, true, "Button03"), (changed.buttonId, changed.pressed, changed.control.controlName));
    }
}
