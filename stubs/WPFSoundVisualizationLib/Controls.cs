// Stand-in for WPF Sound Visualization Library's controls: plain WPF elements with the members the player uses; no spectrum or waveform rendering.
namespace WPFSoundVisualizationLib
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Keeps the registered player; draws no spectrum.
    /// </summary>
    public class SpectrumAnalyzer : Control
    {
        public ISpectrumPlayer SoundPlayer { get; private set; }

        public void RegisterSoundPlayer(ISpectrumPlayer soundPlayer)
        {
            this.SoundPlayer = soundPlayer;
        }
    }

    /// <summary>
    /// Draws the playhead and the selection of the registered player over its length; no waveform.
    /// </summary>
    public class WaveformTimeline : FrameworkElement
    {
        public IWaveformPlayer SoundPlayer { get; private set; }

        public WaveformTimeline()
        {
            this.MinHeight = 40;
        }

        public void RegisterSoundPlayer(IWaveformPlayer soundPlayer)
        {
            this.SoundPlayer = soundPlayer;
            soundPlayer.PropertyChanged += (s, e) => this.Dispatcher.BeginInvoke(new Action(this.InvalidateVisual));
            this.InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Brushes.Black, null, new Rect(0, 0, this.ActualWidth, this.ActualHeight));
            if (this.SoundPlayer == null || this.SoundPlayer.ChannelLength <= 0)
                return;
            double scale = this.ActualWidth / this.SoundPlayer.ChannelLength;
            double begin = this.SoundPlayer.SelectionBegin.TotalSeconds * scale;
            double end = this.SoundPlayer.SelectionEnd.TotalSeconds * scale;
            if (end > begin)
                drawingContext.DrawRectangle(Brushes.DimGray, null, new Rect(begin, 0, end - begin, this.ActualHeight));
            double x = this.SoundPlayer.ChannelPosition * scale;
            drawingContext.DrawLine(new Pen(Brushes.White, 1), new Point(x, 0), new Point(x, this.ActualHeight));
        }
    }

    /// <summary>
    /// Shows <see cref="Time"/> as text.
    /// </summary>
    public class DigitalClock : TextBlock
    {
        public static readonly DependencyProperty TimeProperty = DependencyProperty.Register(
            "Time", typeof(TimeSpan), typeof(DigitalClock),
            new PropertyMetadata(TimeSpan.Zero, (d, e) => ((DigitalClock)d).Text = ((TimeSpan)e.NewValue).ToString(@"hh\:mm\:ss\.ff")));

        public DigitalClock()
        {
            this.FontSize = 28;
            this.Text = TimeSpan.Zero.ToString(@"hh\:mm\:ss\.ff");
        }

        public TimeSpan Time
        {
            get { return (TimeSpan)this.GetValue(TimeProperty); }
            set { this.SetValue(TimeProperty, value); }
        }
    }

    /// <summary>
    /// Edits a <see cref="TimeSpan"/> <see cref="Value"/> as text; a text that does not parse restores the value.
    /// </summary>
    public class TimeEditor : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(TimeSpan), typeof(TimeEditor),
            new FrameworkPropertyMetadata(TimeSpan.Zero, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((TimeEditor)d).Text = ((TimeSpan)e.NewValue).ToString(@"hh\:mm\:ss\.fff")));

        public TimeEditor()
        {
            this.MinWidth = 90;
            this.Text = TimeSpan.Zero.ToString(@"hh\:mm\:ss\.fff");
        }

        public TimeSpan Value
        {
            get { return (TimeSpan)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            TimeSpan value;
            if (TimeSpan.TryParse(this.Text, CultureInfo.InvariantCulture, out value))
                this.Value = value;
            else
                this.Text = this.Value.ToString(@"hh\:mm\:ss\.fff");
        }
    }
}
