/*
 * An item slot of the ready window (and of the stage's menu): the item's picture, its stock, the
 * check mark of an item chosen for the stage, the lock of an item not yet open, and the button
 * that buys it. The managers set the lock and the check; while update is on, the slot keeps the
 * stock in view, so an item bought in the shop shows at once. Play turns update off once the
 * chosen items are paid for.
 */
using UnityEngine;

public class StageItem : MonoBehaviour
{
	public BuyDiamondButton buyButton;
	public UISprite checkSprite;
	public UISprite itemSprite;
	public UISprite lockSprite;
	public UILabel numLabel;
	public bool update = true;

	void Update()
	{
		if (!update || lockSprite.gameObject.activeSelf) {
			return;
		}
		numLabel.text = "x" + BuyDiamondButton.GetItemPossession(buyButton.itemType);
	}
}
