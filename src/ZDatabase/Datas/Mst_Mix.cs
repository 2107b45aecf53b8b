/*
 * One possible puppy of a mix pattern (Data/Mst_Mix.csv): the dog kind born and its weight.
 */
namespace ZDatabase.Datas
{
	public class Mst_Mix
	{
		public int pattern_id;
		public int born_id;
		public int probability;
	}
}
