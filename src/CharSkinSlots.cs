/// <summary>
/// Eleven values numbered 0 to 10, with CharSkinDefault at 0; FeatureLevelStruct collects them in
/// its CharSkins list.
/// </summary>
public enum CharSkinSlots
{
	CharSkinDefault,
	CharSkin1,
	CharSkin2,
	CharSkin3,
	CharSkin4,
	CharSkin5,
	CharSkin6,
	CharSkin7,
	CharSkin8,
	CharSkin9,
	CharSkin10
}
