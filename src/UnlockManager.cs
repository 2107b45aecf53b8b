/*
 * Shows unlock and reward pop-ups in one shared MessageWindow. OpenUnlockWindow fills the sprite,
 * name and description and opens the window again. CheckUnlockItem grants a stage-based reward,
 * UnlockCat shows a new-animal notice with an extra back button, and UnlockAchieve shows an
 * achievement reward. The texts are chosen by MainManager's Japanese-language check.
 */
using UnityEngine;

public class UnlockManager : MonoBehaviour {

	private Vector3 vecTemp = new Vector3();
	public MessageWindow unlockWindow;
	public UISprite unlockTitleSprite;
	public UISprite unlockItemSprite;
	public UILabel unlockItemName;
	public UILabel unlockPowerText;
	public GameObject okButton;
	public GameObject strokeButton;
	public GameObject createArrow;
	// Use this for initialization
	void Awake () {
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OpenUnlockWindow(string unlockItemSpriteName, string unlockItemItemName, string unlockPowerText, int maxLine){
		// An empty name keeps the sprite that is already set, which UnlockCat relies on after
		// ChangeUnlockItemSpriteAtlas.
		if(unlockItemSpriteName != string.Empty){
			unlockItemSprite.spriteName = unlockItemSpriteName;
		}
		unlockItemName.text = unlockItemItemName;
		this.unlockPowerText.text = unlockPowerText;
		this.unlockPowerText.maxLineCount = maxLine;
		// The description label gets a fixed width of 395 regardless of its text.
		this.unlockPowerText.width = 395;
		// An already open window is deactivated first, so Open starts it again with the new
		// contents.
		if(unlockWindow.openFlag){
			unlockWindow.gameObject.SetActive(false);
		}
		unlockWindow.Open();
	}

	/// <summary>
	/// ねこスプライトを切替
	/// </summary>
	/// <param name='catNo'>
	/// 猫No
	/// </param>
	private void ChangeUnlockItemSpriteAtlas(int catNo){
		// Sets the item sprite to the Cat category image for catNo, then moves it to z -500 to
		// change its draw order.
		BuyDiamondWindow.SetSpriteName(unlockItemSprite, BuyDiamondWindow.Category.Cat, catNo);
		// ZOrder変更
		vecTemp = unlockItemSprite.transform.localPosition;
		vecTemp.z = -500;
		unlockItemSprite.transform.localPosition = vecTemp;
	}
	
	/// <summary>
	/// アンロックアイテムチェック
	/// </summary>
	public void CheckUnlockItem(){
		// ゲームモードでないと見れない
		if(WorldManager.worldMode != WorldManager.WorldMode.GameMode){
			return;
		}
		// ステージNo
		int stageNumber = WorldManager.GetStageNumber();

		string powerText = string.Empty;
		string itemName = string.Empty;
		// Stages 2, 3, 6 and 9 each unlock one thing; any other stage number shows nothing.
		switch(stageNumber){
		case 2:
			if(MainManager.instance.GetLanguageIsJapanese()){
				itemName = "ステージ作成とユーザーステージの\nプレイが開放されました！";
				powerText = "作成したステージが良い評価を\nもらえるとご褒美がもらえるかも";
			}else{
				itemName = "Create stage and Play User stage mode are unlocked.";
				powerText = "If you got good evalustion from created stage, could get reward perhaps.";
			}
			OpenUnlockWindow("bt_create", itemName, powerText, 0);
			// Stage 2 changes no save data; it only shows the create-mode arrow.
			createArrow.SetActive(true);
			break;
		case 3:
			if(MainManager.instance.GetLanguageIsJapanese()){
				itemName = "バドル巨大化";
				powerText = "始めからパドルが大きい状態で始まります";
			}else{
				itemName = "BigPaddle";
				powerText = "Firstly,it will start with big paddle.";
			}
			// Grants one Big item, makes it the default choice on stage select, and saves after
			// the window opens; stages 6 and 9 follow the same order for Barrier and Lazer.
			SaveData.instance.data.bigItem++;
			StageSelectManager.ItemDefaultUseNo = PaddleManager.Type.Big;
			OpenUnlockWindow("skill_2", itemName, powerText, 0);
			SaveData.instance.Save();
			break;
		case 6:
			if(MainManager.instance.GetLanguageIsJapanese()){
				itemName = "バリア";
				powerText = "一回限りミスをしても残機が減りません";
			}else{
				itemName = "Barrier";
				powerText = "Do not worry about miss target , you have one chance to make mistake. ";
			}
			SaveData.instance.data.barrierItem++;
			StageSelectManager.ItemDefaultUseNo = PaddleManager.Type.Barrier;
			OpenUnlockWindow("skill_1", itemName, powerText, 0);
			SaveData.instance.Save();
			break;
		case 9:
			if(MainManager.instance.GetLanguageIsJapanese()){
				itemName = "レーザー";
				powerText = "ブロックを壊す弾を発射します";
			}else{
				itemName = "Lazer";
				powerText = "Will shoot the block broken bullet.  ";
			}
			SaveData.instance.data.lazerItem++;
			StageSelectManager.ItemDefaultUseNo = PaddleManager.Type.Lazer;
			OpenUnlockWindow("skill_3", itemName, powerText, 1);
			SaveData.instance.Save();
			break;
		}
	}
	
	/// <summary>
	/// アンロックアイチェック
	/// </summary>
	public void CheckUnlockCat(){
		// ゲームモードでないと見れない
		if(WorldManager.worldMode != WorldManager.WorldMode.GameMode){
			return;
		}
		// ステージNo
		int stageNumber = WorldManager.GetStageNumber();
		
		Mst_Cat newCat = null;
		if(newCat != null){
			Tbl_User_Item item = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, newCat.image_id, 0);
			if(item!=null){
				UnlockCat(newCat.image_id);
			}
		}
	}
	
	/// <summary>
	/// アンロックねこ処理
	/// </summary>
	/// <param name='catNo'>
	/// 猫No
	/// </param>
	public void UnlockCat(int catNo){
		// 戻るボタン表示
		strokeButton.SetActive(true);
		// 戻るボタンがあるためOkボタンを左に移動
		okButton.transform.localPosition += Vector3.left*100;
		
		string powerText = string.Empty;
		string itemName = string.Empty;
		if(MainManager.instance.GetLanguageIsJapanese()){
			itemName = "新種類解放！";
			powerText = "新しいわんこを\nなでなでしよう！";
		}else{
			itemName = "Get new Dog!";
			powerText = "Let's pat a new dog!";
		}
		// マスターの正確なパラメータを使用したかったが処理分岐があり、外からでは分岐できないのでスプライトだけで判定する。
		ChangeUnlockItemSpriteAtlas(catNo);
		// The empty sprite name keeps the cat sprite set just above, and the description may use
		// two lines.
		OpenUnlockWindow(string.Empty, itemName, powerText, 2);
	}

	/// <summary>
	/// アンロック実績処理
	/// </summary>
	/// <param name='category'>
	/// Category
	/// </param>
	/// <param name='itemId'>
	/// Item identifier.
	/// </param>
	/// <param name='itemNum'> 達成個数
	/// Item number.
	/// </param>
	public void UnlockAchieve(BuyDiamondWindow.Category category ,int itemId, int itemNum){
		string powerText = string.Empty;
		string itemName = string.Empty;
		// The string returned for this category and item id becomes the sprite name passed to
		// OpenUnlockWindow.
		string spriteName = BuyDiamondWindow.SetSpriteName(unlockItemSprite, category, itemId);
		// The title image is swapped to the achievement graphic for the current language when a
		// title sprite is assigned.
		if(unlockTitleSprite != null){
			unlockTitleSprite.spriteName = MainManager.instance.GetLanguageIsJapanese() ? "tx_achieve_jp" : "tx_achieve";
		}
		if(MainManager.instance.GetLanguageIsJapanese()){
			itemName = "達成！";
			powerText = "報酬を受け取ろう！";
		}else{
			itemName = "Clear!";
			powerText = "Get the item!";
		}
		OpenUnlockWindow(spriteName, itemName, powerText, 1);
	}
	
	/// <summary>
	/// ねこ箱
	/// </summary>
	private void GoCage(){
		// Sets CatSelectWindow's static open flag, then asks SceneManager2 to load the Cage scene.
		CatSelectWindow.CatSelectOpenFlag = true;
		SceneManager2.instance.Load("Cage");
	}
}
