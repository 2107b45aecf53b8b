/*
 * One piece of furniture of the master (Data/Mst_Item.csv): its category (an
 * ORMAccess.CategoryType), its number in the category, its names, its gem price and the player
 * level that unlocks it.
 */
namespace ZDatabase.Datas
{
	public class Mst_Item
	{
		public int category;
		public int item_id;
		public string name;
		public string name_en;
		public int price;
		public int unlock_level;
	}
}
