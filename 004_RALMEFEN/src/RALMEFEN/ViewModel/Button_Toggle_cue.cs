/*
 * A WPF toggle button that previews a MIDI note from the cue collection: one click sends note-on
 * and the next sends note-off. Button_Toggle_Click finds the NotesCollection cue entries whose
 * concatenated name, note and channel equal the button's Tag and hands each one to on_click.
 * on_click flips buttonState, calls SendNoteOn in the direction that matches the transition, and
 * has set_text redraw the glyph. SendNoteOn turns the entry into a note number and a channel and
 * sends a short message on the BassMidiPlayer output device, and the popup's OK and NO buttons
 * re-raise Click to follow the same path.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using static RALMEFEN.Tabs.NotesCollection;


namespace RALMEFEN.ViewModel
{
    public class Button_Toggle_cue : Button
    {
        /// <summary>
        /// START means this button has not sent a note-on since its last note-off; the first click
        /// moves to STOP and sends note-on.
        /// </summary>
        private StateType buttonState = StateType.START;
        public Popup MyPopUp;

        public Button_Toggle_cue()
        {
            // MyPopUp only exists after ini_popup, so the event hookup on the next line depends on
            // this order.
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
                // Only the glyph changes here, and the colours set by the START branch stay in
                // place.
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
        /// Flips the state and redraws without sending any MIDI message.
        /// </summary>
        private void on_click()
        {
            Debug.WriteLine("CLICK");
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
        /// START to STOP sends note-on and STOP to START sends note-off, so each pair of clicks
        /// brackets one note.
        /// </summary>
        private void on_click(NotesCollectionObject tag)
        {
            Debug.WriteLine("Sent MIDI Preview:" + this.Tag?.ToString());
            switch (this.buttonState)
            {
                case StateType.START:
                    this.buttonState = StateType.STOP;
                    SendNoteOn(tag, true);

                    break;
                case StateType.STOP:
                    SendNoteOn(tag, false);
                    this.buttonState = StateType.START;

                    break;
            }
            set_text();
        }

        /// <summary>
        /// Builds a hidden popup centred on this button with OK and NO buttons laid out
        /// horizontally.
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
        /// Sends a test NOTE ON/OFF message on the selected device and channel.
        /// </summary>
        private void SendNoteOn(NotesCollectionObject st, bool noteon)
        {
            radio42.Multimedia.Midi.MidiShortMessage msg;
            // The note number is looked up from Name and Note joined by a space, which differs
            // from the key Button_Toggle_Click builds, because that key has no separator.
            var note = (byte)WindowsFormsApplication1.cs.BassMidiPlayer.getNumberFromMidiNote(st.Name + " " + st.Note);
            if (noteon == true)
                msg = new radio42.Multimedia.Midi.MidiShortMessage(radio42.Multimedia.Midi.MIDIStatus.NoteOn, System.Convert.ToByte(st.Channel), note, 65, 0);
            else
                msg = new radio42.Multimedia.Midi.MidiShortMessage(radio42.Multimedia.Midi.MIDIStatus.NoteOff, System.Convert.ToByte(st.Channel), note, 65, 0);
            // Every message goes to the shared BassMidiPlayer._outDevice, so all cue buttons use
            // the same output.
            WindowsFormsApplication1.cs.BassMidiPlayer.SendMidiMessage(WindowsFormsApplication1.cs.BassMidiPlayer._outDevice, msg);
        }

        /// <summary>
        /// OnClick raises this button's Click, which routes the popup's NO, and OK below, through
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
            // The singleton's cue data is walked on every click, and if nothing matches, the state
            // does not change.
            foreach (NotesCollectionObject obj in Tabs.NotesCollection.Instance.CollectionCueData)
            {
                // The key is Name, Note and Channel joined with no separator, e.g. "C", "4" and
                // channel 1 give "C41", and Tag must equal that string. Different entries can
                // build the same key: Note "12" on channel 3 and Note "1" on channel 23 both end
                // in "123". Each match gets its own on_click, so the button toggles once per
                // match.
                if ((obj.Name + obj.Note + obj.Channel.ToString()).Equals(button.Tag))
                {


                    var selectedObject = obj;
                    on_click(selectedObject);
                }
            }




        }

    }
}
