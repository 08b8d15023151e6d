/// <summary>
/// Holds a single mutable integer tick count as a public field.
/// </summary>
public class TickCounter
{
	public int Ticks;
}
