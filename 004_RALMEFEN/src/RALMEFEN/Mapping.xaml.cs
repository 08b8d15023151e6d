/*
 * Backs a WPF window for building MIDI note and OSC mappings. Combo boxes are filled with note
 * names, octaves 0–10, channels 0–15 and OSC ports, and buttons add rows to the shared
 * NotesCollection or OSCcollection singletons, which are saved after each change. Notes can be
 * played on BassMidiPlayer's output device in three ways: once as a NoteOn, as a one-second on/off
 * cycle, or by stepping through all or selected collection rows on a 500 ms timer. The stepping
 * runs share the static timers aTimer and tmm and the static index cont, so starting one run stops
 * the previous one. Timer callbacks run off the UI thread, so the end of a run goes through
 * Dispatcher.Invoke.
 */
using radio42.Multimedia.Midi;
using Sample_BASS;
using RALMEFEN.General;
using RALMEFEN.Tabs;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using WindowsFormsApplication1.cs;

namespace RALMEFEN

{
    public partial class NotesSetting : Window
    {

        /// <summary>
        /// Holds one mapping's trigger name, channel number, note text and NoteByte value; it has
        /// no behavior of its own.
        /// </summary>
        public class NoteItem
        {
            public string TriggerName { get; set; }
            public int NoteChan { get; set; }

            public string Note { get; set; }

            public int NoteByte { get; set; }
        }
        /// <summary>
        /// Note text and octave joined with a space, e.g. "A 4", set when the cycle box is checked
        /// and turned into the Closure's note number.
        /// </summary>
        private string noteValue;

        /// <summary>
        /// Static, so one list is shared by every NotesSetting window.
        /// </summary>
        public static List<NoteItem> NotesItems = new List<NoteItem>();
        private string noteOctaveValue;

        /// <summary>
        /// Timer for the one-second note cycle; each check makes a new one and uncheck stops the
        /// one held here.
        /// </summary>
        private Timer tm;
        /// <summary>
        /// Carries a note and channel into a timer callback, since the Elapsed handler signature
        /// has no room for them; each tick hands both to the static DoStuff.
        /// </summary>
        class Closure
        {
            public byte NOTE { get; set; }
            public byte CHAN { get; set; }

            public void TimerTick(Object sender, ElapsedEventArgs e)
            {
                DoStuff(NOTE, CHAN);
            }
        }

        /// <summary>
        /// True means the next DoStuff sends NoteOn, false means NoteOff. Because it is static, a
        /// new cycle continues from the phase the previous one left.
        /// </summary>
        private static bool sentOn = true;

        /// <summary>
        /// Step timer for the test runs, static and replaced by each run; tmm is created, started
        /// and stopped alongside it.
        /// </summary>
        private static Timer aTimer;
        private static Timer tmm;
        /// <summary>
        /// Index of the next step in the current test run: into the collection for the full run, or
        /// into selected for the selected-rows run. Both runs reset it to 0.
        /// </summary>
        public static int cont = 0;


        /// <summary>
        /// Collection indices of the grid rows picked for the selected-rows test run.
        /// </summary>
        private static List<int> selected = new List<int>();


        /// <summary>
        /// Semitones per octave; a note number is octave × 12 + semitone.
        /// </summary>
        private const int NotePerOctave = 12;

        /// <summary>
        /// Octaves run 0..10 and channels 0..15, the sixteen MIDI channels counted from zero.
        /// PortOsc gets a leading "OSC" entry, so PortsOSC[k] sits at index k + 1.
        /// </summary>
        private void NotesAddToMainList()

        {
            for (int i = 0; i < 11; i++)
            {
                notePad_octave.Items.Add(i);
            }

            for (int i = 0; i < 16; i++)
            {
                Chann.Items.Add(i);
            }
            PortOsc.Items.Add("OSC");
            foreach (var VARIABLE in  OSCcollection.Instance.PortsOSC)
            {
                PortOsc.Items.Add(VARIABLE.PortName);
            }
            Chann.SelectedIndex = 0;
            // Note names are added in semitone order, matching the table in getNumberFromMidiNote,
            // so notePad.SelectedIndex equals the semitone offset (index 3 is D#).
            notePad.Items.Add("C");

            notePad.Items.Add("C#");

            notePad.Items.Add("D");

            notePad.Items.Add("D#");

            notePad.Items.Add("E");

            notePad.Items.Add("F");

            notePad.Items.Add("F#");

            notePad.Items.Add("G");

            notePad.Items.Add("G#");

            notePad.Items.Add("A");

            notePad.Items.Add("A#");

            notePad.Items.Add("B");
            // The Russian group labels are used only when the app language name is exactly ru-RU;
            // any other culture gets the English labels.
            CultureInfo language = App.Language;
            if (language.Name.Equals("ru-RU"))
            {
                notegroup.Items.Add("Сцены");
                notegroup.Items.Add("Отбивки");
                notegroup.Items.Add("Фейдера");
                notegroup.Items.Add("Включения");
            }
            else
            {
                notegroup.Items.Add("CUE");
                notegroup.Items.Add("FLASH");
                notegroup.Items.Add("FADERS");
                notegroup.Items.Add("Enables");
            }


            notePad.SelectedIndex = 0;

            notePad_octave.SelectedIndex = 0;

        }



        /// <summary>
        /// Last note number sent by SendNote; OnTimedEvent and OnTimedEventSelectdelete declare
        /// their own local of the same name.
        /// </summary>
        byte NOTE = 0;





        /// <summary>
        /// The XAML controls must exist before the theme is loaded and the lists are filled. The
        /// grids are bound to the singleton collections, so rows added elsewhere show up here.
        /// </summary>
        public NotesSetting()

        {
            InitializeComponent();
            LoadExpressionDarkTheme();

            NotesAddToMainList();
            DataContext = this;
            dtosc.ItemsSource = OSCcollection.Instance.OSCcollectionData;
            dt.ItemsSource = NotesCollection.Instance.CollectionNoteData;
            typeData.ItemsSource =
            new string[3]
            {
                "int",
                "float",
                "string"
            };
        }
        /// <summary>
        /// Clears every merged dictionary before adding the dark theme, so it ends up as the only
        /// one merged into this window's resources.
        /// </summary>
        void LoadExpressionDarkTheme()
        {
            this.Resources.MergedDictionaries.Clear();
            var test = System.Windows.Application.LoadComponent(new System.Uri("ExpressionDark.xaml", System.UriKind.Relative)) as ResourceDictionary;
            this.Resources.MergedDictionaries.Add(test);
        }


        private void SendNote(object sender, RoutedEventArgs e)
        {

            // The MIDI note number is built from the note and octave text. The velocity is fixed
            // at 65. Octave 10 above G is past the last MIDI note, 127.
            int number = BassMidiPlayer.getNumberFromMidiNote(notePad.Text + " " + notePad_octave.Text);
            if (number > 127)
            {
                MessageBox.Show("Note not valid!");
                return;
            }
            NOTE = (byte)number;


           
            // The channel text goes through Convert.ToByte, and the combo holds 0..15. This
            // handler sends no NoteOff.
            var msg = new MidiShortMessage(MIDIStatus.NoteOn, ConvertToByte(Chann.Text), NOTE, 65, 0);
            BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, msg);

        }


        /// <summary>
        /// Convert.ToByte throws FormatException on non-numeric text and OverflowException on
        /// values above 255.
        /// </summary>
        private byte ConvertToByte(string txt)
        {
            return Convert.ToByte(txt);
        }

        private void Test_Note_Click(object sender, RoutedEventArgs e)
        {
        }
       
        private void AddNote_Click(object sender, RoutedEventArgs e)
        {
            // Passes the octave, the note, the channel, the note again, the point name and the
            // group. The whole collection is saved after every single add.
            NotesCollection.Instance.AddToNoteToCollection(notePad_octave.Text, notePad.Text, Chann.Text, notePad.Text, pointName.Text, notegroup.Text);
            NotesCollection.Instance.SaveNotesCollection();
        }


        /// <summary>
        /// Adds one row per note × octave × channel, 12 × 11 × 16 = 2112 rows. The point name comes
        /// from the loop values: note "C#", octave 3 and channel 5 give "NOTE:C#3|CHAN:5". The
        /// fourth argument and the group still come from the current combo selections.
        /// </summary>
        private void GenerateAllNotes()
        {
            

            var colorData = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            foreach (var SL in notePad.Items)
            {
                string notepad = "NOTE:" + SL;
                foreach (var oc in notePad_octave.Items)
                {
                    string octave = oc.ToString();
                    foreach (var cha in Chann.Items)
                    {
                        string chanel = "|CHAN:" + cha;
                        NotesCollection.Instance.AddToNoteToCollection(oc.ToString(), SL.ToString(), cha.ToString(), notePad.Text,
                            notepad + octave + chanel , notegroup.Text);
                    }
                }
            }
        }

        /// <summary>
        /// Works like GenerateAllNotes but only for the channel currently chosen: 12 × 11 = 132
        /// rows, e.g. "NOTE:A4|CHAN:2".
        /// </summary>
        private void GenerateNotesChan()
        {


            var colorData = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            foreach (var SL in notePad.Items)
            {
                string notepad = "NOTE:" + SL;
                foreach (var oc in notePad_octave.Items)
                {
                    string octave = oc.ToString();
                        string chanel = "|CHAN:" + Chann.Text;
                    NotesCollection.Instance.AddToNoteToCollection(oc.ToString(), SL.ToString(), Chann.Text, notePad.Text,
                        notepad + octave + chanel, notegroup.Text);
                }
            }
        }

        private void pointName_GotFocus(object sender, RoutedEventArgs e)
        {
         
        }

        /// <summary>
        /// The Closure copies the current note, octave and channel, so later combo changes don't
        /// alter a running cycle. With AutoReset, each one-second tick toggles NoteOn/NoteOff
        /// through DoStuff, giving one second on and one second off.
        /// </summary>
        private void noteChkCycle_Checked(object sender, RoutedEventArgs e)

        {

            noteValue = notePad.Text + " " + notePad_octave.Text;


            tm = new Timer(1000);
            var cl = new Closure { NOTE = (byte)BassMidiPlayer.getNumberFromMidiNote(noteValue), CHAN = Convert.ToByte(Chann.Text) };

            if (noteChkCycle.IsChecked.Value)
            {
                tm.Elapsed += new ElapsedEventHandler(cl.TimerTick);
                tm.AutoReset = true;

                tm.Enabled = true;

                tm.Start();

            }

        }



        /// <summary>
        /// Stops the cycle's timer; the NoteOn/NoteOff phase in sentOn stays as it is.
        /// </summary>
        private void noteChkCycle_Unchecked(object sender, RoutedEventArgs e)

        {

            if (tm != null)
                tm.Stop();


        }



        /// <summary>
        /// Runs on a timer thread. Sends NoteOn or NoteOff at velocity 65, as sentOn says, then
        /// flips sentOn, so two ticks make one full note.
        /// </summary>
        private static void DoStuff(byte str, byte chan)

        {

            if (sentOn)
            {

                
                var msg2 = new MidiShortMessage(MIDIStatus.NoteOn, chan, str, 65, 0);
                BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, msg2);
                sentOn = false;
            }
            else
            {
                
                var msg = new MidiShortMessage(MIDIStatus.NoteOff, chan, str, 65, 0);
                BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, msg);
                sentOn = true;
            }

        }

        /// <summary>
        /// Changing the note unchecks the cycle box, which fires noteChkCycle_Unchecked and stops
        /// the timer.
        /// </summary>
        private void notePad_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            noteChkCycle.IsChecked = false;
        }

        /// <summary>
        /// Saves once after the whole generation rather than after each row.
        /// </summary>
        private void GenerateAllNotes(object sender, RoutedEventArgs e)
        {
            GenerateAllNotes();
            NotesCollection.Instance.SaveNotesCollection();
        }

        private void GenerateChanNotes_Click(object sender, RoutedEventArgs e)
        {
            GenerateNotesChan();        
            NotesCollection.Instance.SaveNotesCollection();
        }

        /// <summary>
        /// Empties the shared note collection and saves that empty state.
        /// </summary>
        private void dg_ClearClick(object sender, RoutedEventArgs e)
        {
            NotesCollection.Instance.CollectionNoteData.Clear();
            NotesCollection.Instance.SaveNotesCollection();
        }

        /// <summary>
        /// For each selected row, it removes the item at the grid's current SelectedIndex, read
        /// afresh after every removal, and then saves once. With an empty collection it shows a
        /// message instead.
        /// </summary>
        private void bpm_DeleteClick(object sender, RoutedEventArgs e)
        {
            if (NotesCollection.Instance.CollectionNoteData.Count>0)
            {
                int numItems = dt.SelectedItems.Count;

                // delete all items in the selection

                for (int n = 0; n < numItems; n++)
                {

                    NotesCollection.Instance.CollectionNoteData.RemoveAt(dt.SelectedIndex);


                }

                NotesCollection.Instance.SaveNotesCollection();
            }
            else
            {
                MessageBox.Show("No items to delete", "No items", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void dg_SaveClick(object sender, RoutedEventArgs e)
        {
            
        }

      
        /// <summary>
        /// Step handler of the full-collection run, called on a timer thread. It plays row cont as
        /// a NoteOn, waits 50 ms, sends the NoteOff, then advances. The row's Name and Note are
        /// joined with a space for getNumberFromMidiNote. On the tick after the last row, or at
        /// once for an empty collection, cont is reset and both timers stop.
        /// </summary>
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            if (cont >= NotesCollection.Instance.CollectionNoteData.Count)
            {
                cont = 0;
                aTimer.Stop();
                tmm.Stop();
                return;
            }

            var item = NotesCollection.Instance.CollectionNoteData[cont];


            byte NOTE = (byte)getNumberFromMidiNote(item.Name + " " + item.Note);
            byte CHAN = Convert.ToByte(item.Channel);

            var msg2 = new MidiShortMessage(MIDIStatus.NoteOn, CHAN, NOTE, 65, 0);
            BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, msg2);
            System.Threading.Thread.Sleep(50);
            msg2 = new MidiShortMessage(MIDIStatus.NoteOff, CHAN, NOTE, 65, 0);
            BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, msg2);

            // After the last note the box is unchecked on the UI thread, which stops the timers.
            if (cont + 1 == NotesCollection.Instance.CollectionNoteData.Count) Dispatcher.Invoke(uncheckTestGridNote);
            
            cont++;
        }
        /// <summary>
        /// Fires every 500 ms and starts the run from the first collection entry. Each check stops
        /// the timers of a run still going and makes new ones.
        /// </summary>
        private void checkTestNotes_Checked(object sender, RoutedEventArgs e)
        {
                aTimer?.Stop();
                tmm?.Stop();
                aTimer = new System.Timers.Timer();
                aTimer.Interval = 500;
                cont = 0;
                aTimer.Elapsed += OnTimedEvent;
                aTimer.AutoReset = true;
                aTimer.Enabled = true;

                tmm = new Timer(200);
                tmm.AutoReset = true;
                tmm.Enabled = false;
                tmm.Start();
        }

        /// <summary>
        /// Unchecking fires checkTestNotes_Unchecked, which stops the timers. This must run on the
        /// UI thread, hence the Dispatcher call in OnTimedEvent.
        /// </summary>
        private void uncheckTestGridNote()
        {
            checkTestNotes.IsChecked = false;
        }
        /// <summary>
        /// Parses "Name Octave" into octave × 12 + semitone: "A 4" gives 4 × 12 + 9 = 57. Input of
        /// length 0 or 1, null included, gets " 0" appended, so a bare "C" gives 0. A name not in
        /// the table makes IndexOf return −1, one below that octave's C. Longer text without a
        /// space shows a message and returns 0.
        /// </summary>
        public static int getNumberFromMidiNote(string note          )
        {
      
            if (string.IsNullOrEmpty(note) || note.Length <= 1)
            {
         
                var addAfsd = note + " 0";
                var octaveNote = addAfsd.Split(' ');
                int count = octaveNote.Count();
                if (count > 1)
                {
                    string numberMidiNote = octaveNote[0];
                    int octave = Convert.ToInt32(octaveNote[1]);
                    string[] values = { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
                    int i = values.ToList().IndexOf(numberMidiNote);




                   
                    return octave * NotePerOctave + i;
                }
                else
                {
                    MessageBox.Show("Octave format NOTE not valid!");
                    return 0;
                }
            }
            else
            {
           
                var octaveNote = note.Split(' ');
                int count = octaveNote.Count();
                if (count > 1)
                {
                    string numberMidiNote = octaveNote[0];
                    int octave = Convert.ToInt32(octaveNote[1]);
                    string[] values = { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
                    int i = values.ToList().IndexOf(numberMidiNote);



                    return octave * NotePerOctave + i;
                }
                else
                {
                    MessageBox.Show("Octave format NOTE not valid!");
                    return 0;
                }
            }
        }
        /// <summary>
        /// Selected-rows counterpart of OnTimedEvent: plays the collection row at selected[cont]
        /// with an 80 ms hold. It unchecks no box and stops both timers on the tick after the last
        /// entry, so two rows play at 500 and 1000 ms and the run stops at 1500 ms.
        /// </summary>
        private void OnTimedEventSelectdelete(Object source, ElapsedEventArgs e)
        {
            if (cont >= selected.Count)
            {
                
                cont = 0;
                aTimer.Stop();
                tmm.Stop();
                return;
            }
            var item = NotesCollection.Instance.CollectionNoteData[selected[cont]];



           

            byte NOTE = (byte)getNumberFromMidiNote(item.Name + " " + item.Note);
            byte CHAN = Convert.ToByte(item.Channel);

            var msg2 = new MidiShortMessage(MIDIStatus.NoteOn, CHAN, NOTE, 65, 0);
            BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, msg2);
            System.Threading.Thread.Sleep(80);
            msg2 = new MidiShortMessage(MIDIStatus.NoteOff, CHAN, NOTE, 65, 0);
            BassMidiPlayer.SendMidiMessage(BassMidiPlayer._outDevice, msg2);
            cont++;
        }
        private void notestarttest(object sender, RoutedEventArgs e)
        {

            // Queues the collection index of each selected row, wherever it stands in the grid.
            int numItems = dt.SelectedItems.Count;

            selected.Clear();
            for (int n = 0; n < numItems; n++)
            {

                selected.Add(NotesCollection.Instance.CollectionNoteData.IndexOf((NotesCollection.NotesCollectionObject)dt.SelectedItems[n]));
            }
            
            // A run still going is stopped first, so its timer does not go on replaying notes.
            aTimer?.Stop();
            tmm?.Stop();
            // Same timer setup as checkTestNotes_Checked, with OnTimedEventSelectdelete as the
            // step handler; the first step runs 500 ms after this call.
            aTimer = new System.Timers.Timer();
            aTimer.Interval = 500;
            cont = 0;
            aTimer.Elapsed += OnTimedEventSelectdelete;
            aTimer.AutoReset = true;
            aTimer.Enabled = true;

            tmm = new Timer(200);
            tmm.AutoReset = true;
            tmm.Enabled = false;
            tmm.Start();
        }
    
        /// <summary>
        /// Saves the whole collection each time a row edit ends in the grid.
        /// </summary>
        private void dt_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            NotesCollection.Instance.SaveNotesCollection();
        }

        /// <summary>
        /// Stops both test-run timers; cont keeps its value until the next run resets it.
        /// </summary>
        private void checkTestNotes_Unchecked(object sender, RoutedEventArgs e)
        {
            tmm.Stop();
            aTimer.Stop();
            tmm.AutoReset = true;
        }

        /// <summary>
        /// Tab index 1 shows the OSC grid. Any other index shows the MIDI grid and resets the data
        /// type to "int".
        /// </summary>
        private void products_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (products.SelectedIndex==1)
            {
                GridMidi.Visibility = Visibility.Hidden;
                GridOSC.Visibility = Visibility.Visible;
            }
            else
            {
                typeData.SelectedIndex = 0;
                GridMidi.Visibility = Visibility.Visible;
                GridOSC.Visibility = Visibility.Hidden;
                
            }
        }

        /// <summary>
        /// Also passes red as the color, the fixed group label "Кью", the chosen type and
        /// PortOsc.SelectedIndex. In that index, 0 is the leading "OSC" entry rather than a port.
        /// </summary>
        private void AddOscBtn_Click(object sender, RoutedEventArgs e)
        {
            // Data1 and Data2 are parsed as double, the int pair being their whole part. Non-numeric
            // text throws here.
            OSCcollection.Instance.AddToOSCToCollection(txtBoxName.Text, System.Drawing.Color.Red, (int)Convert.ToDouble(txtOSCData1.Text), (int)Convert.ToDouble(txtOSCData2.Text), Convert.ToDouble(txtOSCData1.Text), Convert.ToDouble(txtOSCData2.Text), txtBoxCmd.Text, txtBoxDesc.Text, "Кью", typeData.SelectedItem.ToString(), PortOsc.SelectedIndex);
        }

        /// <summary>
        /// Mirrors bpm_DeleteClick, but for the OSC grid and collection.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (OSCcollection.Instance.OSCcollectionData.Count>0)
            {
                // Removes one OSC row at SelectedIndex per selected item. After that, the OSC
                // collection is saved.
                int numItems = dtosc.SelectedItems.Count;

                // delete all items in the selection

                for (int n = 0; n < numItems; n++)
                {

                    OSCcollection.Instance.OSCcollectionData.RemoveAt(dtosc.SelectedIndex);


                }

                OSCcollection.Instance.SaveNotesCollection();
            }
            else
            {
                MessageBox.Show("No items to delete", "No items", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
