/*
 * On construction, registers itself for IEventHandler's FireEvent. Each call writes one fixed
 * console line and ignores the interface id and parameters.
 */
using System;
using EventHandlerLib;

public class EventFireSink : IEventHandler
{
	public EventFireSink()
	{
		EventRegistry.Subscribe("MyEventHandler_FireEvent", typeof(IEventHandler), "FireEvent", string.Empty, this);
	}

	public void FireEvent(Guid riid, string methodName, object parameters, object parameterValues)
	{
		Console.WriteLine("------ MyEventHandler/FireEvent");
	}
}
