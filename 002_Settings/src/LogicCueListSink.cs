/*
 * On construction, registers itself for ILogicCueListEvent's CueListResynch. The handler writes
 * one fixed line and leaves both ref arguments unchanged.
 */
using System;
using CueListEventsLib;

public class LogicCueListSink : ILogicCueListEvent
{
	public LogicCueListSink()
	{
		EventRegistry.Subscribe("MyLogicCueListEvent_CueListResynch", typeof(ILogicCueListEvent), "CueListResynch", string.Empty, this);
	}

	public void CueListResynch(ref string reason, ref string hints)
	{
		Console.WriteLine("------ MyLogicCueListEvent/CueListResynch");
	}
}
