/*
 * A stage on the map. The map gives each icon its stage number and shows the stars won there; a
 * stage past the next one to play stays locked. A tap asks the stage select screen to open the
 * ready window for this icon; the icon may carry a treasure (an item of a category, or a dog)
 * that the ready window shows.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageIcon : MonoBehaviour
{
	public int stageNumber;
	public UILabel numberLabel;
	public List<UISprite> starSprites = new List<UISprite>();
	public UISprite lockSprite;

	public bool catFlag;
	public bool treasureFlag;
	public BuyDiamondWindow.Category treasureCategory;
	public int treasureNum;

	/// <summary>
	/// Makes this icon's stage the one to play.
	/// </summary>
	public void SetStageData()
	{
		WorldManager.SetStageNumber(stageNumber);
		StageData.stageNumber = stageNumber;
	}

	/// <summary>
	/// Shows the stage number, the stars (0 to 3) and the lock.
	/// </summary>
	public void SetView(int stars, bool locked)
	{
		numberLabel.text = stageNumber.ToString();
		for (int i = 0; i < starSprites.Count; i++) {
			starSprites[i].gameObject.SetActive(!locked && stars > i);
		}
		lockSprite.gameObject.SetActive(locked);
	}

	void OnClick()
	{
		if (lockSprite.gameObject.activeSelf) {
			return;
		}
		StageMapManager.stageSelectManager.targetStageIcon = this;
		StageSelectManager.ReadyWindowStartOpen = true;
	}
}
