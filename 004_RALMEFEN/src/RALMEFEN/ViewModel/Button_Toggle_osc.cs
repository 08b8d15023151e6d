/*
 * Gives a WPF button that toggles between START and STOP and, on each flip, sends one of two
 * configured values for the OSCcollection entry whose Name matches the button's Tag.
 * Button_Toggle_Click searches OSCcollection.Instance.OSCcollectionData and passes each matching
 * entry to on_click. on_click sends Data1 when leaving START or Data2 when leaving STOP, flips
 * buttonState and calls set_text. All addressing and typing comes from the entry itself, so this
 * class holds no per-entry settings of its own. An OK/NO popup built in the constructor routes
 * back into the same click.
 */
using JaldeTia;
using System.Windows.Controls;
using System.Windows;
using static RALMEFEN.Constants;
using System.Windows.Media;
using RALMEFEN.Resolume;
using System;
using System.Diagnostics;
using System.Drawing;
using Color = System.Drawing.Color;
using ColorTranslator = System.Drawing.ColorTranslator;

namespace RALMEFEN.ViewModel
{
    public class Button_Toggle_osc : Button
    {
        private enum StateType { START, STOP }

        private class colors
        {
            public colors() { }
            public static readonly System.Windows.Media.Brush Grey = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
            public static readonly System.Windows.Media.Brush Black = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
            public static readonly System.Windows.Media.Brush Red = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
        }

        /// <summary>
        /// START is the initial state, so the first click sends Data1; only on_click changes this
        /// field.
        /// </summary>
        StateType buttonState = StateType.START;

        public System.Windows.Controls.Primitives.Popup MyPopUp;

        public Button_Toggle_osc()
        {
            // Must precede the next line, which subscribes to an event on the popup that only
            // ini_popup creates.
            ini_popup();
            MyPopUp.IsVisibleChanged += new System.Windows.DependencyPropertyChangedEventHandler(MyPopUp_IsVisibleChanged);
            this.Click += new RoutedEventHandler(Button_Toggle_Click);

            // Sets the START appearance before the button is shown.
            set_text();

        }

        private void set_text()
        {

            // Colours are applied only in START, so STOP keeps the previous background and
            // foreground and changes just the glyph.
            switch (buttonState)
            {
                case StateType.START:
                    this.FontFamily = new System.Windows.Media.FontFamily("Segoe MDL2 Assets");
                    this.Height = 30;
                    this.Width = 40;
                    this.FontSize = 25;
                    this.Content = "\uECCA";
                    System.Drawing.Color initialColor = System.Drawing.ColorTranslator.FromHtml("#FF393939");
                    System.Drawing.Color initialColor2 = System.Drawing.ColorTranslator.FromHtml("#FFFFFFFF");
                    this.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(initialColor.A, initialColor.R, initialColor.G, initialColor.B));
                    this.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(initialColor2.A, initialColor2.R, initialColor2.G, initialColor2.B));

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
        /// The send uses the state before the flip. For example, from START it sends Data1 then
        /// moves to STOP, and from STOP it sends Data2 then moves to START.
        /// </summary>
        private void on_click(RALMEFEN.Tabs.OSCcollection.OSCcollectionDataObject tag)
        {
            Debug.WriteLine("CLICK");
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
        /// Toggles and redraws only, and sends nothing.
        /// </summary>
        private void on_click(string tag)
        {
            Debug.WriteLine("Sent MIDI Preview:" + this.Tag?.ToString());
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

        void ini_popup()
        {
            // OK and NO each call this.OnClick, so both raise this button's Click and toggle it
            // the same way.
            Button _btnA = new Button();
            _btnA.Content = "OK";
            _btnA.Click += new RoutedEventHandler(_btnA_Click);

            Button _btnB = new Button();
            _btnB.Content = "NO";
            _btnB.Click += new RoutedEventHandler(_btnB_Click);

            StackPanel StackPanel_1 = new StackPanel();
            StackPanel_1.Orientation = System.Windows.Controls.Orientation.Horizontal;
            StackPanel_1.Children.Add(_btnA);
            StackPanel_1.Children.Add(_btnB);

            // Centred on this button and hidden on creation; nothing in this class opens it.
            MyPopUp = new System.Windows.Controls.Primitives.Popup();
            MyPopUp.Child = StackPanel_1;
            MyPopUp.Placement = System.Windows.Controls.Primitives.PlacementMode.Center;
            MyPopUp.PlacementTarget = this;
            MyPopUp.PopupAnimation = System.Windows.Controls.Primitives.PopupAnimation.Slide;
            MyPopUp.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The address is tag.OSC and the value type is tag.TypeData. The third argument is the
        /// TeamName of the option that SelectedOption selects from Options.
        /// </summary>
        private void SendNoteOn(RALMEFEN.Tabs.OSCcollection.OSCcollectionDataObject tag, bool noteon)
        {
            if (noteon)
                Sample_BASS.MainWindow.SendMessage(tag.OSC, tag.Data1, tag.Options[tag.SelectedOption].TeamName.ToString(), tag.TypeData);
            else
                Sample_BASS.MainWindow.SendMessage(tag.OSC, tag.Data2, tag.Options[tag.SelectedOption].TeamName.ToString(), tag.TypeData);

        }


        private void _btnB_Click(object sender, RoutedEventArgs e)
        {
            // This is for NO In the popup messagebox
            this.OnClick();
        }

        private void _btnA_Click(object sender, RoutedEventArgs e)
        {
            //This is for OK in the popup messagebox
            this.OnClick();
        }

        private void MyPopUp_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        { System.Diagnostics.Debug.WriteLine("Popup Is Doing Something"); }

        private void Button_Toggle_Click(object sender, RoutedEventArgs e)
        {
            // sender is always this button, because the handler is attached to its own Click
            // event.
            Button btn = sender as Button;
            String Tag = btn.Tag as String;
            // Matching is by Name, not by a command string. Each match toggles in turn, so two
            // entries with the same Name send Data1 for the first and Data2 for the second and
            // leave the state unchanged; no match sends nothing.
            foreach (var item in Tabs.OSCcollection.Instance.OSCcollectionData)
            {
                if (item.Name.Equals(btn.Tag))
                {
                    var tag = item;
                    on_click(tag);
                }
            }
        }

    }
}
