/*
 * One dog skill of the master (Data/Mst_Skill.csv), with its text in Japanese and English.
 */
public class Mst_Skill
{
	public int id;
	public string description;
	public string description_en;
}
