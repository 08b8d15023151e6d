/*
 * On construction, registers itself for ILogicEvent2's Resynch and logs the arguments of each
 * resynch notification to the console.
 */
using System;
using System.Runtime.InteropServices;
using SynchronizationEventsLib;

public class LogicEventSubscriber : ILogicEvent2
{
	public LogicEventSubscriber()
	{
		EventRegistry.Subscribe("WelvaLin.Talralin.Console.TalralinConsoleLogicSubscriber.Resynch subscription", typeof(ILogicEvent2), "Resynch", string.Empty, this);
	}

	/// <summary>
	/// The optional changes argument is never printed. Only the four strings are echoed, each on
	/// its own line after a separator and the interface name.
	/// </summary>
	public void Resynch(string owner, string scope, string @event, string source, [Optional] object changes)
	{
		Console.WriteLine("------");
		Console.WriteLine("ILogicEvent2");
		Console.WriteLine("owner: " + owner);
		Console.WriteLine("scope: " + scope);
		Console.WriteLine("event: " + @event);
		Console.WriteLine("source: " + source);
	}
}
