/*
 * A WPF toggle button that runs an Onyx cue action for an entry of the timecode list whose Name
 * equals the button's Tag. Button_Toggle_Click searches
 * OnyxCollection.Instance.OnyxTIMECODECollectionData and passes each match to on_click, where
 * SelectedOption selects both the OnyxClass call and the next buttonState. set_text then redraws
 * the glyph for the new state. A second on_click overload sends an OSC entry's Data1 or Data2
 * through MainWindow.SendMessage. The constructor builds a hidden popup whose OK and NO buttons
 * re-raise Click, so they reach the same handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WindowsFormsApplication1.cs;

namespace RALMEFEN.ViewModel
{
    public class Button_Toggle_onytc : System.Windows.Controls.Button
    {
        private enum StateType
        {
            START,
            STOP,
        };
        /// <summary>
        /// Starts at START, drawn by the constructor's set_text call; the on_click overloads are
        /// the only places it changes.
        /// </summary>
        private StateType buttonState = StateType.START;
        /// <summary>
        /// Public so callers can show or position it; stays null until ini_popup has run.
        /// </summary>
        public System.Windows.Controls.Primitives.Popup MyPopUp;


        /// <summary>
        /// Both states share the font and the 40 by 30 size; only the glyph differs, and since only
        /// START assigns colours, STOP keeps the START brushes.
        /// </summary>
        private void set_text()
        {
            switch (buttonState)
            {
                case StateType.START:
                    this.FontFamily = new System.Windows.Media.FontFamily("Segoe MDL2 Assets");
                    this.Height = 30;
                    this.Width = 40;
                    this.FontSize = 25;
                    this.Content = "\uECCA";
                    // The ARGB hex strings are parsed by ColorTranslator and copied channel by
                    // channel into WPF colours.
                    System.Drawing.Color setBackColor = System.Drawing.ColorTranslator.FromHtml("#FF393939");
                    System.Drawing.Color setForeColor = System.Drawing.ColorTranslator.FromHtml("#FFFFFFFF");
                    this.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(setBackColor.A, setBackColor.R, setBackColor.G, setBackColor.B));
                    this.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(setForeColor.A, setForeColor.R, setForeColor.G, setForeColor.B));
                    break;
                case StateType.STOP:
                    this.FontFamily = new System.Windows.Media.FontFamily("Segoe MDL2 Assets");
                    this.Height = 30;
                    this.Width = 40;
                    this.FontSize = 25;
                    this.Content = "\uECCB";
                    break;
            }
        }

        /// <summary>
        /// Sends the on values when leaving START and the off values when leaving STOP, then
        /// redraws.
        /// </summary>
        private void on_click(Tabs.OSCcollection.OSCcollectionDataObject tag ,int id)
        {
            System.Diagnostics.Debug.WriteLine("CLICK");
            switch (buttonState)
            {
                case StateType.START:
                    SendNoteOn(tag, true);
                    buttonState = StateType.STOP;
                    break;
                case StateType.STOP:
                    SendNoteOn(tag, false);
                    buttonState = StateType.START;
                    break;
            }


            set_text();

        }

        /// <summary>
        /// From START, options 1 to 5 each call their OnyxClass action and every value ends in
        /// STOP. From STOP, options 1, 3, 5 and unknown values go back to START while 2 and 4
        /// remain in STOP. For example, with option 1 each click calls ToggleCueList and the glyph
        /// alternates, while with option 2 it stays on the STOP glyph after the first click.
        /// </summary>
        private void on_click(Tabs.OnyxCollection.OnyxCUECollectionObject tag)
        {

            System.Diagnostics.Debug.WriteLine("Sent MIDI Preview:" + this.Tag?.ToString());
            switch (buttonState)
            {
                case StateType.START:
                    if (tag.SelectedOption == 1)
                    {
                        Onyx.OnyxClass.ToggleCueList(tag.CueListID);
                        buttonState = StateType.STOP;
                    } else if (tag.SelectedOption == 2)
                    {
                        Onyx.OnyxClass.GoCue(tag.CueListID);
                        buttonState = StateType.STOP;
                    } else if (tag.SelectedOption == 3)
                    {
                        Onyx.OnyxClass.PauseCue(tag.CueListID);
                        buttonState = StateType.STOP;
                    } else if (tag.SelectedOption == 4)
                    {
                        Onyx.OnyxClass.StopCue(tag.CueListID);
                        buttonState = StateType.STOP;
                    } else if (tag.SelectedOption == 5)
                    {
                        Onyx.OnyxClass.BackCue(tag.CueListID);
                        buttonState = StateType.STOP;
                    }else
                    {
                        buttonState = StateType.STOP;
                    }
                    
                    break;
                case StateType.STOP:
                    if (tag.SelectedOption == 1)
                    {
                        Onyx.OnyxClass.ToggleCueList(tag.CueListID);
                        buttonState = StateType.START;
                    }
                    else if (tag.SelectedOption == 2)
                    {
                        Onyx.OnyxClass.GoCue(tag.CueListID);
                        // Option 2 keeps STOP, so GoCue repeats on each later click.
                        buttonState = StateType.STOP;
                    }
                    else if (tag.SelectedOption == 3)
                    {
                        // In STOP, option 3 calls GoCue, not PauseCue, and returns to START.
                        Onyx.OnyxClass.GoCue(tag.CueListID);
                        buttonState = StateType.START;
                    }
                    else if (tag.SelectedOption == 4)
                    {
                        Onyx.OnyxClass.StopCue(tag.CueListID);
                        // Option 4 keeps STOP, so StopCue repeats on each later click.
                        buttonState = StateType.STOP;
                    }
                    else if (tag.SelectedOption == 5)
                    {
                        Onyx.OnyxClass.BackCue(tag.CueListID);
                        buttonState = StateType.START;
                    }
                    else
                    {
                        buttonState = StateType.START;
                    }
                    break;
            }

            set_text();

        }
        private class colors
        {
            public static readonly System.Windows.Media.Brush Grey = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
            public static readonly System.Windows.Media.Brush Black = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
            public static readonly System.Windows.Media.Brush Red = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
        }

        /// <summary>
        /// A horizontal panel with OK and NO buttons becomes the child of a popup centred on this
        /// button and hidden at first.
        /// </summary>
        private void ini_popup()
        {
            //Create StackPanel to hold Popup buttons
            System.Windows.Controls.StackPanel stackpanel = new StackPanel();

            //Create Buttons
            Button fbutton = new Button();
            fbutton.Content = "OK";
            fbutton.Click += new RoutedEventHandler(_btnA_Click);
            Button sbutton = new Button();
            sbutton.Content = "NO";
            sbutton.Click += new RoutedEventHandler(_btnB_Click);
            //Set Orientation
            stackpanel.Orientation = Orientation.Horizontal;
            //Add Buttons to StackPanel
            stackpanel.Children.Add(fbutton);
            stackpanel.Children.Add(sbutton);

            //Create Popup
            MyPopUp = new Popup();
            MyPopUp.Child = stackpanel;
            MyPopUp.Placement = PlacementMode.Center;
            MyPopUp.PlacementTarget = this;
            MyPopUp.PopupAnimation = PopupAnimation.Slide;

            MyPopUp.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Data1 is sent when noteon is true and Data2 otherwise, with the same OSC address and
        /// type; Options is indexed by SelectedOption to get the TeamName.
        /// </summary>
        private void SendNoteOn(Tabs.OSCcollection.OSCcollectionDataObject tag, bool noteon)
        {
            if (noteon)
                Sample_BASS.MainWindow.SendMessage(tag.OSC, tag.Data1, tag.Options[tag.SelectedOption].TeamName.ToString(), tag.TypeData);
            else
                Sample_BASS.MainWindow.SendMessage(tag.OSC, tag.Data2, tag.Options[tag.SelectedOption].TeamName.ToString(), tag.TypeData);
        }

        /// <summary>
        /// ini_popup creates MyPopUp, so it must run before the IsVisibleChanged subscription.
        /// </summary>
        public Button_Toggle_onytc()
        {
            
            this.ini_popup();
            MyPopUp.IsVisibleChanged += new DependencyPropertyChangedEventHandler(MyPopUp_IsVisibleChanged);
            this.Click += new RoutedEventHandler(this.Button_Toggle_Click);
            this.set_text();

        }

        /// <summary>
        /// OnClick raises Click on this button, so popup presses go through Button_Toggle_Click.
        /// </summary>
        private void _btnB_Click(object sender, RoutedEventArgs e)
        {
            this.OnClick();
        }
        private void _btnA_Click(object sender, RoutedEventArgs e)
        {
            this.OnClick();
        }

        private void MyPopUp_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            System.Diagnostics.Debug.WriteLine("Popup Is Doing Something");
        }

        /// <summary>
        /// If sender is not a Button, the as cast gives null and the Tag read throws.
        /// </summary>
        private void Button_Toggle_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button item = sender as System.Windows.Controls.Button;

            string tag = item.Tag as string;
            foreach (Tabs.OnyxCollection.OnyxCUECollectionObject col in Tabs.OnyxCollection.Instance.OnyxTIMECODECollectionData)
            {

                // A null Name throws here; each entry whose Name equals Tag runs on_click, so
                // duplicate names advance the state once per match.
                if (col.Name.Equals(item.Tag))
                {
                    Tabs.OnyxCollection.OnyxCUECollectionObject noteitem = col;
                    this.on_click(noteitem);
                }
            }



        }
    }
}
