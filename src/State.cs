/*
 * The state column (stateNN of Tbl_User_Item) that a dog counter lives in.
 */
public enum State
{
	StrokeNum = 1,
	EatNum = 2,
}
