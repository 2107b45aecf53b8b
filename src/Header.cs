/*
 * The bar at the top of a scene: the player's level, jewels and coins. Jewels that item toggles
 * have set aside (diamondDummy) are left out of the jewels shown; the shown reserve
 * (diamondDummyNow) follows it one jewel a frame. CheckLevel gates a feature by level and tells the
 * player the level it needs.
 */
using UnityEngine;

public class Header : MonoBehaviour
{
	public UILabel levelLabel;
	public UILabel diamondLabel;
	public UILabel coinLabel;
	public MessageWindow levelWindow;

	public int diamondDummy;
	public int diamondDummyNow;

	private void Update()
	{
		if (diamondDummyNow < diamondDummy) {
			diamondDummyNow++;
		} else if (diamondDummyNow > diamondDummy) {
			diamondDummyNow--;
		}
		levelLabel.text = "Lv" + SaveData.instance.data.level;
		diamondLabel.text = (SaveData.instance.data.diamondPoint - diamondDummyNow).ToString();
		coinLabel.text = SaveData.instance.data.coinNum.ToString();
	}

	public bool CheckLevel(int level)
	{
		if (SaveData.instance.data.level >= level) {
			return true;
		}
		levelWindow.text = MainManager.instance.GetLanguageIsJapanese() ? "レベル" + level + "で遊べるよ！" : "Unlocks at level " + level + "!";
		levelWindow.openFlag = true;
		return false;
	}
}
