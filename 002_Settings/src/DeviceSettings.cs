/// <summary>
/// Plain holder for level, offset, message kind, limit and threshold values.
/// </summary>
internal class DeviceSettings
{
  public int Level;
  public int Offset;
  public MidiMessageKind MessageKind;
  public int Limit;
  public int Threshold;
}
