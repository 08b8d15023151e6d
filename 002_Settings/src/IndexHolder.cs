/// <summary>
/// Wraps a single mutable integer index in a reference-type object.
/// </summary>
public class IndexHolder
{
	public int Index;
}
