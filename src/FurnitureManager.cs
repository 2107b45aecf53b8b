/*
 * Shows one equipped piece of furniture for its category and keeps its place. On Start, Init picks
 * the item and its position, from the visited player's data in visit mode and otherwise from the
 * saved item list. ChangeSprite then shows the matching sprite and writes the position back to
 * save data. While rotFlag is set through SetRotate, Update spins the object every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class FurnitureManager : MonoBehaviour {

	public StationaryMove stationaryMove;

	public BoxCollider boxCollider;

	public UISprite itemSprite;

	public ORMAccess.CategoryType	itemType			= ORMAccess.CategoryType.Max;	// アイテムタイプ

	public int itemNo = 1;
	
	public bool always;

	public bool posUpdateFlag;

	[SerializeField] bool rotFlag;

	[SerializeField] float rotValue;


	void Start() {
		Init();
		ChangeSprite(itemNo);
	}

	protected void Init() {
		if (VisitManager.VisitMode) {
			
			VisitManager.Item item = VisitManager.GetItemInfo( itemType );

			itemNo = ( item != null )? item.id : -1;

			if (item != null && posUpdateFlag) {
				// A value of -9999 in either coordinate leaves the scene's own position unchanged.
				if (item.x != -9999 && item.y != -9999) {
					transform.localPosition = new Vector3 (item.x, item.y, transform.localPosition.z);
				}
			}
		} else {
			List<Tbl_User_Item> list	= SaveData.instance.oRMAccess.GetDataItemList( itemType );
			Tbl_User_Item		item = null;

			for (int i = 0, max = list.Count; i < max; ++i) {
				
				if (list [i] == null) {
					continue;
				}

				if( list [i].use_flag == (int)UseItemFlag.Equip ) {
					item = list [i];
					break;
				}
			}

			// itemNo comes only from an equipped item. An item found by the Decide fallback below
			// supplies a position, but itemNo stays -1.
			itemNo = ( item != null )? item.item_id : -1;

			if (item == null) {
				// SelectPositionの場合、知らない間に外されていた時がある
				for (int i = 0, max = list.Count; i < max; ++i) {
					
					if (list [i] == null) {
						continue;
					}

					if (list [i].state05 == (int)ORMAccess.State05Type.Decide) {
						item = list [i];
						break;
					}
				}
			}

			if (item != null && posUpdateFlag) {
				if (item.state05 == (int)ORMAccess.State05Type.Use || item.state05 == (int)ORMAccess.State05Type.Decide) {
					transform.localPosition = new Vector3 (item.state01, item.state02, transform.localPosition.z);
				}
			}
		}

		if (stationaryMove != null) {
			// メモリーに残る壁を使っている為、毎回、インスタンスがある是チェックする必要がある
			stationaryMove.InitWall();	// 上記、↑ により初期化
			stationaryMove.CheckCollisionWall();	// 上記、↑ により描画している壁に寄せる
		}
	}

	void Update() {
		// 回る処理
		UpdateRotate();
	}

	public void ChangeSprite( int itemNo ) {
		// With always set, an itemNo of -1 or 0 falls back to item 1, so the sprite stays visible.
		if (always && itemNo <= 0) {
			itemNo = 1;
		}

		this.itemNo = itemNo;

		itemSprite.gameObject.SetActive (itemNo != -1);

		// Shifts the category index into BuyDiamondWindow's range. The category just after Normal
		// maps to Shopnormal, and the next one to Shopnormal + 1.
		itemSprite.spriteName = BuyDiamondWindow.GetItemSpriteName ((BuyDiamondWindow.Category)((int)itemType - ((int)ORMAccess.CategoryType.Normal) - 1/* offset */ + ((int)BuyDiamondWindow.Category.Shopnormal)), itemNo);
		itemSprite.MakePixelPerfect ();

		UpdatePositionDatabase();
	}

	public void UpdatePositionDatabase() {
		if (!posUpdateFlag || VisitManager.VisitMode) {
			return;
		}

		SaveData.instance.oRMAccess.UpdatePosition( itemType, itemNo, 0, transform.localPosition, ORMAccess.State05Type.Use );
	}

	void UpdateRotate() {
		if (!rotFlag) {
			return;
		}

		// rotValue degrees are added about z each frame, so the spin speed follows the frame rate.
		gameObject.transform.localEulerAngles += Vector3.forward * rotValue;
	}

	public void SetRotate( bool rotFlag, float rotValue ) {
		this.rotFlag = rotFlag;
		this.rotValue = rotValue;
	}
}
