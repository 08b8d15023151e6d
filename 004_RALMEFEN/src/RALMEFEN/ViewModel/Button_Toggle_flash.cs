/*
 * A WPF button that starts and stops a MIDI note for an entry of the flash notes collection, with
 * one glyph per state. A click runs Button_Toggle_Click, which looks up every entry in
 * NotesCollection.Instance.CollectionFlashData whose joined name, note and channel equal the
 * button's Tag, and passes each one to on_click. on_click sends note-on when leaving START and
 * note-off when leaving STOP through SendNoteOn, flips buttonState, and calls set_text to redraw.
 * The constructor also builds a hidden popup whose two buttons re-raise this button's Click, so
 * they follow the same path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WindowsFormsApplication1.cs;

namespace RALMEFEN.ViewModel
{
    /// <summary>
    /// Sizes, glyph and colours are set in code by set_text rather than by a style, so a style
    /// setting these properties is overridden once set_text runs.
    /// </summary>
    public class Button_Toggle_flash : System.Windows.Controls.Button
    {
        private enum StateType
        {
            START,
            STOP,
        };
        /// <summary>
        /// Starts at START, and the constructor's set_text call draws that state before the first
        /// click; every later change goes through one of the on_click overloads.
        /// </summary>
        private StateType buttonState = StateType.START;
        /// <summary>
        /// Public so outside code can open or place the popup; it is null until ini_popup has run.
        /// </summary>
        public System.Windows.Controls.Primitives.Popup MyPopUp;


        /// <summary>
        /// Redraws the button for the current buttonState: both states use the same font, a 40 by
        /// 30 size and font size 25, and differ only in the glyph.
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
                    // Colours are parsed as ARGB hex strings and copied channel by channel into
                    // WPF colours, because ColorTranslator returns System.Drawing colours that WPF
                    // brushes cannot take directly.
                    System.Drawing.Color setBackColor = System.Drawing.ColorTranslator.FromHtml("#FF393939");
                    System.Drawing.Color setForeColor = System.Drawing.ColorTranslator.FromHtml("#FFFFFFFF");
                    this.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(setBackColor.A, setBackColor.R, setBackColor.G, setBackColor.B));
                    this.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(setForeColor.A, setForeColor.R, setForeColor.G, setForeColor.B));
                    break;
                // STOP does not touch Background or Foreground, so the brushes set by START stay
                // in place.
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
        /// Flips the state and redraws only; no MIDI is sent on this path.
        /// </summary>
        private void on_click()
        {
            System.Diagnostics.Debug.WriteLine("CLICK");
            switch (buttonState)
            {
                case StateType.START:
               
                    buttonState = StateType.STOP;
                    break;
                case StateType.STOP:
                  
                    buttonState = StateType.START;
                    break;
            }


            set_text();

        }

        /// <summary>
        /// The note event is chosen from the state being left: START sends note-on and moves to
        /// STOP, and STOP sends note-off and moves back to START, so two clicks make one full note.
        /// </summary>
        private void on_click(Tabs.NotesCollection.NotesCollectionObject tag)
        {

            System.Diagnostics.Debug.WriteLine("Sent MIDI Preview:" + this.Tag?.ToString());
            switch (buttonState)
            {
                case StateType.START:
                    buttonState = StateType.STOP;
                    SendNoteOn(tag, true);
                    break;
                case StateType.STOP:
                    SendNoteOn(tag, false);
                    buttonState = StateType.START;
                    break;
            }

            // Runs after the state change, so the glyph shows the new state.
            set_text();

        }
        private class colors
        {
            public static readonly System.Windows.Media.Brush Grey = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
            public static readonly System.Windows.Media.Brush Black = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
            public static readonly System.Windows.Media.Brush Red = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
        }

        /// <summary>
        /// Builds the popup with an OK and a NO button side by side, centred on this button and
        /// hidden at first.
        /// </summary>
        private void ini_popup()
        {
            //Create StackPanel to hold Popup buttons
            System.Windows.Controls.StackPanel stackpanel = new StackPanel();

            //Create Buttons
            Button fbutton = new Button();
            fbutton.Content = "OK";
            // Both popup buttons end up in OnClick, so either one acts exactly like a click on
            // this button.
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
        /// Builds one MIDI short message on the entry's channel with fixed velocity 65 and
        /// timestamp 0, as NoteOn or NoteOff depending on noteon.
        /// </summary>
        private void SendNoteOn(Tabs.NotesCollection.NotesCollectionObject st, bool noteon)
        {
            radio42.Multimedia.Midi.MidiShortMessage midiMessage;
            // The lookup gets name and note joined by one space, so "C" and "4" give "C 4"; its
            // result is cast to byte, which in the default unchecked context keeps only the low
            // eight bits.
            byte note = (byte)BassMidiPlayer.getNumberFromMidiNote(st.Name + " " + st.Note);
            if (noteon)
                midiMessage = new radio42.Multimedia.Midi.MidiShortMessage(radio42.Multimedia.Midi.MIDIStatus.NoteOn, System.Convert.ToByte(st.Channel), note, System.Convert.ToByte(65), 0L);
            else
                midiMessage = new radio42.Multimedia.Midi.MidiShortMessage(radio42.Multimedia.Midi.MIDIStatus.NoteOff, System.Convert.ToByte(st.Channel), note, System.Convert.ToByte(65), 0L);
            // The same message goes to BassMidiPlayer._outDevice four times in a row.
            BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, midiMessage);
            BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, midiMessage);
            BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, midiMessage);
            BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, midiMessage);

        }

        /// <summary>
        /// ini_popup must run first, because MyPopUp is null until it does and the IsVisibleChanged
        /// subscription would throw.
        /// </summary>
        public Button_Toggle_flash()
        {

            this.ini_popup();
            MyPopUp.IsVisibleChanged += new DependencyPropertyChangedEventHandler(MyPopUp_IsVisibleChanged);
            this.Click += new RoutedEventHandler(this.Button_Toggle_Click);
            this.set_text();

        }

        /// <summary>
        /// Button.OnClick raises this button's Click event, which leads back into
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
        /// sender is cast with as, so a sender that is not a Button gives null and the Tag read
        /// throws.
        /// </summary>
        private void Button_Toggle_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button item = sender as System.Windows.Controls.Button;

            string tag = item.Tag as string;
            foreach (Tabs.NotesCollection.NotesCollectionObject col in Tabs.NotesCollection.Instance.CollectionFlashData)

            {
                // The key is the three values joined with no separator, so Name "C", Note "4" and
                // Channel 1 give "C41", and Tag must be that exact string.
                if ((col.Name + col.Note + col.Channel.ToString()).Equals(item.Tag))
                {
                    Tabs.NotesCollection.NotesCollectionObject noteitem = col;
                    // Every matching entry is handled in turn, so two entries with the same key
                    // flip the state twice and leave it where it started.
                    this.on_click(noteitem);
                }
            }



        }
    }
}
