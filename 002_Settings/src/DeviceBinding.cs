/*
 * Serializable record of MIDI message kind, channel, note, velocity and control.
 */
using System;
using JaldeTia.Settings.Devices;

[Serializable]
public class DeviceBinding
{
	public MidiMessageKind Kind;

	public int Channel;

	public int Note;

	public int Velocity;

	public MidiDevControl Control;
}
