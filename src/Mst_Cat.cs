/*
 * One dog kind of the master (Data/Mst_Cat.csv). stage_no is the stage that brings it, or an
 * ORMAccess.UseFlagType Obtain* value for the other routes. pattern_id is the 1-based mix
 * pattern, skill_id and skill_score_id the 1-based skills, skill_value the coin price of the skill.
 */
public class Mst_Cat
{
	public int id;
	public int stage_no;
	public int need_stroke;
	public int need_eat;
	public int pattern_id;
	public int condition_patterns1;
	public string name;
	public string name_en;
	public int skill_id;
	public int skill_score_id;
	public int skill_value;
	public int image_id;
}
