// Stand-in for WPF Sound Visualization Library's player interfaces: the members the player's BassEngine provides to the controls.
namespace WPFSoundVisualizationLib
{
    using System;
    using System.ComponentModel;

    public interface ISpectrumPlayer : INotifyPropertyChanged
    {
        bool IsPlaying { get; }
    }

    public interface IWaveformPlayer : INotifyPropertyChanged
    {
        double ChannelPosition { get; set; }

        double ChannelLength { get; }

        TimeSpan SelectionBegin { get; set; }

        TimeSpan SelectionEnd { get; set; }
    }
}
