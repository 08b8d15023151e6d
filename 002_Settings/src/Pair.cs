/// <summary>
/// Holds two integers, First and Second, as public mutable fields.
/// </summary>
public class Pair
{
	public int First;

	public int Second;
}
