using System;
using EventSystemLib;

/// <summary>
/// Stores a subscription with the event system, so that a call fired on the console's event class
/// for that interface and method reaches the subscriber.
/// </summary>
public class EventRegistry
{
    public static void Subscribe(string subscriptionName, Type interfaceType, string methodName, string criteria, object subscriber)
    {
        IEventSubscription subscription = new EventSubscription();
        subscription.SubscriptionName = subscriptionName;
        subscription.InterfaceID = interfaceType.GUID.ToString("B");
        subscription.MethodName = methodName;
        subscription.FilterCriteria = criteria;
        subscription.SubscriberInterface = subscriber;

        IEventSystem eventSystem = new EventSystem();
        eventSystem.Store("EventSystem.EventSubscription", subscription);
    }
}
