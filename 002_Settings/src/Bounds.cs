/// <summary>
/// Nothing enforces Left &lt;= Right or Top &lt;= Bottom, so an inverted box is possible.
/// </summary>
public class Bounds
{
	public int Left;

	public int Top;

	public int Right;

	public int Bottom;
}
