// the mission slots, by index
public enum BountySlots
{
	Slot1 = 0,
	Slot2 = 1,
	Slot3 = 2
}
