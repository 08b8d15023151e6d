/// <summary>
/// Holds three integers, Alpha, Beta and Gamma, as public fields.
/// </summary>
public class Triplet
{
	public int Alpha;

	public int Beta;

	public int Gamma;
}
