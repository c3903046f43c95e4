// the locations
public enum Skins
{
	Default,
	Outdoor,
	LoadingBay,
	OilIndustry,
	Port,
	Tutorial
}
