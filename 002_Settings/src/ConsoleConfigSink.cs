/*
 * On construction, registers itself with EventRegistry for IConsoleConfig's NotifyDevice. Each
 * notification writes one fixed console line and ignores its arguments.
 */
using System;
using ConsoleEventsLib;

public class ConsoleConfigSink : IConsoleConfig
{
	public ConsoleConfigSink()
	{
		EventRegistry.Subscribe("MyConsoleConfig_NotifyDevice", typeof(IConsoleConfig), "NotifyDevice", string.Empty, this);
	}

	void IConsoleConfig.NotifyDevice(string deviceType, string deviceData)
	{
		Console.WriteLine("------ MyConsoleConfig/NotifyDevice");
	}
}
