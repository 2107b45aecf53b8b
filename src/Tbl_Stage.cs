/*
 * The stars kept for one stage (a built-in stage of a mode, or a user-made stage).
 */
public class Tbl_Stage
{
	public int Stage_Data;
}
