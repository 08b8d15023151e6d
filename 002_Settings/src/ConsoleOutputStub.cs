/*
 * Implements IConsoleOutput with both methods left empty, so calls do nothing.
 */
using ConsoleEventsLib;

public class ConsoleOutputStub : IConsoleOutput
{
	public void NotifyControl(string stateData)
	{
	}

	public void RequestStateNotification(string controlQuery)
	{
	}
}
