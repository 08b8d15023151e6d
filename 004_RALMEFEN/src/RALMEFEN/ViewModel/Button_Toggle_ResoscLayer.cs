/*
 * Implements a WPF toggle button that alternates between START and STOP and sends 1 when leaving
 * START and 0 when leaving STOP, for the entry in Resolume.ResolumeData whose Command equals the
 * button's Tag. The Click event goes to Button_Toggle_Click, which looks up matching entries and
 * hands each to on_click. on_click calls SendNoteOn for the current state, flips buttonState and
 * calls set_text to swap the glyph. The constructor builds an OK/NO popup before anything touches
 * MyPopUp, and both popup buttons lead back into the same click path.
 */
using JaldeTia;
using System.Windows.Controls;
using System.Windows;
using static RALMEFEN.Constants;
using System.Windows.Media;
using RALMEFEN.Resolume;
using System;
using RALMEFEN.Tabs;
using System.Diagnostics;
using System.Drawing;
using Color = System.Drawing.Color;
using ColorTranslator = System.Drawing.ColorTranslator;

namespace RALMEFEN.ViewModel
{
    public class Button_Toggle_ResoscLayer : Button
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
        /// Begins at START, so the first click sends 1; the two on_click overloads are the only
        /// places it changes.
        /// </summary>
        StateType buttonState = StateType.START;

        public System.Windows.Controls.Primitives.Popup MyPopUp;

        public Button_Toggle_ResoscLayer()
        {
            // MyPopUp is null until ini_popup assigns it, so this call has to come before the
            // event subscription below.
            ini_popup();
            MyPopUp.IsVisibleChanged += new System.Windows.DependencyPropertyChangedEventHandler(MyPopUp_IsVisibleChanged);
            this.Click += new RoutedEventHandler(Button_Toggle_Click);

            // Gives the button its START glyph, size and colours at construction.
            set_text();

        }

        private void set_text()
        {

            // Only START sets the background, foreground and a zero border, so those values remain
            // while the button shows the STOP glyph.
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

                    this.BorderThickness = new Thickness(0);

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
        /// Sends first and flips second. For example, from START it sends 1 and moves to STOP, and
        /// from STOP it sends 0 and moves back to START.
        /// </summary>
        private void on_click(RALMEFEN.Resolume.Resolume.ResolumeObject tag)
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
        /// Changes state and redraws only, with no message sent.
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
            // Both popup buttons call this.OnClick, which raises this button's Click, so OK and NO
            // have the same effect.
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

            // Positioned at the centre of this button and hidden; this code never opens it.
            MyPopUp = new System.Windows.Controls.Primitives.Popup();
            MyPopUp.Child = StackPanel_1;
            MyPopUp.Placement = System.Windows.Controls.Primitives.PlacementMode.Center;
            MyPopUp.PlacementTarget = this;
            MyPopUp.PopupAnimation = System.Windows.Controls.Primitives.PopupAnimation.Slide;
            MyPopUp.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Command is the address and the value is 1 when noteon is true or 0 when it is false,
        /// sent as "int". The third argument is whatever Constants.GetOSCPORTNamebySELECTOPT
        /// returns for SelectedOption, turned to a string.
        /// </summary>
        private void SendNoteOn(RALMEFEN.Resolume.Resolume.ResolumeObject tag, bool noteon)
        {
            if (noteon)
                Sample_BASS.MainWindow.SendMessage(tag.Command, 1, Constants.GetOSCPORTNamebySELECTOPT(tag.SelectedOption).ToString(), "int");
            else
                Sample_BASS.MainWindow.SendMessage(tag.Command, 0, Constants.GetOSCPORTNamebySELECTOPT(tag.SelectedOption).ToString(), "int");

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
            // The handler is attached to this button's own Click, so sender is this button,
            // including when the popup re-raises the click.
            Button btn = sender as Button;
            String Tag = btn.Tag as String;
            // Every entry whose Command equals the Tag is passed to on_click. A duplicate Command
            // makes one click send 1 for the first entry and 0 for the second, ending back at
            // START; a null or unmatched Tag does nothing.
            foreach (var item in RALMEFEN.Resolume.Resolume.ResolumeData)
            {
                if (item.Command.Equals(btn.Tag))
                {
                    var tag = item;
                    on_click(tag);
                }
            }
        }

    }
}
