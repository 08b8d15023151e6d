/*
 * A WPF toggle button that runs an Onyx cue action for an entry of the favourites list whose Name
 * equals the button's Tag. Button_Toggle_Click walks
 * OnyxCollection.Instance.OnyxFavorCollectionData and passes each match to on_click. There the
 * entry's SelectedOption chooses which Onyx.OnyxClass call is made and what buttonState becomes,
 * and set_text redraws the glyph. A second on_click overload sends Data1 or Data2 of an OSC entry
 * through MainWindow.SendMessage. A hidden popup built in the constructor has OK and NO buttons
 * that re-raise Click into the same path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WindowsFormsApplication1.cs;

namespace RALMEFEN.ViewModel
{
    public class Button_Toggle_onyfavor : System.Windows.Controls.Button
    {
        private enum StateType
        {
            START,
            STOP,
        };
        /// <summary>
        /// Starts at START, drawn by the constructor; changed only inside the on_click overloads.
        /// </summary>
        private StateType buttonState = StateType.START;
        /// <summary>
        /// Public so outside code can show or place it; null until ini_popup runs.
        /// </summary>
        public System.Windows.Controls.Primitives.Popup MyPopUp;


        /// <summary>
        /// Same font and 40 by 30 size for both states, with the glyph as the only difference;
        /// colours are assigned only under START, so STOP keeps whatever brushes START set.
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
                    // ColorTranslator parses the ARGB hex strings, and the channels are copied
                    // into WPF colours because the brush takes a WPF colour.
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
        /// Leaving START sends the on values through SendNoteOn and leaving STOP the off values,
        /// then the glyph is redrawn.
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
        /// From START, options 1 to 5 call ToggleCueList, GoCue, PauseCue, StopCue or BackCue and
        /// all values end in STOP. From STOP, options 1, 3, 5 and unknown values return to START
        /// while 2 and 4 stay in STOP. For example, with option 4 the first click calls StopCue and
        /// moves to STOP, and later clicks keep calling StopCue with the glyph unchanged.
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
                        // Option 2 stays in STOP, so GoCue is repeated on each further click.
                        buttonState = StateType.STOP;
                    }
                    else if (tag.SelectedOption == 3)
                    {
                        // In STOP, option 3 calls GoCue, not PauseCue, and goes back to START.
                        Onyx.OnyxClass.GoCue(tag.CueListID);
                        buttonState = StateType.START;
                    }
                    else if (tag.SelectedOption == 4)
                    {
                        Onyx.OnyxClass.StopCue(tag.CueListID);
                        buttonState = StateType.STOP;
                    }
                    else if (tag.SelectedOption == 5)
                    {
                        Onyx.OnyxClass.BackCue(tag.CueListID);
                        // Option 5 calls BackCue in both states, and this one returns to START.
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
        /// An OK and a NO button are placed side by side in a popup centred on this button, which
        /// starts hidden.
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
        /// Picks tag.Data1 for noteon and tag.Data2 otherwise; the OSC address and type are the
        /// same for both, and SelectedOption indexes Options for the TeamName.
        /// </summary>
        private void SendNoteOn(Tabs.OSCcollection.OSCcollectionDataObject tag, bool noteon)
        {
            if (noteon)
                Sample_BASS.MainWindow.SendMessage(tag.OSC, tag.Data1, tag.Options[tag.SelectedOption].TeamName.ToString(), tag.TypeData);
            else
                Sample_BASS.MainWindow.SendMessage(tag.OSC, tag.Data2, tag.Options[tag.SelectedOption].TeamName.ToString(), tag.TypeData);
        }

        /// <summary>
        /// The popup has to exist before its IsVisibleChanged event is subscribed, so ini_popup
        /// comes first.
        /// </summary>
        public Button_Toggle_onyfavor()
        {
            
            this.ini_popup();
            MyPopUp.IsVisibleChanged += new DependencyPropertyChangedEventHandler(MyPopUp_IsVisibleChanged);
            this.Click += new RoutedEventHandler(this.Button_Toggle_Click);
            this.set_text();

        }

        /// <summary>
        /// Calling OnClick raises Click on this button, sending popup presses through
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
        /// The as cast yields null for a sender that is not a Button, and reading Tag then throws.
        /// </summary>
        private void Button_Toggle_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button item = sender as System.Windows.Controls.Button;

            string tag = item.Tag as string;
            foreach (Tabs.OnyxCollection.OnyxCUECollectionObject col in Tabs.OnyxCollection.Instance.OnyxFavorCollectionData)
            {

                // An entry with a null Name throws here; every entry whose Name equals Tag runs
                // on_click in turn, so duplicate names advance the state once per match.
                if (col.Name.Equals(item.Tag))
                {
                    Tabs.OnyxCollection.OnyxCUECollectionObject noteitem = col;
                    this.on_click(noteitem);
                }
            }



        }
    }
}
