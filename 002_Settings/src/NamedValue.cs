/// <summary>
/// Pairs a text label with an integer amount as public fields.
/// </summary>
public class NamedValue
{
	public string Label;

	public int Amount;
}
