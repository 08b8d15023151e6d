/*
 * On construction, registers itself for IUICueListEvent's CueListRefresh. Each refresh writes one
 * fixed console line and leaves its ref arguments untouched.
 */
using System;
using CueListEventsLib;

public class UICueListSink : IUICueListEvent
{
	public UICueListSink()
	{
		EventRegistry.Subscribe("MyUICueListEvent_CueListRefresh", typeof(IUICueListEvent), "CueListRefresh", string.Empty, this);
	}

	public void CueListRefresh(ref string reason, ref string source, ref string hints)
	{
		Console.WriteLine("------ MyUICueListEvent/CueListRefresh");
	}
}
