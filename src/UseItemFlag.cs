/*
 * use_flag of a piece of furniture that is set in the house (the same value as
 * ORMAccess.UseFlagType.Cage1).
 */
public enum UseItemFlag
{
	Equip = 0,
}
