namespace WPFSoundVisualizationLib
{
    using System;

    /// <summary>
    /// Carries the old and new time of a changed <see cref="DataPoint"/> property.
    /// </summary>
    public class TimeSpanEventArgs : EventArgs
    {
        public TimeSpanEventArgs(TimeSpan oldValue, TimeSpan newValue, string propertyName)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
            this.PropertyName = propertyName;
        }

        public TimeSpan OldValue { get; }

        public TimeSpan NewValue { get; }

        public string PropertyName { get; }
    }
}
