/// <summary>
/// Six values, Metal to Small, numbered 0 to 5 in order of declaration.
/// </summary>
public enum CrateType
{
	Metal,
	Stone,
	Wood,
	BarrelTall,
	BarrelRound,
	Small
}
