/*
 * The constructor subscribes the listener to the MyGlobalEvent_OptionChanged event through
 * EventRegistry. OptionChanged then prints the path, name and value of each change it receives to
 * the console.
 */
using System;

internal class OptionChangedListener : SynchronizationEventsLib.IGlobalEvent
{
    public OptionChangedListener()
    {
        EventRegistry.Subscribe(@"MyGlobalEvent_OptionChanged", typeof(SynchronizationEventsLib.IGlobalEvent), "OptionChanged", string.Empty, this);
    }

    #region IGlobalEvent implementation

    public void OptionChanged(string path, object name, object value)
    {
        // The dashed line separates consecutive notifications in the output.
        Console.WriteLine("------");
        Console.WriteLine("OptionChanged");
        Console.WriteLine("path: " + path);
        Console.WriteLine("name: " + name);
        Console.WriteLine("value: " + value);
    }

    #endregion
}
