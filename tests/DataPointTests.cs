using System;
using System.Collections.Generic;
using WPFSoundVisualizationLib;
using Xunit;

public class DataPointTests
{
    [Fact]
    public void DataPoint_RaisesChangeEventsWithOldAndNewValues()
    {
        var p = new DataPoint { Point = TimeSpan.FromSeconds(5) };
        var log = new List<string>();
        p.PropertyChanged += (s, e) => log.Add(e.PropertyName);
        EventHandler<TimeSpanEventArgs> onTime = (s, e) => log.Add(e.PropertyName + " " + e.OldValue + ">" + e.NewValue);
        p.PointChanged += onTime;
        p.EndPointChanged += onTime;

        p.Point = TimeSpan.FromSeconds(7);
        p.EndPoint = TimeSpan.FromSeconds(9);
        p.SelectedOption = 2;
        p.Point = TimeSpan.FromSeconds(7);
        p.EndPoint = TimeSpan.FromSeconds(9);
        p.SelectedOption = 2;
        Assert.Equal(new[] { "Point", "Point 00:00:05>00:00:07", "EndPoint", "EndPoint 00:00:00>00:00:09", "SelectedOption" }, log);
    }
}
