/*
 * One entry of the local score list.
 */
namespace ZDatabase
{
	public class Tbl_Score
	{
		public string Name;
		public int Score;
		public string CountryCode;
		public string InsertTime;
	}
}
