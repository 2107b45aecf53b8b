/*
 * One row of the player's things (dogs, furniture, collection). For a dog: state01 pats,
 * state02 meals, state03 identity number, state04 size in percent, state05 pairing rest
 * seconds, state06 skill cool-down seconds, state07 skill unlocked. For furniture: state01/02
 * position, state05 ORMAccess.State05Type. use_flag holds an ORMAccess.UseFlagType.
 */
public class Tbl_User_Item
{
	public int item_id;
	public string name;
	public int use_flag;
	public int state01;
	public int state02;
	public int state03;
	public int state04;
	public int state05;
	public int state06;
	public int state07;
	public int state08;
	public int state09;
	public int state10;
}
