/*
 * On construction, registers itself for IConsoleInput's NotifyButton and NotifySlider, then logs
 * each input callback to the console.
 */
using System;
using ConsoleEventsLib;

public class ConsoleInputSubscriber : IConsoleInput
{
	public ConsoleInputSubscriber()
	{
		// Two separate registrations, one per method name; the subscription names differ only in
		// their method suffix.
		EventRegistry.Subscribe("WelvaLin.Talralin.Console.ChannelVisualisationSubscriber.NotifyButton subscription", typeof(IConsoleInput), "NotifyButton", "", this);
		EventRegistry.Subscribe("WelvaLin.Talralin.Console.ChannelVisualisationSubscriber.NotifySlider subscription", typeof(IConsoleInput), "NotifySlider", "", this);
	}

	void IConsoleInput.NotifyButton(int source, string eventData)
	{
		Console.WriteLine("------ MyConsoleInput/NotifyButton");
	}

	/// <summary>
	/// Not registered in the constructor; it only writes a fixed line.
	/// </summary>
	void IConsoleInput.NotifyGuiEvent(string eventData)
	{
		Console.WriteLine("------ MyConsoleInput/NotifyGuiEvent");
	}

	void IConsoleInput.NotifySlider(int source, string eventData)
	{
		// The only handler here that echoes its payload, printing eventData on the line after the
		// header.
		Console.WriteLine("------ MyConsoleInput/NotifySlider\n" + eventData);
	}

	void IConsoleInput.PlayCommand(string commandData)
	{
		Console.WriteLine("------ MyConsoleInput/PlayCommand");
	}
}
