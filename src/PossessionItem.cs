/*
 * Shows one item's sprite and object name from BuyDiamondButton.itemList at the enum's integer
 * index. It also shows the owned count as "x" plus the number, refreshed every frame.
 */
using UnityEngine;

public class PossessionItem : MonoBehaviour {

	public BuyDiamondButton.ItemType itemType;
	public UISprite itemSprite;
	public UILabel possessionLabel;

	// Use this for initialization
	void Awake () {
		
	}

	void Start () {
		int itemInt = (int)itemType;
		itemSprite.spriteName = BuyDiamondButton.itemList [itemInt].itemSpriteName;
		possessionLabel.text = "x" + BuyDiamondButton.GetItemPossession (itemType);
		gameObject.name = BuyDiamondButton.itemList[itemInt].titleEN; // ゲームオブジェクト名
	}
	
	// Update is called once per frame
	void Update () {
		possessionLabel.text = "x" + BuyDiamondButton.GetItemPossession (itemType);
	}
}
