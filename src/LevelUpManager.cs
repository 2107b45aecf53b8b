/*
 * The level-up of the stage result. LevelUp raises the player's level to what the stars of all
 * modes give and tells, by levelUp, whether it rose; Open shows the new level in its window,
 * whose close leads the result on; Finish hides the window and ends the level-up.
 */
using UnityEngine;

public class LevelUpManager : MonoBehaviour
{
	public GameObject window;
	public UILabel levelLabel;
	[HideInInspector]
	public bool levelUp;

	public void LevelUp()
	{
		int level = SaveData.instance.data.level;
		SaveData.instance.SetLevelFromStar(false);
		levelUp = SaveData.instance.data.level > level;
		SaveData.instance.Save();
	}

	public void Open()
	{
		levelLabel.text = SaveData.instance.data.level.ToString();
		window.SetActive(true);
		MainManager.instance.PlaySound(MainManager.SoundType.LevelUp);
	}

	public void Finish()
	{
		levelUp = false;
		window.SetActive(false);
	}
}
