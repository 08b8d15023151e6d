/// <summary>
/// Holds three integer fields, X, Y and Z, with no behaviour.
/// </summary>
public class Point3
{
	public int X;

	public int Y;

	public int Z;
}
