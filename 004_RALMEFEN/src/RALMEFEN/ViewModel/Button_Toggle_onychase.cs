/*
 * A WPF toggle button that drives a cue list through OnyxClass, with the action chosen by each
 * chase entry's SelectedOption. Button_Toggle_Click finds the OnyxCollection chase entries whose
 * Name equals the button's Tag and passes each one to on_click. on_click calls the OnyxClass
 * method for that option with the entry's CueListID, sets buttonState for the next click, and lets
 * set_text redraw. The next state depends on both the option and the current state, so one button
 * may alternate two commands or repeat a single one, and the popup's OK and NO buttons re-raise
 * Click to take the same path.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using static RALMEFEN.Tabs.NotesCollection;
using static RALMEFEN.Tabs.OnyxCollection;
using static RALMEFEN.Tabs.OSCcollection;
using RALMEFEN.Onyx;

namespace RALMEFEN.ViewModel
{
    public class Button_Toggle_onychase : Button
    {
        /// <summary>
        /// Read by on_click to pick a branch and by set_text to pick the glyph; starts at START.
        /// </summary>
        private StateType buttonState = StateType.START;
        public Popup MyPopUp;

        public Button_Toggle_onychase()
        {
            // ini_popup creates MyPopUp, so it has to run before the event subscription on the
            // next line.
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
                // Only the glyph changes here, and the START colours remain.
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
        /// START sends Data1 and moves to STOP, and STOP sends Data2 and moves back to START.
        /// </summary>
        private void on_click(OSCcollectionDataObject tag, int id)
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


        private void on_click(OnyxCHASECollectionObject tag)
        {
            Debug.WriteLine("Sent MIDI Preview:" + this.Tag?.ToString());
            switch (this.buttonState)
            {
                // Whichever option ran, including values outside 1–5 that call nothing, the
                // unconditional assignment after the if chain leaves the button in STOP.
                case StateType.START:
                    if (tag.SelectedOption == 1)
                    {
                        OnyxClass.ToggleCueList(tag.CueListID);

                    }
                    else if (tag.SelectedOption == 2)
                    {
                        OnyxClass.GoCue(tag.CueListID);
                        buttonState = StateType.STOP;
                    }
                    else if (tag.SelectedOption == 3)
                    {
                        OnyxClass.PauseCue(tag.CueListID);
                        buttonState = StateType.STOP;
                    }
                    else if (tag.SelectedOption == 4)
                    {
                        OnyxClass.StopCue(tag.CueListID);
                        buttonState = StateType.STOP;
                    }
                    else if (tag.SelectedOption == 5)
                    {
                        OnyxClass.BackCue(tag.CueListID);
                        buttonState = StateType.STOP;
                    }
                    buttonState = StateType.STOP;

                    break;
                // Each branch for options 2–5 ends with break, which leaves the switch and skips
                // the fallback to START below; set_text still runs after the switch.
                case StateType.STOP:
                    if (tag.SelectedOption == 1)
                    {
                        OnyxClass.ToggleCueList(tag.CueListID);
                    }
                    else if (tag.SelectedOption == 2)
                    {
                        // Option 2 stays in STOP, so from the second click on every click sends
                        // GoCue and the glyph no longer changes.
                        OnyxClass.GoCue(tag.CueListID);
                        buttonState = StateType.STOP;
                        break;
                    }
                    else if (tag.SelectedOption == 3)
                    {
                        // In STOP, option 3 calls GoCue and returns to START, so successive clicks
                        // alternate PauseCue and GoCue.
                        OnyxClass.GoCue(tag.CueListID);
                        buttonState = StateType.START;
                        break;
                    }
                    else if (tag.SelectedOption == 4)
                    {
                        // Option 4 stays in STOP and sends StopCue on every click.
                        OnyxClass.StopCue(tag.CueListID);
                        buttonState = StateType.STOP;
                        break;
                    }
                    else if (tag.SelectedOption == 5)
                    {
                        // Option 5 sends BackCue in both states while the glyph alternates.
                        OnyxClass.BackCue(tag.CueListID);
                        buttonState = StateType.START;
                        break;
                    }
                    // Reached for option 1 and for any value outside 1–5.
                    buttonState = StateType.START;
                    break;
            }
            set_text();
        }

        /// <summary>
        /// Creates the hidden OK and NO popup centred on this button.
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
        /// SelectedOption indexes Options directly; Data1 is sent for the on direction and Data2
        /// for the off direction.
        /// </summary>
        private void SendNoteOn(OSCcollectionDataObject tag, bool noteon)
        {

            if (noteon == true)
                Sample_BASS.MainWindow.SendMessage(tag.OSC, tag.Data1, tag.Options[tag.SelectedOption].TeamName.ToString(), tag.TypeData);
            else
                Sample_BASS.MainWindow.SendMessage(tag.OSC, tag.Data2, tag.Options[tag.SelectedOption].TeamName.ToString(), tag.TypeData);


        }


        /// <summary>
        /// OnClick raises this button's Click, so the popup buttons end up in Button_Toggle_Click.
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
            foreach (OnyxCHASECollectionObject obj in Tabs.OnyxCollection.Instance.OnyxCHASECollectionData)
            {
                // Name.Equals is given the raw Tag, so the Tag must equal the entry's Name. Every
                // matching entry runs on_click, so two entries with the same Name send two
                // commands and the state ends where the second call leaves it.
                if (obj.Name.Equals(button.Tag))
                {


                    var selectedObject = obj;
                    on_click(selectedObject);
                }
            }



        }

    }
}
