/*
 * A WPF button that toggles between two states and fires an executor through Core.GrandMA2 on
 * every other click. Clicking runs Button_Toggle_Click, which finds the executors whose No equals
 * the button's Tag and passes each match to on_click. on_click sends GO only when leaving START,
 * flips buttonState, and then set_text redraws the glyph for the new state. The popup's OK and NO
 * buttons re-raise this button's Click, so they take the same path, and buttonState is the only
 * state these methods share.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using static RALMEFEN.Tabs.NotesCollection;
using GrandMA2TelnetLibrary;
using static RALMEFEN.Tabs.OSCcollection;


namespace RALMEFEN.ViewModel
{
    public class Button_Toggle_GMA2 : Button
    {
        /// <summary>
        /// Starts at START because the constructor's set_text call draws that state, and the first
        /// click is the one that sends GO.
        /// </summary>
        private StateType buttonState = StateType.START;
        public Popup MyPopUp;

        public Button_Toggle_GMA2()
        {
            // ini_popup must run first because it creates MyPopUp, which is null until then;
            // subscribing to IsVisibleChanged before it would throw.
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
                    // The colours are parsed from ARGB hex through System.Drawing and copied
                    // channel by channel into a WPF Color, because SolidColorBrush takes a
                    // System.Windows.Media.Color.
                    System.Drawing.Color c_bg = System.Drawing.ColorTranslator.FromHtml("#FF393939");
                    System.Drawing.Color c_fg = System.Drawing.ColorTranslator.FromHtml("#FFFFFFFF");
                    this.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(c_bg.A, c_bg.R, c_bg.G, c_bg.B));
                    this.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(c_fg.A, c_fg.R, c_fg.G, c_fg.B));
                    break;
                // STOP swaps only the glyph, so Background and Foreground keep what the START
                // branch last set.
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
        /// Only the START to STOP transition sends a command: click 1 fires GOExecutor(No) and
        /// shows STOP, click 2 just returns to START, and click 3 fires GO again.
        /// </summary>
        private void on_click(ExecutorInfo tag)
        {
            Debug.WriteLine("CLICK");
            switch (this.buttonState)
            {
                case StateType.START:
                    Core.GrandMA2.GOExecutor(tag.No);
                    this.buttonState = StateType.STOP;

                    break;
                case StateType.STOP:
                    this.buttonState = StateType.START;

                    break;
            }
            set_text();

        }

        /// <summary>
        /// Flips the state and redraws like the executor overload, but sends nothing in either
        /// branch.
        /// </summary>
        private void on_click(string tag)
        {
            Debug.WriteLine("Sent MIDI Preview:" + this.Tag?.ToString());
            switch (this.buttonState)
            {
                case StateType.START:
                    this.buttonState = StateType.STOP;
                  
                    break;
                case StateType.STOP:
                    
                    this.buttonState = StateType.START;
                  
                    break;
            }
            set_text();
        }

        /// <summary>
        /// Builds a hidden popup centred on this button that holds an OK and a NO button side by
        /// side.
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
        /// Data1 goes with the on direction and Data2 with the off direction, and the other
        /// arguments are the same. SelectedOption is used directly as an index into Options, so it
        /// must point at an existing entry.
        /// </summary>
        private void SendNoteOn(OSCcollectionDataObject tag, bool noteon)
        {

            if (noteon == true)
                Sample_BASS.MainWindow.SendMessage(tag.OSC, tag.Data1, tag.Options[tag.SelectedOption].TeamName.ToString(), tag.TypeData);
            else
                Sample_BASS.MainWindow.SendMessage(tag.OSC, tag.Data2, tag.Options[tag.SelectedOption].TeamName.ToString(), tag.TypeData);


        }


        /// <summary>
        /// Button.OnClick raises this button's own Click event, so pressing NO, or OK below, runs
        /// Button_Toggle_Click just as a direct click would.
        /// </summary>
        private void _btnB_Click(object sender, RoutedEventArgs e)
        {
            this.OnClick();
        }

        private void _btnA_Click(object sender, RoutedEventArgs e)
        {
            this.OnClick();
        }

        /// <summary>
        /// Only traces visibility changes to the debug output.
        /// </summary>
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
        /// <summary>
        /// Two-state toggle read by set_text and by both on_click overloads.
        /// </summary>
        private enum StateType
        {
            START,
            STOP,
        };

        private void Button_Toggle_Click(object sender, RoutedEventArgs e)
        {

            var button = sender as Button;
            var data = button.Tag as string;
            // Every executor with a matching No gets its own on_click. With two matches, one click
            // fires GO and then flips straight back to START; with none, nothing changes and the
            // glyph stays as it was.
            foreach (ExecutorInfo obj in Core.GrandMA2.client.Executors)
            {
                // No.Equals receives the raw Tag object, so a match needs a Tag value that No's
                // own type treats as equal.
                if (obj.No.Equals(button.Tag))
                {

                    var selectedObject = obj;
                    on_click(selectedObject);
                }
            }



        }

    }
}
