/*
 * Holds five lists (bonuses, locations, upgrades, slots and skins), and Merge appends another
 * struct's lists onto these.
 */
using System.Collections.Generic;

public struct FeatureLevelStruct
{
	public List<Bonus> Bonuses;
	public List<Skins> Locations;
	public List<Bonus> BonusUpgrades1;
	public List<BountySlots> Slots;
	public List<CharSkinSlots> CharSkins;

	/// <summary>
	/// Each of this struct's own lists must already exist, because AddRange is called on it, while
	/// a null list in other is simply skipped. Duplicates are kept. The lists are references, so
	/// merging through a copy of the struct still grows the shared lists.
	/// </summary>
	public void Merge(FeatureLevelStruct other)
	{
		if (other.Bonuses != null) Bonuses.AddRange(other.Bonuses);
		if (other.Locations != null) Locations.AddRange(other.Locations);
		if (other.BonusUpgrades1 != null) BonusUpgrades1.AddRange(other.BonusUpgrades1);
		if (other.Slots != null) Slots.AddRange(other.Slots);
		if (other.CharSkins != null) CharSkins.AddRange(other.CharSkins);
	}
}
