public enum Bonus
{
	None,
	Empty = None, // "no bonus active"
	DuckRain,
	Jumper,
	Charge,
	Cryolator,
	FiftyCent,
	Midas,
	Moonwalk,
	Gravity,
	BlackHole
}
