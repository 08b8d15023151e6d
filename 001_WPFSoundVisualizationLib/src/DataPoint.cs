namespace WPFSoundVisualizationLib
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Represents a point in a scenario timeline, containing timing, content, and OSC-related metadata.
    /// </summary>
    /// <remarks>
    /// This class implements <see cref="INotifyPropertyChanged"/> to support data binding and property change notification.
    /// It is serializable and tracks changes to <see cref="Point"/> and <see cref="EndPoint"/> properties by raising dedicated events.
    /// </remarks>
    [Serializable]
    public class DataPoint : INotifyPropertyChanged
    {
        #region Backing Fields
        /// <summary>
        /// Only the fields and auto-properties are serialized. The events are NonSerialized, so a
        /// deserialized point has no subscribers and its handlers must be attached again.
        /// </summary>
        private TimeSpan _point;
        private TimeSpan _endPoint;
        private int _selectedOption;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the port number for OSC communication.
        /// </summary>
        public int PortOSC { get; set; }

        /// <summary>
        /// Gets or sets the start time point in the scenario timeline.
        /// </summary>
        /// <remarks>
        /// Raises <see cref="PointChanged"/> when the value changes.
        /// </remarks>
        public TimeSpan Point
        {
            get => this._point;
            set
            {
                // Setting the same time raises nothing, so a bound view that writes back the value
                // it just got does not start another round of notifications.
                if (this._point != value)
                {
                    // Captured before the field is overwritten so the event can report both times,
                    // e.g. old 00:00:05 and new 00:00:07.
                    TimeSpan oldValue = this._point;
                    this._point = value;
                    // Bindings are notified before PointChanged, and both see the new value
                    // already stored.
                    this.OnPropertyChanged();
                    // This name is a literal, unlike the one CallerMemberName supplies, so
                    // renaming the property leaves it unchanged.
                    this.PointChanged?.Invoke(this, new TimeSpanEventArgs(oldValue, value, "Point"));
                }
            }
        }

        /// <summary>
        /// Gets or sets a textual note associated with this scenario point.
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// Gets or sets the type of data associated with this point.
        /// </summary>
        public string TypeData { get; set; }

        /// <summary>
        /// Gets or sets an optional comment or remark about this point.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the channel associated with this scenario point.
        /// </summary>
        public int Channel { get; set; }

        /// <summary>
        /// Gets or sets the OSC data value #1.
        /// </summary>
        public double OSCData1 { get; set; }

        /// <summary>
        /// Gets or sets the OSC data value #2.
        /// </summary>
        public double OSCData2 { get; set; }

        /// <summary>
        /// Gets or sets whether a message should be sent for this point.
        /// </summary>
        public bool SendMSG { get; set; }

        /// <summary>
        /// Gets or sets the end time point in the scenario timeline.
        /// </summary>
        /// <remarks>
        /// Raises <see cref="EndPointChanged"/> when the value changes.
        /// </remarks>
        public TimeSpan EndPoint
        {
            get => this._endPoint;
            set
            {
                // Same rule as Point: no events when the end time is unchanged.
                if (this._endPoint != value)
                {
                    TimeSpan oldValue = this._endPoint;
                    this._endPoint = value;
                    this.OnPropertyChanged();
                    // Listeners can tell the two time events apart by this name as well as by the
                    // event itself.
                    this.EndPointChanged?.Invoke(this, new TimeSpanEventArgs(oldValue, value, "EndPoint"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the currently selected option.
        /// </summary>
        public int SelectedOption
        {
            get => this._selectedOption;
            set
            {
                // Only PropertyChanged is raised here. There is no dedicated event and no old
                // value for the option index.
                if (this._selectedOption != value)
                {
                    this._selectedOption = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the list of available options associated with this scenario point.
        /// </summary>
        public List<select> Options { get; set; }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the <see cref="Point"/> property changes.
        /// </summary>
        /// <remarks>
        /// Consumers can subscribe to this event to react to changes in the start time of the scenario point.
        /// </remarks>
        [field: NonSerialized]
        public event EventHandler<TimeSpanEventArgs> PointChanged;

        /// <summary>
        /// Occurs when the <see cref="EndPoint"/> property changes.
        /// </summary>
        /// <remarks>
        /// Consumers can subscribe to this event to react to changes in the end time of the scenario point.
        /// </remarks>
        [field: NonSerialized]
        public event EventHandler<TimeSpanEventArgs> EndPointChanged;

        /// <summary>
        /// Occurs when a property value changes and supports data binding.
        /// </summary>
        /// <remarks>
        /// Required by <see cref="INotifyPropertyChanged"/> to enable WPF data binding and UI notification.
        /// </remarks>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Methods

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event for a specified property.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        /// <remarks>
        /// Automatically populated via <see cref="CallerMemberNameAttribute"/> at compile time.
        /// </remarks>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers this does nothing. The delegate is read once, so a handler
            // removed meanwhile cannot cause a null call.
            this.PropertyChanged?.Invoke(
                this,
                new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
