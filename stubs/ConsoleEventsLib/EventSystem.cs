// Stand-in for EventSystemLib, the event service of Windows (COM+ Events): keeps subscriptions in memory and delivers each call fired on an event class to the subscriptions for that interface and method.
using System;
using System.Collections.Generic;
using System.Linq;

namespace EventSystemLib
{
    public interface IEventSubscription
    {
        string SubscriptionName { get; set; }
        string InterfaceID { get; set; }
        string MethodName { get; set; }
        string FilterCriteria { get; set; }
        object SubscriberInterface { get; set; }
    }

    public class EventSubscription : IEventSubscription
    {
        public string SubscriptionName { get; set; }
        public string InterfaceID { get; set; }
        public string MethodName { get; set; }
        // Kept as given; this stand-in delivers without evaluating filter criteria.
        public string FilterCriteria { get; set; }
        public object SubscriberInterface { get; set; }
    }

    public interface IEventSystem
    {
        void Store(string ProgID, object pInterface);
    }

    public class EventSystem : IEventSystem
    {
        private static readonly List<IEventSubscription> subscriptions = new List<IEventSubscription>();

        public void Store(string ProgID, object pInterface)
        {
            lock (subscriptions)
                subscriptions.Add((IEventSubscription)pInterface);
        }

        /// <summary>
        /// What an event class does with a call: invoke the method on every subscriber stored for
        /// its interface and method (an empty MethodName takes all methods).
        /// </summary>
        public static void Fire(Type interfaceType, string methodName, object[] args)
        {
            IEventSubscription[] targets;
            lock (subscriptions)
                targets = subscriptions.Where(s => s.InterfaceID == interfaceType.GUID.ToString("B")
                    && (string.IsNullOrEmpty(s.MethodName) || s.MethodName == methodName)).ToArray();
            var method = interfaceType.GetMethod(methodName);
            foreach (var s in targets)
                method.Invoke(s.SubscriberInterface, args);
        }
    }
}
