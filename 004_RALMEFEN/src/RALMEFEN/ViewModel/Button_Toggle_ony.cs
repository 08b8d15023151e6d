/*
 * A WPF toggle button that runs a cue action on the lighting side through Onyx.OnyxClass for the
 * cue entry whose Name equals the button's Tag. Button_Toggle_Click searches
 * OnyxCollection.Instance.OnyxCUECollectionData and hands each match to on_click, where the
 * entry's SelectedOption picks both the action and the next value of buttonState. set_text then
 * redraws the glyph for that state. A second on_click overload sends an entry's Data1 or Data2
 * values through MainWindow.SendMessage instead. The constructor builds a hidden popup whose OK
 * and NO buttons re-raise Click, so they take the same path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WindowsFormsApplication1.cs;

namespace RALMEFEN.ViewModel
{
    public class Button_Toggle_ony : System.Windows.Controls.Button
    {
        private enum StateType
        {
            START,
            STOP,
        };
        /// <summary>
        /// Starts at START, which the constructor draws; only the on_click overloads change it.
        /// </summary>
        private StateType buttonState = StateType.START;
        /// <summary>
        /// Public so callers can show or place the popup; null until ini_popup has run.
        /// </summary>
        public System.Windows.Controls.Primitives.Popup MyPopUp;


        /// <summary>
        /// Both states use the same font and the same 40 by 30 size and differ in glyph; only START
        /// sets the colours, so after the first draw STOP keeps the START brushes.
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
                    // The hex strings are parsed as ARGB and each channel is copied into a WPF
                    // colour for the brush.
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
        /// From START, options 1 to 5 each call their action, and every value, unknown ones
        /// included, ends in STOP. From STOP, options 1, 3 and 5 and unknown values return to START
        /// while 2 and 4 stay in STOP. For example, with option 2 the first click calls GoCue and
        /// goes to STOP, and every later click calls GoCue again with no change of glyph.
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
                        // Option 2 stays in STOP, so each further click repeats GoCue.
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
                        // Option 4 stays in STOP, so each further click repeats StopCue.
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

            // Runs after the new state is set, so the glyph matches it.
            set_text();

        }
        private class colors
        {
            public static readonly System.Windows.Media.Brush Grey = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
            public static readonly System.Windows.Media.Brush Black = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
            public static readonly System.Windows.Media.Brush Red = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
        }

        /// <summary>
        /// Builds an OK and a NO button in a horizontal panel inside a popup centred on this
        /// button, hidden at first.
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
        /// Sends tag.Data1 when noteon is true and tag.Data2 otherwise, with the same OSC address
        /// and type; SelectedOption is used as an index into Options to pick the TeamName sent with
        /// it.
        /// </summary>
        private void SendNoteOn(Tabs.OSCcollection.OSCcollectionDataObject tag, bool noteon)
        {
            if (noteon)
                Sample_BASS.MainWindow.SendMessage(tag.OSC, tag.Data1, tag.Options[tag.SelectedOption].TeamName.ToString(), tag.TypeData);
            else
                Sample_BASS.MainWindow.SendMessage(tag.OSC, tag.Data2, tag.Options[tag.SelectedOption].TeamName.ToString(), tag.TypeData);
        }

        /// <summary>
        /// ini_popup must run before the IsVisibleChanged subscription, because MyPopUp is null
        /// until then.
        /// </summary>
        public Button_Toggle_ony()
        {
            
            this.ini_popup();
            MyPopUp.IsVisibleChanged += new DependencyPropertyChangedEventHandler(MyPopUp_IsVisibleChanged);
            this.Click += new RoutedEventHandler(this.Button_Toggle_Click);
            this.set_text();

        }

        /// <summary>
        /// OnClick raises this button's own Click event, so both popup buttons end up in
        /// Button_Toggle_Click.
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
        /// A sender that is not a Button gives null from the as cast, and the Tag read then throws.
        /// </summary>
        private void Button_Toggle_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button item = sender as System.Windows.Controls.Button;

            string tag = item.Tag as string;
            foreach (Tabs.OnyxCollection.OnyxCUECollectionObject col in Tabs.OnyxCollection.Instance.OnyxCUECollectionData)
            {

                // Plain Equals between each cue Name and the Tag object; an entry with a null Name
                // throws, and each matching entry runs on_click in turn, so with duplicate names
                // the state advances once per match.
                if (col.Name.Equals(item.Tag))
                {
                    Tabs.OnyxCollection.OnyxCUECollectionObject noteitem = col;
                    this.on_click(noteitem);
                }
            }



        }
    }
}
