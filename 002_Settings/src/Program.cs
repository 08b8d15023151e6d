using System;
using System.Drawing;
using System.Windows.Forms;
using JaldeTia.Settings;

static class Program
{
    /// <summary>
    /// One window: the fixture finder, the gamepad devices and a box showing Console output, where
    /// the console event subscribers print their lines.
    /// </summary>
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();

        InputDevices inputDevices = InputDevices.Load();
        Form form = new Form { Text = "Settings", ClientSize = new Size(600, 760), AutoScaleDimensions = new SizeF(6F, 13F), AutoScaleMode = AutoScaleMode.Font, BackColor = Color.Black, ForeColor = Color.White };
        TextBox output = new TextBox { Name = "output", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
        form.Controls.Add(output);
        form.Controls.Add(new FormGamepadDevices(inputDevices) { Dock = DockStyle.Top });
        form.Controls.Add(new FormFixtureFinder { Dock = DockStyle.Top });

        DeviceNotifier notifier = null;
        form.Shown += (s, e) =>
        {
            Console.SetOut(new TextBoxWriter(output));
            new ConsoleConfigSink();
            new ConsoleInputSubscriber();
            new EventFireSink();
            new LogicCueListSink();
            new LogicEventSubscriber();
            new OptionChangedListener();
            new UICueListSink();
            notifier = new DeviceNotifier("Settings", "Gamepad", 1);
        };
        form.FormClosed += (s, e) =>
        {
            notifier?.NotifyDrop();
            inputDevices.Save();
        };
        Application.Run(form);
    }
}
