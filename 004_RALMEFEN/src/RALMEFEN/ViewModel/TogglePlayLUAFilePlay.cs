/*
 * A WPF button that runs a Lua script file through the shared LUAEngine each time it is clicked.
 * Button_Toggle_Click looks up the LuaFileData entries whose Name equals the button's Tag and
 * passes each entry's Path to on_click(string). on_click escapes the path into an ExecFile("...")
 * command string and hands it to _lua.LuaCmd. That branch leaves buttonState at START, so the
 * glyph does not change and every click runs the file again; the popup's OK and NO buttons
 * re-raise Click and take the same path.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using static RALMEFEN.Tabs.History;
using static RALMEFEN.Tabs.OnyxCollection;
using static RALMEFEN.Tabs.OSCcollection;


namespace RALMEFEN.ViewModel
{
    public class TogglePlayLUAFilePlay : Button
    {
        private StateType buttonState = StateType.START;
        public Popup MyPopUp;
        /// <summary>
        /// Taken from LuaEngine.LUAEngine.Instance when the button is created, since field
        /// initializers run before the constructor body.
        /// </summary>
        private LuaEngine.LUAEngine _lua = LuaEngine.LUAEngine.Instance._lua;

        public TogglePlayLUAFilePlay()
        {
            // MyPopUp is created here and must exist before the IsVisibleChanged subscription
            // below.
            ini_popup();
            MyPopUp.IsVisibleChanged += new DependencyPropertyChangedEventHandler(this.MyPopUp_IsVisibleChanged);
            this.Click += new RoutedEventHandler(this.Button_Toggle_Click);
            set_text();

        }

        private void set_text()
        {
            switch (this.buttonState)
            {

                case StateType.START:
                    this.FontFamily = new FontFamily("Segoe MDL2 Assets");
                    this.Height = 30;
                    this.Width = 40;
                    this.FontSize = 25;
                    this.Content = "\xECCA";
                    System.Drawing.Color c_bg = System.Drawing.ColorTranslator.FromHtml("#FF393939");
                    System.Drawing.Color c_fg = System.Drawing.ColorTranslator.FromHtml("#FFFFFFFF");
                    this.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(c_bg.A, c_bg.R, c_bg.G, c_bg.B));
                    this.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(c_fg.A, c_fg.R, c_fg.G, c_fg.B));
                    break;
                // Only the glyph changes, and the colours from START stay.
                case StateType.STOP:
                    this.FontFamily = new FontFamily("Segoe MDL2 Assets");
                    this.Height = 30;
                    this.Width = 40;
                    this.FontSize = 25;
                    this.Content = "\xECCB";
                    break;
            }
        }

        /// <summary>
        /// START sends Data1 and moves to STOP, and STOP sends Data2 and returns to START.
        /// </summary>
        private void on_click(OSCcollectionDataObject tag)
        {
            Debug.WriteLine("CLICK");
            switch (this.buttonState)
            {
                case StateType.START:
                    SendNoteOn(tag, true);
                    this.buttonState = StateType.STOP;
                    break;
                case StateType.STOP:
                    SendNoteOn(tag, false);
                    this.buttonState = StateType.START;
                    break;
            }
            set_text();

        }

        /// <summary>
        /// The tag argument is the script entry's file path.
        /// </summary>
        private void on_click(string tag)
        {
            Debug.WriteLine("RUN LUAFile:" + this.Tag?.ToString());
            switch (this.buttonState)
            {
                case StateType.START:
                    // Backslashes are doubled before quotes are escaped, because the reverse order
                    // would also double the backslash placed in front of each quote. E.g. C:\a"b
                    // becomes ExecFile("C:\\a\"b"), which Lua reads back as the original path.
                    String cmd = "ExecFile(\"" + tag.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\")";
                    _lua.LuaCmd(cmd);
                    // The state stays at START, so this path never reaches STOP and the run branch
                    // repeats on every click.
                    this.buttonState = StateType.START;
                    break;
                // Reached only when buttonState is STOP, which the OSC overload can set; it resets
                // to START without running anything.
                case StateType.STOP:
                   
                    this.buttonState = StateType.START;
                    break;
            }
            set_text();
        }

        /// <summary>
        /// Builds the hidden OK and NO popup centred on this button.
        /// </summary>
        void ini_popup()
        {
            StackPanel panel;
            Button buttonA = new Button();
            buttonA.Content = "OK";
            buttonA.Click += _btnA_Click;
            Button buttonB = new Button();
            buttonB.Content = "NO";
            buttonB.Click += _btnB_Click;
            panel = new StackPanel();
            panel.Orientation = System.Windows.Controls.Orientation.Horizontal;
            panel.Children.Add(buttonA);
            panel.Children.Add(buttonB);
            this.MyPopUp = new Popup();
            this.MyPopUp.Child = panel;
            this.MyPopUp.Placement = System.Windows.Controls.Primitives.PlacementMode.Center;
            this.MyPopUp.PlacementTarget = this;
            this.MyPopUp.PopupAnimation = PopupAnimation.Slide;
            this.MyPopUp.Visibility = Visibility.Hidden;

        }


        /// <summary>
        /// Options is indexed by SelectedOption as is; Data1 is sent when switching on and Data2
        /// when switching off.
        /// </summary>
        private void SendNoteOn(OSCcollectionDataObject tag, bool noteon)
        {

            if (noteon == true)
                Sample_BASS.MainWindow.SendMessage(tag.OSC, tag.Data1, tag.Options[tag.SelectedOption].TeamName.ToString(), tag.TypeData);
            else
                Sample_BASS.MainWindow.SendMessage(tag.OSC, tag.Data2, tag.Options[tag.SelectedOption].TeamName.ToString(), tag.TypeData);


        }

        /// <summary>
        /// OnClick raises this button's Click, so the popup buttons run Button_Toggle_Click.
        /// </summary>
        private void _btnB_Click(object sender, RoutedEventArgs e)
        {
            this.OnClick();
        }

        private void _btnA_Click(object sender, RoutedEventArgs e)
        {
            this.OnClick();
        }

        private void MyPopUp_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Debug.WriteLine("Popup Is Doing Something");
        }
        private class colors
        {
            public static readonly System.Windows.Media.Brush Grey = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 000, 000, 000));
            public static readonly System.Windows.Media.Brush Black = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 000, 000, 000));
            public static readonly System.Windows.Media.Brush Red = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 000, 000));
        }
        private enum StateType
        {
            START,
            STOP,
        };

        private void Button_Toggle_Click(object sender, RoutedEventArgs e)
        {

            var button = sender as Button;
            var data = button.Tag as string;
            // LuaFileData comes through the static import of History, and every entry whose Name
            // matches runs, so two entries with the same Name execute both paths in list order.
            foreach (LuaFileObject obj in LuaFileData)
            {
                // Name.Equals receives the raw Tag, so the Tag must equal the entry's Name for the
                // file to run.
                if (obj.Name.Equals(button.Tag))
                {

                    // The entry's Path is passed on, and on_click builds the command from it.
                    var selectedObject = obj.Path;
                    on_click(selectedObject);
                }
            }



        }

    }
}
