/*
 * Drives the stage select screen. On load it fixes the world number and loads the map scene for
 * the current mode. Each frame it honours one-shot static requests to open the ready or battle
 * window, and it recomputes whether any ready-related window is showing. Opening the ready window
 * fills the star row, the item lock states and the treasure box, and decides whether the stage
 * sits behind the play lock. UpdatePlayLock then keeps the lock text and colliders in step and
 * plays the unlock tween once SaveData reports the lock opened. Item toggles only reserve gems in
 * header.diamondDummy; Play deducts them for real when the stage starts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StageSelectManager : MonoBehaviour {

	public const int difficultUnlockStage = 999998;
	public const int eventUnlockStage = 999997;
	private Vector3 vecTemp;
	private const string StageCreateFirstKey = "StageCreateFirst";
	/// <summary>
	/// The unlock numbers are compared against stageStars.Count + 1 in checkItemLock and UseItem,
	/// so in Normal mode an item opens once the player has value minus one star entries. For
	/// example, UNLOCK_BARRIER 6 needs 5 entries.
	/// </summary>
	public const int UNLOCK_BATTLE = 2;
	public const int UNLOCK_BARRIER = 6;
	public const int UNLOCK_LAZER = 9;
	public const int UNLOCK_BIGITEM = 3;
	public UISprite rankingStarSprite;
	public UnlockManager unlockManager;
	/// <summary>
	/// One-shot request read by Update, which clears the flag before checking whether the window
	/// can open. A request made while the no-life window is up is therefore dropped, not deferred.
	/// </summary>
	public static bool ReadyWindowStartOpen;
	/// <summary>
	/// These flags are static, so they outlive scene reloads. StartDragCamera consumes each one
	/// once per mode to jump to the next uncleared stage, and the world switch methods set
	/// firstFlag back to true.
	/// </summary>
	public static bool firstFlag = true;
	public static bool eventFirstFlag = true;
	public static bool difficultFirstFlag = true;
	public static bool StageEventFlag;
	/// <summary>
	/// Recomputed every frame in Update from readyWindowList; while true, neither the ready window
	/// nor the battle window is opened by the request flags.
	/// </summary>
	public static bool ReadyActive;
	/// <summary>
	/// Total works as the "no item" value here. checkItemLock selects the matching item once
	/// through UseItem, then resets the field to Total.
	/// </summary>
	public static PaddleManager.Type ItemDefaultUseNo = PaddleManager.Type.Total;
	/// <summary>
	/// One-shot request handled like ReadyWindowStartOpen: Update clears it first, then opens
	/// battleWindow only if no no-life or ready window is active.
	/// </summary>
	public static bool BattleWindowOpen;

	public MessageWindow battleWindow;
	public NoLifeWindow noLifeWindow;
	public GameObject tapJoyObject;
	[SerializeField]
	private GameObject rouletteButton;
	public Cross.Android.Analytics.AnalyticsButton playAnalyticsButton;
	public StageIcon targetStageIcon;
	private Vector3 pos;
	public BuyDiamondButton lifePointBuyButton;
	public float copyOffsetY;
	public GameObject nextWorldButton;
	public GameObject prevWorldButton;
	public MessageWindow readyWindow;
	public Heart heart;
	public GameObject treasureWindow;
	public UISprite treasureSprite;
	public UISprite treasureItem;
	public UILabel treasureNum;
	public UISprite treasureCheck;
	public GameObject descriptionWindow;
	public UILabel descriptionLabel;
	public UISprite catSprite;
	public GameObject draggablePanel;
	public StageItem jokerDeck;
	public StageItem jokerItem;
	public StageItem timerItem;
	[SerializeField]
	private List<UISprite> readyStars;
	[SerializeField]
	private UILabel stageNumLabel;
	[SerializeField]
	private UILabel itemSelectLabel;
	public UISprite rollSprite;
	public UILabel targetTitle;
	public UILabel targetLabel;
	public GameObject playButton;
	public GameObject playEventButton;

	/// <summary>
	/// bannerviewCount is static, so the banner is started only on the first visit while it is
	/// zero. The three PaddleManager item flags are cleared so every visit to this scene starts
	/// with no item selected.
	/// </summary>
	private void Awake(){
		if(BannerObject.bannerviewCount <= 0){
			BannerObject.bannerviewCount++;
			BannerObject.controller.Play();
		}       

		MainManager.instance.AllSpriteTranslationInit();
		MainManager.instance.SetBGM(MainManager.BgmType.BgmMap);
		ReadyActive = false;
		PaddleManager.itemBarrier = false;
		PaddleManager.itemBig = false;
		PaddleManager.itemLazer = false;
	}

	/// <summary>
	/// The create-mode flags are cleared first, so a stage started from here counts as a normal
	/// stage unless OpenReadyWindow(UserStage) sets them again. InitStageIcon runs before
	/// StartDragCamera because it fixes the world number and map scene that the stage number
	/// applies to.
	/// </summary>
	private void Start () {
		NewStageModeManager.CreateFlag = false;
		NewStageModeManager.TryFlag = false;
		InitStageIcon();
		StartDragCamera();
		InitLife();
		InitNextStageMotion();
		InitStageStarNum();

		// The endless event flag survives only when the old-map event flag is set; otherwise a
		// previous time attack choice is cleared.
		if (!StageData.OldMapEventFlag) {
			StageData.EndlessEventFlag = false;
		}

		// The reward button visibility follows the third entry of the shop's reward list.
		tapJoyObject.SetActive (DiamondShop.TapjoyAndCARewardList [2].show);

		if (WorldManager.worldMode == WorldManager.Mode.Event1) {
			rankingStarSprite.color = Color.green;
		} else if (WorldManager.worldMode == WorldManager.Mode.Difficult) {
			rankingStarSprite.color = Color.magenta;
		}

		// In Difficult mode with the free-stage option, the heart display switches to its free
		// state; Play checks the same two conditions to skip the life cost.
		if (WorldManager.worldMode == WorldManager.Mode.Difficult && DiamondShop.DifficultStageFree) {
			heart.Free ();
		}

		InitPlayLock();

		InitBattle();

		// The PlayerPrefs key is written before the star check, so the create-mode notice is
		// considered on the first visit only. If no star entry exists then, it is not shown on
		// later visits either.
		if (PlayerPrefs.GetInt (StageCreateFirstKey, 0) == 0) {
			PlayerPrefs.SetInt (StageCreateFirstKey, 1);

			if (SaveData.instance.data.stageStars.Count >= 1) {
				string msg1;
				string msg2;

				if (MainManager.instance.GetLanguageIsJapanese ()) {
					msg1 = "ステージ作成とユーザーステージの\nプレイが開放されました！";
					msg2 = "作成したステージが良い評価を\nもらえるとご褒美がもらえるかも";
				} else {
					msg1 = "Create stage and Play User stage mode are unlocked.";
					msg2 = "If you got good evalustion from created stage, could get reward perhaps.";
				}

				unlockManager.OpenUnlockWindow ("bt_create", msg1, msg2, 0);
				unlockManager.createArrow.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Result callback that only writes the result to the log.
	/// </summary>
	private void SetScoreSuccess(bool result){
		Debug.Log ("AAAAAAA5_" + result);
	}

	/// <summary>
	/// UpdatePlayLock runs first, so lock colliders and labels are current before any window is
	/// opened in the same frame.
	/// </summary>
	private void Update () {
		UpdatePlayLock();

		if (ReadyWindowStartOpen && targetStageIcon != null) {
			ReadyWindowStartOpen = false;

			if (!noLifeWindow.noLifeWindow.gameObject.activeSelf && !ReadyActive && !readyWindow.openFlag) {
				OpenReadyWindow (targetStageIcon);
			}
		}

		if(BattleWindowOpen) {
			BattleWindowOpen=false;

			if (!noLifeWindow.noLifeWindow.gameObject.activeSelf && !ReadyActive) {
				battleWindow.Open();
			}
		}

		// A window counts if any non-null entry in readyWindowList is active; null entries are
		// skipped, so removed objects do not break the scan.
		bool anyWindowActive = false;

		for (int i = 0, max = readyWindowList.Count; i < max; i++) {
			if (readyWindowList [i] == null) {
				continue;
			}

			if (readyWindowList [i].activeSelf) {
				anyWindowActive = true;
			}
		}
		ReadyActive = anyWindowActive;
	}

	/// <summary>
	/// Registers this manager with StageMapManager before loading the map, so the additively loaded
	/// map can reach it. The Difficult scene name cycles through the maps: with mapMax 3, world 4
	/// gives 4 % 3 + 1 = 2, so "StageMapDifficult2" loads. Other modes on the new map load no scene
	/// here.
	/// </summary>
	private void InitStageMap () {

		StageMapManager.stageSelectManager = this;

		if (MainManager.instance.catFlag || !StageData.OldMapFlag) {
			if (WorldManager.worldMode == WorldManager.Mode.Normal ) {
				Application.LoadLevelAdditive("StageMap1");
			} else if (WorldManager.worldMode == WorldManager.Mode.Difficult) {
				Application.LoadLevelAdditive("StageMapDifficult" + (WorldManager.GetWorldNumber() % StageMapManager.CurrentStageMap.mapMax + 1));
			}
		}else{
			Application.LoadLevelAdditive("StageMapOld");
		}
	}

	private void SetEventMap (){
		WorldManager.SetWorld(WorldManager.Mode.Event1);
	}

	private void SetNormalMap (){
		WorldManager.SetPrevWorld();
	}
	/// <summary>
	/// On the first visit per mode, the stage number becomes the star entry count plus one, which
	/// is the first stage without a star entry. For example, 12 entries select stage 13. Later
	/// visits keep whatever stage number was set last.
	/// </summary>
	private void StartDragCamera () {
		if (WorldManager.worldMode == WorldManager.Mode.Normal) {
			if (firstFlag) {
				WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() + 1);
				firstFlag = false;
			}
		} else if (WorldManager.worldMode == WorldManager.Mode.Event1) {
			if (eventFirstFlag) {
				WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() + 1);
				eventFirstFlag = false;
			}
		} else if (WorldManager.worldMode == WorldManager.Mode.Difficult) {
			if (difficultFirstFlag) {
				WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() + 1);
				difficultFirstFlag = false;
			}
		}
	}

	/// <summary>
	/// The index arrives as a string from a UI message; int.Parse throws on text that is not a
	/// number.
	/// </summary>
	private void SetCameraTargetIcon (string index) {
		WorldManager.SetStageNumber(int.Parse(index));
	}

	private void InitLife () {

	}

	public void OpenLifePointBuyWindow (){
		lifePointBuyButton.OpenBuyWindow();
	}

	/// <summary>
	/// Only Normal and Difficult change StageMapManager.CurrentMode; every other mode keeps the
	/// mode left from before.
	/// </summary>
	private void InitStageIcon() {

		if (WorldManager.worldMode == WorldManager.Mode.Normal) {
			StageMapManager.CurrentMode = StageMapManager.Mode.Normal;
		} else if (WorldManager.worldMode == WorldManager.Mode.Difficult) {
			StageMapManager.CurrentMode = StageMapManager.Mode.Difficult;
		}

		// A negative world number means none was chosen yet, so it is derived from progress. With
		// stageMax 20 and 45 stars, the world is 45 / 20 = 2.
		if (WorldManager.GetWorldNumber() < 0) {
			WorldManager.SetWorldNumber(WorldManager.GetStageStarsCount() / StageMapManager.CurrentStageMap.stageMax);

			// When every stage is cleared and the count is an exact multiple, the division points
			// one world past the end, so it steps back. With a total of 60 and 60 stars, 60 / 20 =
			// 3 becomes world 2.
			if (WorldManager.GetStageStarsCount() >= WorldManager.GetStageTotal() && WorldManager.GetStageStarsCount() % StageMapManager.CurrentStageMap.stageMax == 0) {
				WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() - 1);
			}
		}

		// Clamps the world number at zero and hides the previous-world button on the first world.
		if (WorldManager.GetWorldNumber() <= 0) {
			WorldManager.SetWorldNumber(0);
			if (prevWorldButton.activeSelf) {
				prevWorldButton.SetActive(false);
			}
		}

		// Hides the next-world button while the current world is not fully starred, or when no
		// further world exists. (total - 1) / stageMax is the last world index: with a total of 60
		// and stageMax 20 that is 2, so world 2 hides the button.
		if ((WorldManager.GetStageStarsCount() < ((WorldManager.GetWorldNumber() + 1) * StageMapManager.CurrentStageMap.stageMax)) ||
			WorldManager.GetWorldNumber() + 1 > (WorldManager.GetStageTotal() - 1) / StageMapManager.CurrentStageMap.stageMax) {
			if (nextWorldButton.activeSelf) {
				nextWorldButton.SetActive(false);
			}
		}

		// Stage count of the current world; a partial last world uses the remainder. With a total
		// of 50 and world 2, 50 < 60 gives 50 % 20 = 10. The value feeds only the log lines below.
		int worldTotal = (StageMapManager.CurrentStageMap.stageMax);
		if (WorldManager.GetStageTotal() < StageMapManager.CurrentStageMap.stageMax * (WorldManager.GetWorldNumber() + 1)) {
			worldTotal = WorldManager.GetStageTotal() % StageMapManager.CurrentStageMap.stageMax;
		}

		Debug.Log ("ステージトータル" + WorldManager.GetStageTotal());
		Debug.Log ("ワールドトータル" + (WorldManager.GetStageTotal() / StageMapManager.CurrentStageMap.stageMax));
		Debug.Log ("ワールドナンバー" + WorldManager.GetWorldNumber());
		Debug.Log ("スタートータル" + WorldManager.GetStageStarsCount());
		Debug.Log ("ワールドステージトータル" + worldTotal);

		// The map scene loads last because the Difficult map name depends on the world number
		// settled above.
		InitStageMap ();
	}

	/// <summary>
	/// The filter blocks input during the page flip. Both world buttons lose their colliders so
	/// neither can be tapped again mid-transition, and nothing in this class restores them.
	/// </summary>
	private void SetNextWorld () {
		if (!animeFilter.activeSelf) {
			animeFilter.SetActive(true);
		}

		Destroy(nextWorldButton.GetComponent<BoxCollider>());
		Destroy(prevWorldButton.GetComponent<BoxCollider>());

		WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() + 1);

		MainManager.instance.PlaySound(MainManager.SoundType.BookFlip);
	}

	private void SetPrevWorld () {
		if (!animeFilter.activeSelf) {
			animeFilter.SetActive(true);
		}

		Destroy(nextWorldButton.GetComponent<BoxCollider>());
		Destroy(prevWorldButton.GetComponent<BoxCollider>());

		WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() - 1);

		MainManager.instance.PlaySound(MainManager.SoundType.BookFlip);
	}

	/// <summary>
	/// Toggles between Normal and Difficult; any other mode goes to Normal. Only firstFlag is
	/// reset, so Difficult keeps its own first-visit state in difficultFirstFlag.
	/// </summary>
	private void SetDifficultWorld () {
		if (!animeFilter.activeSelf) {
			animeFilter.SetActive(true);
		}

		Destroy(nextWorldButton.GetComponent<BoxCollider>());
		Destroy(prevWorldButton.GetComponent<BoxCollider>());

		if (WorldManager.worldMode == WorldManager.Mode.Normal) {
			WorldManager.worldMode = WorldManager.Mode.Difficult;
		}else{
			WorldManager.worldMode = WorldManager.Mode.Normal;
		}

		firstFlag = true;
	}

	/// <summary>
	/// Like the other weekday and event setters, this only shows the filter and sets the mode. The
	/// world button colliders stay in place here, unlike in the world flip methods.
	/// </summary>
	private void SetSundayWorld () {
		if (!animeFilter.activeSelf) {
			animeFilter.SetActive(true);
		}
		WorldManager.worldMode = WorldManager.Mode.Saturday_Sunday;
		firstFlag = true;
	}

	private void SetMondayWorld () {
		if (!animeFilter.activeSelf) {
			animeFilter.SetActive(true);
		}
		WorldManager.worldMode = WorldManager.Mode.Monday;
		firstFlag = true;
	}

	private void SetTuesdayWorld () {
		if (!animeFilter.activeSelf) {
			animeFilter.SetActive(true);
		}
		WorldManager.worldMode = WorldManager.Mode.Tuesday;
		firstFlag = true;
	}

	private void SetWednesdayWorld () {
		if (!animeFilter.activeSelf) {
			animeFilter.SetActive(true);
		}
		WorldManager.worldMode = WorldManager.Mode.Wednesday;
		firstFlag = true;
	}

	private void SetThursdayWorld () {
		if (!animeFilter.activeSelf) {
			animeFilter.SetActive(true);
		}
		WorldManager.worldMode = WorldManager.Mode.Thursday;
		firstFlag = true;
	}

	private void SetFridayWorld () {
		if (!animeFilter.activeSelf) {
			animeFilter.SetActive(true);
		}
		WorldManager.worldMode = WorldManager.Mode.Friday;
		firstFlag = true;
	}

	private void SetEvent1World () {
		if (!animeFilter.activeSelf) {
			animeFilter.SetActive(true);
		}
		WorldManager.worldMode = WorldManager.Mode.Event1;
		firstFlag = true;
	}

	/// <summary>
	/// Fills the ready window for a map stage icon. The star count comes from the saved list at
	/// index stageNumber - 1; a stage with no entry yet shows zero. For example, stage 13 with 12
	/// entries shows 0.
	/// </summary>
	public void OpenReadyWindow (StageIcon stageIcon) {
		stageIcon.SetStageData();
		readyWindow.openFlag = true;
		int stars = 0;
		int stageNumber = WorldManager.GetStageNumber();

		if (stageIcon != null) {
			List<int> stageStars = WorldManager.GetStageStars();

			if (stageStars!=null && stageStars.Count > stageNumber - 1) {
				stars = stageStars[stageNumber - 1];
			}

			stageNumLabel.text = "STAGE:" + stageNumber;
		}
		
		// The first stars sprites are lit and the rest unlit. With 2 stars and three sprites, the
		// row is lit, lit, unlit. Null sprite slots are skipped.
		for (int i = 0, max = readyStars.Count; i < max; i++) {
			if (readyStars[i] == null) {
				continue;
			}

			if (stars > i) {
				readyStars[i].spriteName = "result_star_1";
				readyStars[i].SetDimensions(100, 100);
			}else{
				readyStars[i].spriteName = "result_star_2";
				readyStars[i].SetDimensions(100, 100);
			}
		}

		itemSelectLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "アイテムを選ぶ" : "Choose items";

		// Each slot is paired with its item and unlock threshold: jokerDeck holds Lazer, jokerItem
		// holds Barrier and timerItem holds Big.
		checkItemLock (jokerDeck, UNLOCK_LAZER, SaveData.instance.data.lazerItem, PaddleManager.Type.Lazer);
		checkItemLock (jokerItem, UNLOCK_BARRIER, SaveData.instance.data.barrierItem, PaddleManager.Type.Barrier);
		checkItemLock (timerItem, UNLOCK_BIGITEM, SaveData.instance.data.bigItem, PaddleManager.Type.Big);

		// The play lock applies only in Normal mode, from the saved lock stage onward. With
		// playLockStage 30, stage 30 and later are locked and 29 is open.
		bool unlockFlag = stageNumber >= SaveData.instance.data.playLockStage && WorldManager.worldMode == WorldManager.Mode.Normal;

		// Stores the lock range and star totals that UpdatePlayLock prints. stageMax is inclusive:
		// a min of 21 and a count of 10 give stages 21 to 30.
		if(unlockFlag) {
			stageMin = SaveData.instance.CheckPlayLockStageMinNum();
			stageMax = stageMin + SaveData.instance.CheckPlayLockStageMaxNum() - 1;
			totalStarNum = SaveData.instance.CalcPlayLockStageStarNum();
			needStarNum = SaveData.instance.CalcNeedPlayLockStageStarNum();

			// The countdown starts only when the stored timer is -1 or lower and this instance has
			// not started one yet. It is saved at once so the started timer is kept in the save
			// data.
			if(SaveData.instance.data.playLockTimer <= -1f && !playLockTimerflg) {
				SaveData.instance.data.playLockTimer = SaveData.instance.GetPlayLockTime();
				playLockTimerflg = true;
				SaveData.instance.Save();
			}
		}

		// SaveData.playLockFlag carries the lock state to UpdatePlayLock, which swaps the play and
		// buy-lock colliders from it every frame.
		playLock.gameObject.SetActive(unlockFlag);
		SaveData.instance.playLockFlag = unlockFlag;

		// The unlock tween shrinks the lock sprite to zero and spins it. Scale and rotation are
		// restored here, and the animation guard is cleared, so the lock is visible again for a
		// newly locked stage.
		if(unlockFlag) {
			playLockSprite.gameObject.transform.localScale = Vector3.one;
			playLockSprite.gameObject.transform.localEulerAngles = Vector3.zero;
			playLockAnimeFlag = false;
		}

		// Treasure shows only for icons flagged with treasure and not with catFlag. The check mark
		// appears once the stage has at least one star.
		if (stageIcon && stageIcon.treasureFlag) {
			if (!stageIcon.catFlag) {
				treasureWindow.SetActive(true);
				BuyDiamondWindow.SetSpriteName(treasureItem, stageIcon.treasureCategory, 1);
				treasureNum.text = "x" + stageIcon.treasureNum;
			}else{
				treasureWindow.SetActive(false);
			}

			if (stars > 0) {
				treasureCheck.gameObject.SetActive(true);
			}else{
				treasureCheck.gameObject.SetActive(false);
			}
		}else{
			treasureWindow.SetActive(false);
		}
	}

	/// <summary>
	/// Variant used by the time attack event. The label carries no number and stars stays zero, so
	/// the whole star row is unlit. The lock check uses the current stage number, and the treasure
	/// box reads the stageIcon field.
	/// </summary>
	public void OpenReadyWindow () {
		readyWindow.openFlag = true;

		int stars = 0;
		int stageNumber = WorldManager.GetStageNumber();

		stageNumLabel.text = "STAGE";
		
		for (int i = 0, max = readyStars.Count; i < max; i++) {
			if (readyStars[i] == null) {
				continue;
			}
			
			if (stars > i) {
				readyStars[i].spriteName = "result_star_1";
				readyStars[i].SetDimensions(100, 100);
			}else{
				readyStars[i].spriteName = "result_star_2";
				readyStars[i].SetDimensions(100, 100);
			}
		}
		
		itemSelectLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "アイテムを選ぶ" : "Choose items";
		
		checkItemLock (jokerDeck, UNLOCK_LAZER, SaveData.instance.data.lazerItem, PaddleManager.Type.Lazer);
		checkItemLock (jokerItem, UNLOCK_BARRIER, SaveData.instance.data.barrierItem, PaddleManager.Type.Barrier);
		checkItemLock (timerItem, UNLOCK_BIGITEM, SaveData.instance.data.bigItem, PaddleManager.Type.Big);
		
		bool unlockFlag = stageNumber >= SaveData.instance.data.playLockStage && WorldManager.worldMode == WorldManager.Mode.Normal;

		if(unlockFlag) {
			stageMin = SaveData.instance.CheckPlayLockStageMinNum();
			stageMax = stageMin + SaveData.instance.CheckPlayLockStageMaxNum() - 1;
			totalStarNum = SaveData.instance.CalcPlayLockStageStarNum();
			needStarNum = SaveData.instance.CalcNeedPlayLockStageStarNum();

			if(SaveData.instance.data.playLockTimer <= -1f && !playLockTimerflg) {
				SaveData.instance.data.playLockTimer = SaveData.instance.GetPlayLockTime();
				playLockTimerflg = true;
				SaveData.instance.Save();
			}
		}

		playLock.gameObject.SetActive(unlockFlag);
		SaveData.instance.playLockFlag = unlockFlag;

		if(unlockFlag) {
			playLockSprite.gameObject.transform.localScale = Vector3.one;
			playLockSprite.gameObject.transform.localEulerAngles = Vector3.zero;
			playLockAnimeFlag = false;
		}

		if (stageIcon && stageIcon.treasureFlag) {
			if (!stageIcon.catFlag) {
				treasureWindow.SetActive(true);
				BuyDiamondWindow.SetSpriteName(treasureItem, stageIcon.treasureCategory, 1);
				treasureNum.text = "x" + stageIcon.treasureNum;
			}else{
				treasureWindow.SetActive(false);
			}
			
			if (stars > 0) {
				treasureCheck.gameObject.SetActive(true);
			}else{
				treasureCheck.gameObject.SetActive(false);
			}
		}else{
			treasureWindow.SetActive(false);
		}
	}

	/// <summary>
	/// Variant for a user-made stage. A null stage returns before the window is flagged open. The
	/// create flags and producer data set here are cleared again by CloseReadyWindow and Start.
	/// </summary>
	public void OpenReadyWindow (UserStage userStage) {
		if (userStage == null) {
			return;
		}
		
		readyWindow.openFlag = true;
		
		int stars = 0;
		int stageNumber = userStage.id;

		if (userStage != null) {
			NewStageModeManager.CreateFlag = true;
			NewStageModeManager.ProducerName = userStage.userName;
			NewStageModeManager.Psid = userStage.id.ToString();

			// Stars come from the local record for this stage id; with no record, the row stays
			// unlit.
			Tbl_Stage localStageData = SaveData.instance.oRMAccess.LoadStageCreate(stageNumber);

			StageData.SetCreateStageData(userStage.data);

			if (localStageData != null) {
				stars = localStageData.Stage_Data;
			}else{
				stars = 0;
			}
			
			stageNumLabel.text = "CREATE:" + userStage.userName;
		}
		
		for (int i = 0, max = readyStars.Count; i < max; i++) {
			if (readyStars[i] == null) {
				continue;
			}
			
			if (stars > i) {
				readyStars[i].spriteName = "result_star_1";
				readyStars[i].SetDimensions(100, 100);
			}else{
				readyStars[i].spriteName = "result_star_2";
				readyStars[i].SetDimensions(100, 100);
			}
		}
		
		itemSelectLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "アイテムを選ぶ" : "Choose items";
		
		checkItemLock (jokerDeck, UNLOCK_LAZER, SaveData.instance.data.lazerItem, PaddleManager.Type.Lazer);
		checkItemLock (jokerItem, UNLOCK_BARRIER, SaveData.instance.data.barrierItem, PaddleManager.Type.Barrier);
		checkItemLock (timerItem, UNLOCK_BIGITEM, SaveData.instance.data.bigItem, PaddleManager.Type.Big);

		// User stages never show treasure. The play lock is not evaluated here, so
		// SaveData.playLockFlag keeps its previous value.
		treasureWindow.SetActive(false);
	}

	/// <summary>
	/// Clears create mode so a normal stage opened later is not treated as a user stage.
	/// </summary>
	public void CloseReadyWindow () {
		NewStageModeManager.CreateFlag = false;
	}


	/// <summary>
	/// Starting needs at least one chance point, or the free Difficult option. The heart animation
	/// gets this object and the method name PlayStage, which loads the stage scene.
	/// </summary>
	private void Play () {
		bool heartFree = false;
		if (WorldManager.worldMode == WorldManager.Mode.Difficult && DiamondShop.DifficultStageFree) {
			heartFree = true;
		}

		if (SaveData.instance.data.chancePoint > 0 || heartFree) {
			if (StageData.EndlessEventFlag) {
				heart.PlayAnimation (this.gameObject, "PlayStage", playButton, heartFree);
			} else {
				heart.PlayAnimation (this.gameObject, "PlayStage", playButton, heartFree);
			}
			// Both filters are shown so the window takes no more taps while the heart animation
			// runs.
			readyWindow.endMyFillter.SetActive(true);
			animeFilter.SetActive(true);

			// Checked items with no stock are bought now: the price is taken from the real gem
			// count and the purchase is recorded. Items already in stock cost nothing here.
			if (jokerDeck.checkSprite.gameObject.activeSelf && SaveData.instance.data.lazerItem <= 0) {
				SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(jokerDeck.buyButton.itemType);
				jokerDeck.buyButton.BuySccessItem();
			}

			if (jokerItem.checkSprite.gameObject.activeSelf && SaveData.instance.data.barrierItem <= 0) {
				SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(jokerItem.buyButton.itemType);
				jokerItem.buyButton.BuySccessItem();
			}

			if (timerItem.checkSprite.gameObject.activeSelf && SaveData.instance.data.bigItem <= 0) {
				SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(timerItem.buyButton.itemType);
				timerItem.buyButton.BuySccessItem();
			}

			// The reservation counters go back to zero because the real deductions above replace
			// them.
			header.diamondDummy = 0;
			header.diamondDummyNow = 0;

			jokerDeck.update = false;
			jokerItem.update = false;
			timerItem.update = false;
		}else{
			// Without lives, the buy window opens, but only if its button is active in the
			// hierarchy.
			if (lifePointBuyButton.gameObject.activeInHierarchy) {
				lifePointBuyButton.OpenBuyWindow();
			}
		}
	}

	/// <summary>
	/// StageEventFlag picks the route: either the Event1 world map, or the time attack ready window
	/// with the endless flag set.
	/// </summary>
	private void PlayEndlessEvent () {
		if (StageEventFlag) {
			playAnalyticsButton.label = "StageSelect_EventMap";
			Cross.Android.Analytics.AnalyticsManager.SendEvent(playAnalyticsButton.category, playAnalyticsButton.action, playAnalyticsButton.label);
			SetEventMap();
		}else{
			playAnalyticsButton.label = "StageSelect_TimeAttackEvent";
			StageData.EndlessEventFlag = true;
			OpenReadyWindow();
		}
	}

	private void PlayStage () {
		SceneManager2.instance.Load("NewStage");
	}

	/// <summary>
	/// The item name is matched against the first three enum values by their names. A name that
	/// matches none leaves itemNumber at 0, which is then handled as enum value 0.
	/// </summary>
	private void UseItem (string itemName) {
		int itemNumber = 0;
		int itemCount = 0;
		StageItem targetJokerItem = null;

		for (int i = 0; i < 3; i++) {
			if (((PaddleManager.Type) i).ToString() == itemName) {
				itemNumber = i;
				break;
			}
		}
		// Each case applies the same Normal-mode unlock rule as checkItemLock and returns on a
		// locked item. Otherwise it picks up the stock count and its slot.
		switch ((PaddleManager.Type) itemNumber) {
		case PaddleManager.Type.Barrier:
			if (SaveData.instance.data.stageStars.Count + 1 < StageSelectManager.UNLOCK_BARRIER && WorldManager.worldMode == WorldManager.Mode.Normal) {
				return;
			}
			itemCount = SaveData.instance.data.barrierItem;
			targetJokerItem = jokerItem;
			break;
		case PaddleManager.Type.Lazer:
			if (SaveData.instance.data.stageStars.Count + 1 < StageSelectManager.UNLOCK_LAZER && WorldManager.worldMode == WorldManager.Mode.Normal) {
				return;
			}
			itemCount = SaveData.instance.data.lazerItem;
			targetJokerItem = jokerDeck;
			break;
		case PaddleManager.Type.Big:
			if (SaveData.instance.data.stageStars.Count + 1 < StageSelectManager.UNLOCK_BIGITEM && WorldManager.worldMode == WorldManager.Mode.Normal) {
				return;
			}
			itemCount = SaveData.instance.data.bigItem;
			targetJokerItem = timerItem;
			break;
		}

		if (targetJokerItem == null) {
			return;
		}

		int price = BuyDiamondButton.GetPriceButton(targetJokerItem.buyButton.itemType);
		
		itemHelpLabel.text = BuyDiamondButton.GetDescriptionTextNonNewLine (targetJokerItem.buyButton.itemType);

		// A toggle is allowed if the item is in stock, if the unreserved gems cover the price, or
		// if it is already checked, so unchecking always works. With 30 gems, 20 reserved and a
		// price of 15, only 10 are free, so an unchecked, unstocked item opens the shop instead.
		if (itemCount > 0 ||
			(SaveData.instance.data.diamondPoint - header.diamondDummy) >= price ||
			targetJokerItem.checkSprite.gameObject.activeSelf) {
			
			// The check mark follows PaddleManager.SetItem's result. For an unstocked item,
			// checking it reserves the price in diamondDummy and unchecking it releases the price.
			targetJokerItem.checkSprite.gameObject.SetActive(PaddleManager.SetItem((PaddleManager.Type) itemNumber));
			if(itemCount <= 0) {
				if(targetJokerItem.checkSprite.gameObject.activeSelf) {
					header.diamondDummy += price;
				}else{
					header.diamondDummy -= price;
				}
			}
		} else {
			diamondShopWindow.openFlag = true;
		}
	}

	/// <summary>
	/// When the map requests an automatic next stage, the filter blocks input until
	/// SetNextStageReadyWindow hides it again, runs the unlock check and opens the ready window for
	/// the stageIcon field.
	/// </summary>
	private void InitNextStageMotion () {
		if (!StageMapManager.autoNextStageOpen) {
			return;
		}

		if (!animeFilter.activeSelf) {
			animeFilter.SetActive(true);
		}
	}

	private void SetNextStageReadyWindow () {
		if (animeFilter.activeSelf) {
			animeFilter.SetActive(false);
		}
		unlockManager.CheckUnlockItem();
		OpenReadyWindow(stageIcon);
	}

	private void InitStageStarNum () {
		stageStarNum.text = ""+WorldManager.getStageStarsNum();
	}

	/// <summary>
	/// The poker round target comes from the table, indexed by the number of battle unlocks used.
	/// Past the table, it grows by 50000 per further unlock. With 31 entries ending at 4450,
	/// unlockBattle 31 gives 54450 and 32 gives 104450.
	/// </summary>
	private void InitPlayLock() {
		if (SaveData.instance.data.unlockBattle < unlockstrokeNum.Length) {
			unlockStrokeTarget = unlockstrokeNum[SaveData.instance.data.unlockBattle];
		} else {

			unlockStrokeTarget = unlockstrokeNum[unlockstrokeNum.Length-1] +
				(50000 * (SaveData.instance.data.unlockBattle-unlockstrokeNum.Length+1));
		}

		if (unlockFacebookFlag && DiamondShop.FacebookFlag) {
			unlockFacebookObject.SetActive(true);
		}else{
			// When the invitation option is hidden, the three remaining options are moved to fixed
			// positions to fill its space.
			unlockDiamondObject.transform.localPosition = new Vector3(0f, 125f, 0f);
			unlockStarObject.transform.localPosition = new Vector3(0f, -15f,0f);
			unlockStrokeObject.transform.localPosition = new Vector3(0f, -155f, 0f);
			
			unlockFacebookObject.SetActive(false);
		}
	}

	/// <summary>
	/// While the lock window is open, its labels are rebuilt every frame, so the countdown and
	/// counts stay live.
	/// </summary>
	private void UpdatePlayLock() {
		if(playLockWindow.openFlag) {
			float time = 0f;
			string text = string.Empty;

			if(unlockTimeFlag) {
				time = SaveData.instance.data.playLockTimer;
				if(time < 0f) {
					time = 0f;
				}
				
				// Seconds are shown as hh:mm:ss; for example, 3725 becomes 01:02:05. The time text
				// is built only when unlockTimeFlag is set and stays empty otherwise.
				text = ((int) (time / 60 / 60) % 60).ToString("00") + ":" + ((int) (time / 60) % 60).ToString("00") + ":" + ((int) (time % 60)).ToString("00");
			}

			if(MainManager.instance.GetLanguageIsJapanese()) {
				unlockTitleLabel.text = "ステージをアンロック！";
				unlockTimeTitleLabel.text = "時間でアンロック";
				unlockTimeLabel.text = text;
				unlockDiamondTitleLabel.text = "宝石でアンロック";
				unlockDiamondLabel.text = "x" + 10;
				unlockStarTitleLabel.text = "ステージ" + stageMin + "～" + stageMax + "の★の数";
				unlockStarLabel.text = totalStarNum + "/" + needStarNum;
				unlockTicketTitleLabel.text = "チケットでアンロック";
				unlockTicketLabel.text = "￥99"; 
				unlockFacebookTitleLabel.text = "友達招待でアンロック";
				unlockFacebookLabel.text = "友達招待";
				unlockStrokeTitleLabel.text = "ポーカーで遊んでアンロック";
				unlockStrokeLabel.text = SaveData.instance.data.battleNum + "/\n" + unlockStrokeTarget;
			} else {
				unlockTitleLabel.text = "Stage unlock！";
				unlockTimeTitleLabel.text = "Unlock time";
				unlockTimeLabel.text = text;
				unlockDiamondTitleLabel.text = "Unlock Jewel";
				unlockDiamondLabel.text = "x" + 10;
				unlockStarTitleLabel.text = "Unlock stars";
				unlockStarTitleLabel.text = "Stage" + stageMin + "～" + stageMax + " total star";
				unlockStarLabel.text = totalStarNum + "/" + needStarNum;
				unlockTicketTitleLabel.text = "Unlock ticket";
				unlockTicketLabel.text = "＄0.99";
				unlockFacebookTitleLabel.text = "Unlock invitation";
				unlockFacebookLabel.text = "Invitation";
				unlockStrokeTitleLabel.text = "Unlock total times Poker";
				unlockStrokeLabel.text = SaveData.instance.data.battleNum + "/\n" + unlockStrokeTarget;
			}
		}

		// After SaveData marks the lock as opened and the timer has run out, the lock collider is
		// disabled and its filter shown. If the lock window is still open, it and the shop windows
		// close first, and the tween starts on a later frame once the window is inactive.
		if(SaveData.instance.playUnlockFlag && SaveData.instance.data.playLockTimer <= 0) {
			playLockCollider.GetComponent<Collider>().enabled = false;
			playLockAnimeFilter.gameObject.SetActive(true);

			if(playLockWindow.window.activeSelf) {
				if(playLockWindow.openFlag) {
					playLockWindow.openFlag = false;
				}

				diamondItemInfoWindow.Close();
				diamondShopWindow.Close();
			} else if(!playLockAnimeFlag) {
				playLockAnimeFlag = true;
					
				MainManager.instance.PlaySound(MainManager.SoundType.StageLockOpen);
				iTween.ScaleTo(playLockSprite.gameObject, iTween.Hash("scale", Vector3.zero, "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInBounce, "oncompletetarget", this.gameObject, "oncomplete", "PlayLockTweenEnd"));
				iTween.RotateTo(playLockSprite.gameObject, iTween.Hash("z", 720, "time", 0.9f));	
			}
		} else {
			playLockCollider.GetComponent<Collider>().enabled = true;
			playLockAnimeFilter.gameObject.SetActive(false);
		}

		// While locked, only the buy-lock button takes taps and the play button does not; the two
		// swap back once playLockFlag clears.
		buyLockStageButton.GetComponent<Collider>().enabled = SaveData.instance.playLockFlag;
		playButtonCollider.GetComponent<Collider>().enabled = !SaveData.instance.playLockFlag;
	}

	/// <summary>
	/// Clearing both SaveData flags sends UpdatePlayLock to its locked-off branch on later frames,
	/// which re-enables the lock collider and hides its filter.
	/// </summary>
	private void PlayLockTweenEnd() {
		playLock.gameObject.SetActive(false);
		SaveData.instance.playLockFlag = false;
		SaveData.instance.playUnlockFlag = false;
		playLockParticle.Play();
	}

	/// <summary>
	/// Uses the star totals taken when the ready window opened; a shortfall shows the message
	/// window instead.
	/// </summary>
	private void StageUnlockStarButton() {
		if(totalStarNum >= needStarNum) {
			SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Star);
		}else{
			playLockTextWindow.text = MainManager.instance.GetLanguageIsJapanese() ? "★が足りないよ！" : "Short of star";
			playLockTextWindow.Open();
		}
	}

	/// <summary>
	/// Compares the lifetime poker round count with the target fixed in InitPlayLock.
	/// </summary>
	private void StageUnlockStrokeButton() {
		if (SaveData.instance.data.battleNum >= unlockStrokeTarget) {
			SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Stroke);
		}else{
			playLockTextWindow.text = MainManager.instance.GetLanguageIsJapanese() ? "ポーカー回数が足りないよ！" : "Short of Battle";
			playLockTextWindow.Open();
		}
	}

	/// <summary>
	/// Opens the stage by time only once the saved timer has reached zero or below.
	/// </summary>
	private void StageUnlockTimeButton() {
		if(SaveData.instance.data.playLockTimer <= 0) {
			SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Time);
		} else {
			playLockTextWindow.text = MainManager.instance.GetLanguageIsJapanese() ? "もう少し待ってね！" : "Please wait";
			playLockTextWindow.Open();
		}
	}

	/// <summary>
	/// The fixed price of 10 gems matches the label shown in UpdatePlayLock. The gems are deducted
	/// before the unlock is recorded, and a shortfall opens the gem shop.
	/// </summary>
	private void StageUnlockDiamondButton() {
		if(SaveData.instance.data.diamondPoint >= 10) {
			SaveData.instance.data.diamondPoint -= 10;
			SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Diamond);
		} else {
			diamondShopWindow.openFlag = true;
		}
	}

	private void StageUnlockFacebookButton() {
		MainManager.instance.facebookInviteManager.OpenFacebookInviteWindowStagePlayLock();
	}


	public void InitBattle () {
	}

	/// <summary>
	/// Choices 1 to 4 set the lowest bet to 1, 10, 100 or 1000. Any other number keeps the previous
	/// value, and text that is not a number throws before the scene load.
	/// </summary>
	public void PlayBattle (string no) {
		int choice = int.Parse (no);

		switch (choice) {
		case 1:
			VideoPokerManager.lowestprice = 1;
			break;
		case 2:
			VideoPokerManager.lowestprice = 10;
			break;
		case 3:
			VideoPokerManager.lowestprice = 100;
			break;
		case 4:
			VideoPokerManager.lowestprice = 1000;
			break;
		}

		SceneManager2.instance.Load("VideoPoker");
	}

	public void SceneBattle () {
		SceneManager2.instance.Load("Battle");
	}

	public void OpenBattle () {
		battleWindow.Open();
	}

	/// <summary>
	/// Ids 1 to 10 name poker hands in ascending rank, from one pair to five of a kind; any other
	/// id returns "no_pair".
	/// </summary>
	private string GetClearCondition (int clearId) {
		switch (clearId) {
		case 10:
			return MainManager.instance.GetLanguageIsJapanese() ? "ファイブカードを揃える" : "Align the Five of a kind";
		case 9:
			return MainManager.instance.GetLanguageIsJapanese() ? "ロイヤルストレートフラッシュを揃える" : "Align the Royal Flush";
		case 8:
			return MainManager.instance.GetLanguageIsJapanese() ? "ストレートフラッシュを揃える" : "Align the Straight Flush";
		case 7:
			return MainManager.instance.GetLanguageIsJapanese() ? "フォーカードを揃える" : "Align the Four of a kind";
		case 6:
			return MainManager.instance.GetLanguageIsJapanese() ? "フルハウスを揃える" : "Align the Full House";
		case 5:
			return MainManager.instance.GetLanguageIsJapanese() ? "フラッシュを揃える" : "Align the Flush";
		case 4:
			return MainManager.instance.GetLanguageIsJapanese() ? "ストレートを揃える" : "Align the Straight";
		case 3:
			return MainManager.instance.GetLanguageIsJapanese() ? "スリーカードを揃える" : "Align the Three of a kind";
		case 2:
			return MainManager.instance.GetLanguageIsJapanese() ? "ツーペアを揃える" : "Align the Two pair";
		case 1:
			return MainManager.instance.GetLanguageIsJapanese() ? "ワンペアを揃える" : "Align the One pair";
		default :
			return "no_pair";
		}
	}

	/// <summary>
	/// An item is unlocked in every non-Normal mode, or when the star entries plus one reach its
	/// threshold. For Lazer at 9, eight entries give 9 and unlock it. A locked item hides its
	/// count, dims its sprite, shows the lock and loses its check mark.
	/// </summary>
	private void checkItemLock (StageItem stageItem, int unlockStageNum, int itemNum, PaddleManager.Type itemNo) {
		if (SaveData.instance.data.stageStars.Count+1 >= unlockStageNum || WorldManager.worldMode != WorldManager.Mode.Normal) {
			stageItem.numLabel.text = "x" + itemNum;
			stageItem.itemSprite.alpha = 256f;
			if (stageItem.lockSprite.gameObject.activeSelf) {
				stageItem.lockSprite.gameObject.SetActive(false);
			}
			// An unlocked item with no stock loses a check mark left from an earlier opening, and with
			// it its selection and the gems reserved for it.
			if (itemNum <= 0 && stageItem.checkSprite.gameObject.activeSelf) {
				stageItem.checkSprite.gameObject.SetActive(PaddleManager.SetItem(itemNo));
				header.diamondDummy -= BuyDiamondButton.GetPriceButton(stageItem.buyButton.itemType);
			}
		}else{
			stageItem.numLabel.text = " ";
			stageItem.itemSprite.alpha = 0.3f;
			if (!stageItem.lockSprite.gameObject.activeSelf) {
				stageItem.lockSprite.gameObject.SetActive(true);
			}
			if (stageItem.checkSprite.gameObject.activeSelf) {
				stageItem.checkSprite.gameObject.SetActive(false);
			}
		}

		// A default item requested elsewhere is selected once through UseItem, then the request
		// resets to Total.
		if (ItemDefaultUseNo == itemNo) {
			UseItem (ItemDefaultUseNo.ToString ());
			ItemDefaultUseNo = PaddleManager.Type.Total;
		}
	}

	[SerializeField]
	private Header header;
	public UILabel itemHelpLabel;

	public GameObject animeFilter;

	public StageIcon stageIcon;
	public UILabel stageStarNum;

	public GameObject playLock;
	public BoxCollider playLockCollider;
	public UISprite playLockSprite;
	public GameObject playLockAnimeFilter;
	public ParticleSystem playLockParticle;
	/// <summary>
	/// Guards the unlock tween so UpdatePlayLock starts it only once; OpenReadyWindow clears it for
	/// a newly locked stage.
	/// </summary>
	private bool playLockAnimeFlag;
	public MessageWindow playLockWindow;
	public MessageWindow playLockTextWindow;
	public BuyDiamondWindow diamondItemInfoWindow;
	public UILabel unlockTitleLabel;
	public UISprite unlockBackground;
	public GameObject unlockButtonObject;
	public GameObject unlockBuyObject;
	public GameObject unlockDiamondObject;
	public GameObject unlockStarObject;
	public GameObject unlockTimeObject;
	public GameObject unlockStrokeObject;
	public GameObject unlockFacebookObject;
	public UILabel unlockTimeTitleLabel;
	public UILabel unlockTimeLabel;
	public UILabel unlockDiamondTitleLabel;
	public UILabel unlockDiamondLabel;
	public UILabel unlockStarTitleLabel;
	public UILabel unlockStarLabel;
	public UILabel unlockTicketTitleLabel;
	public UILabel unlockTicketLabel;
	public UILabel unlockFacebookTitleLabel;
	public UILabel unlockFacebookLabel;
	public UILabel unlockStrokeTitleLabel;
	public UILabel unlockStrokeLabel;
	public MessageWindow diamondShopWindow;

	public BoxCollider buyLockStageButton;
	public BoxCollider playButtonCollider;

	/// <summary>
	/// Keeps the lock countdown from being started more than once by this screen instance.
	/// </summary>
	private bool playLockTimerflg;

	[SerializeField]
	private List<GameObject> readyWindowList = new List<GameObject>();
	/// <summary>
	/// Poker rounds needed for each successive battle unlock, indexed by SaveData.data.unlockBattle
	/// in InitPlayLock.
	/// </summary>
	private int[] unlockstrokeNum = {15, 50, 150, 300, 450, 600, 750, 900, 1050, 1200, 1350, 1500, 1650, 1800, 1950, 2100, 2250, 2400, 2550, 2700, 2850, 3000, 3150, 3300, 3450, 3600, 3750, 3900, 4150, 4300, 4450};

	private int stageMin;
	private int stageMax;
	private int totalStarNum;
	private int needStarNum;
	private int unlockStrokeTarget;
	private bool unlockTimeFlag;
	private bool unlockFacebookFlag;

	/**
	 * ビンゴカード用
	 */
	public UILabel bingocard1Label;
	public UILabel bingocard2Label;
	public UILabel bingocard3Label;
	public UILabel bingocard4Label;

	public MessageWindow connectWindow;
}
