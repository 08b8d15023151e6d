// Stand-in for the console's event type libraries ConsoleEventsLib, CueListEventsLib, SynchronizationEventsLib and EventHandlerLib: their event interfaces, and event classes that hand each call to EventSystemLib.EventSystem.
using System;
using System.Runtime.InteropServices;
using EventSystemLib;

namespace ConsoleEventsLib
{
    public interface IConsoleConfig
    {
        void NotifyDevice(string deviceType, string deviceData);
    }

    public interface IConsoleInput
    {
        void NotifyButton(int source, string eventData);
        void NotifyGuiEvent(string eventData);
        void NotifySlider(int source, string eventData);
        void PlayCommand(string commandData);
    }

    public interface IConsoleOutput
    {
        void NotifyControl(string stateData);
        void RequestStateNotification(string controlQuery);
    }

    public class ConsoleInputEventClass : IConsoleConfig, IConsoleInput
    {
        public void NotifyDevice(string deviceType, string deviceData) => EventSystem.Fire(typeof(IConsoleConfig), "NotifyDevice", new object[] { deviceType, deviceData });
        public void NotifyButton(int source, string eventData) => EventSystem.Fire(typeof(IConsoleInput), "NotifyButton", new object[] { source, eventData });
        public void NotifyGuiEvent(string eventData) => EventSystem.Fire(typeof(IConsoleInput), "NotifyGuiEvent", new object[] { eventData });
        public void NotifySlider(int source, string eventData) => EventSystem.Fire(typeof(IConsoleInput), "NotifySlider", new object[] { source, eventData });
        public void PlayCommand(string commandData) => EventSystem.Fire(typeof(IConsoleInput), "PlayCommand", new object[] { commandData });
    }
}

namespace CueListEventsLib
{
    public interface ILogicCueListEvent
    {
        void CueListResynch(ref string reason, ref string hints);
    }

    public interface IUICueListEvent
    {
        void CueListRefresh(ref string reason, ref string source, ref string hints);
    }

    public class CueListEventClass : ILogicCueListEvent, IUICueListEvent
    {
        public void CueListResynch(ref string reason, ref string hints)
        {
            var args = new object[] { reason, hints };
            EventSystem.Fire(typeof(ILogicCueListEvent), "CueListResynch", args);
            reason = (string)args[0]; hints = (string)args[1];
        }

        public void CueListRefresh(ref string reason, ref string source, ref string hints)
        {
            var args = new object[] { reason, source, hints };
            EventSystem.Fire(typeof(IUICueListEvent), "CueListRefresh", args);
            reason = (string)args[0]; source = (string)args[1]; hints = (string)args[2];
        }
    }
}

namespace SynchronizationEventsLib
{
    public interface ILogicEvent2
    {
        void Resynch(string owner, string scope, string @event, string source, [Optional] object changes);
    }

    public interface IGlobalEvent
    {
        void OptionChanged(string path, object name, object value);
    }

    public class SynchronizationEventClass : ILogicEvent2, IGlobalEvent
    {
        public void Resynch(string owner, string scope, string @event, string source, [Optional] object changes) => EventSystem.Fire(typeof(ILogicEvent2), "Resynch", new object[] { owner, scope, @event, source, changes });
        public void OptionChanged(string path, object name, object value) => EventSystem.Fire(typeof(IGlobalEvent), "OptionChanged", new object[] { path, name, value });
    }
}

namespace EventHandlerLib
{
    public interface IEventHandler
    {
        void FireEvent(Guid riid, string methodName, object parameters, object parameterValues);
    }

    public class EventHandlerClass : IEventHandler
    {
        public void FireEvent(Guid riid, string methodName, object parameters, object parameterValues) => EventSystem.Fire(typeof(IEventHandler), "FireEvent", new object[] { riid, methodName, parameters, parameterValues });
    }
}
