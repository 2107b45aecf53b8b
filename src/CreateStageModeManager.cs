/*
 * Runs the stage editor scene. On Awake it logs an editor action, on Start it reloads any saved
 * editor stage into StageData and builds a 14 by 17 grid through CreateBlockManager, and each
 * frame it shows the filled-cell count. ExportStage and End turn the grid into the quoted
 * stage-string format and store it in StageData, PlayerPrefs and createStageData, then either open
 * the try window or return to stage select. The remaining methods handle retry, star saving, the
 * result animation chain and ads, using static fields such as gameMode and firstClearFlag.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;
using ObveZa.MonoBehaviour.WWW.Json.Data;
using ObveZa.MonoBehaviour.WWW.Json.Util;
public class CreateStageModeManager : MonoBehaviour {
	public enum GameMode {
		Init=0,
		Game=1,
		Clear=2,
		Result=3,
		GameOver=4,
		Miss=5,
		Stop=6,
		End=7,
	}
	public UILabel resultLabel;
	private float curve;
	private bool gameresult;
	private bool gameOverFlg;
	public GameObject backGround;
	public UISprite filter;
	public LevelUpManager levelUpManager;
	public LevelMeter levelMeter;
	public string colerEraizerKey = "colerEraizerNum";
	public string deleteOneKey = "DeleteOneNum";
	public bool colerEraizer;
	public bool deleteOne;
	public MessageWindow messageWindow;
	public static GameMode gameMode;
	private GameMode initMode;
	private ORMAccess refORMAccess;
	private List<Tbl_Stage> listStage;
	public ResultWindow resultWindow;
	private int stageNo;
	public UILabel blockNumLabel;
	private float playTime;	// Play time seconds
	public int restTouchTotal;
	private float restTouchValue;
	private float speed=10;
	public float gametimer;
	public bool clearCondition;
	public MessageWindow diamondWindow;
	public int bet=50;
	public List<CallMethod> clearCallMethodList=new List<CallMethod> ();
	public CreateBlockManager blockManager;
	public Score score;

	[HideInInspector]
	public bool resultFlag;
	public int prevStarTotal;
	private int starTotal;
	private bool retryFlag;

	public BuyDiamondButton lifeBuyButton;
	// Use this for initialization

	void Awake () {
		// Closes one open banner and lowers the shared banner count.
		if (BannerObject.bannerviewCount > 0){
			BannerObject.bannerviewCount--;
			BannerObject.controller.Close();
		}
		gameMode=GameMode.Init;
		SendAction (true);
	}

	private bool animationflag;
	public MessageWindow continueWindow;
	public StarManager starManager;
	private bool newCat;
	private bool endFlag;
	public MessageWindow lastStageClearWindow;
	public const string ReadCreateStageKey = "read_create_stage_key";
	void Start () {
		// An empty string means nothing was saved, so StageData keeps its current stage and the
		// grid is built from that.
		string createData = PlayerPrefs.GetString(ReadCreateStageKey, string.Empty);
		if(createData != string.Empty){
			StageData.SetTryStageData(createData);
		}
		BlocksInstantiate ();
	}
	void BlocksInstantiate(){
		blockManager.numX = 14;
		// 17 rows also selects CreateBlockManager's tall-grid layout and cell height.
		blockManager.numY = 17;
		blockManager.StartCreate ();
	}
	public void ModeResult(){
		continueWindow.Close ();
		gameMode = GameMode.Result;
	}
	/// <summary>
	/// Static, so it survives scene loads. SaveStarData sets it, and Retry or StageBack consume it.
	/// </summary>
	static bool firstClearFlag = false;
	void Update () {
		UpdateTimer ();
		blockNumLabel.text = ""+CreateBlock.blockNum;
	}

	void UpdateTimer ()
	{
		playTime += Time.deltaTime;
	}

	// Restore touch
	public float restTouch {
		get {
			return restTouchValue;
		}
		set {
			restTouchValue = value;
		}
	}
	void UpdateRestTouch ()
	{
	}
	// Restore touch decrement ( Touch )
	void RestTouchDecrement ()
	{
		restTouch--;
	}
	void InitAnalytics ()
	{
	}
	/// <summary>
	/// retryFlag makes any later call do nothing, so repeated taps load the scene once. After a
	/// first clear, the map's next-stage motion is queued; otherwise the ready window opens on
	/// arrival.
	/// </summary>
	void Retry(){
	   if (retryFlag) {
			return;
		}
		retryFlag=true;
		if (firstClearFlag) {
						firstClearFlag = false;
						StageMapManager.SetNextStageMotion ();
						SceneManager2.instance.Load ("StageSelect000");
				} else {
						StageSelectManager.ReadyWindowStartOpen = true;
						SceneManager2.instance.Load ("StageSelect000");
				}
	}
	void RetrySameStage(){
		if (retryFlag) {
			return;
		}
		// Paddle power-ups are cleared before any reload. Without chance points the buy window
		// opens instead, and retryFlag stays false so the player can try again.
		PaddleManager.itemBarrier = false;
		PaddleManager.itemBig = false;
		PaddleManager.itemLazer = false;
		if(SaveData.instance.data.chancePoint>0){
			retryFlag = true;
			WorldManager.SetStageNumber (stageNo);
			SceneManager2.instance.Load ("NewStage");
		}else{
			lifeBuyButton.OpenBuyWindow();
		}
	}
	/// <summary>
	/// Builds the full per-stage star list with this stage's entry replaced or appended, then saves
	/// it. For example, with 3 entries saved and stageNumber 4, indices 0 to 2 copy old values and
	/// index 3 adds starTotal; at i=4 nothing is added, so the loop breaks with 4 entries.
	/// firstClearFlag is set only when the current stage is the next unstarred one and not the
	/// last.
	/// </summary>
	public static void SaveStarData(int stageNumber,int starTotal){
		firstClearFlag = false;
		int stageStarsCount = WorldManager.GetStageStarsCount();
		
		List<int> datalist=WorldManager.GetStageStars ();
		if (CheckFirstClear (stageStarsCount)) {
			if( stageStarsCount+1<WorldManager.GetStageTotal()){
				firstClearFlag=true;
			}
		}
		List<int> stageStars = new List<int>();
		for(int i=0;;i++){
			if (i == stageNumber-1) {
				stageStars.Add(starTotal);
			}else if (i < stageStarsCount) {
				stageStars.Add(datalist[i]);
			}
			if (i >= stageStars.Count) {
				break;
			}
		}
		WorldManager.SaveStarData(stageStars,stageNumber,starTotal);
	}
	/// <summary>
	/// True when the current stage directly follows the last stage with saved stars, such as stage
	/// 4 with 3 entries saved.
	/// </summary>
	private static bool CheckFirstClear(int stageStarsCount) {
		return (WorldManager.GetStageNumber()-1 == stageStarsCount);
	}


	void StageBack(){
		if (firstClearFlag) {
						firstClearFlag = false;
						StageMapManager.SetNextStageMotion ();
				}
		StageSelectManager.ReadyWindowStartOpen = false;
		SceneManager2.instance.Load("StageSelect000");
	}


	void StartLevelUpAnime()
	{
		// On a level-up, the meter's callback goes to the level-up manager's Open; otherwise it
		// goes to CloseLevelUpAnime. The new-star tween runs first when there is one; otherwise
		// closing happens at once.
		if(levelUpManager.levelUp) {
			
			levelMeter.callMethod.target = levelUpManager.gameObject;
			levelMeter.callMethod.methodName = "Open";
		}else{
			levelMeter.callMethod.target = gameObject;
			levelMeter.callMethod.methodName = "CloseLevelUpAnime";
		}
		if(starManager.newStarFlag){
			starManager.StartNewStarTween();
		}else{
			CloseLevelUpAnime();
		}
	}

	void EndLevelUpAnime()
	{
		// Adds only the stars gained beyond the previous best.
		levelMeter.AddHaveStar(starTotal-prevStarTotal);
	}

	void CloseLevelUpAnime(){
		// endFlag lets LastStageCheck act. Closing then leads to the interstitial ad or straight
		// to AllEnd.
		endFlag = true;
		
		levelUpManager.Finish();
		ShowAd();
	}
	void LastStageCheck () {
		if (!endFlag) {
						return;
				}
		// The final-stage message shows only on the last stage, and only in Normal and Difficult
		// worlds.
		if (stageNo == WorldManager.GetStageTotal ()) {
						if (WorldManager.worldMode == WorldManager.Mode.Normal || WorldManager.worldMode == WorldManager.Mode.Difficult) {
								lastStageClearWindow.text = (MainManager.instance.GetLanguageIsJapanese ())
										? "最終ステージをクリアしました。\nステージ追加のアップデートまで\nもうしばらくお待ちください。"
										: "Last stage is cleared!\nPlease wait until \naddition of more stages.";
								lastStageClearWindow.openFlag = true;
						}
				}
	}
	/// <summary>
	/// Stages past the saved list have no previous stars and give 0. Otherwise the saved value for
	/// the 1-based stageNumber is returned.
	/// </summary>
	int GetPrevStarTotal (int stageNumber, int stageStarsCount) {
		if (stageNumber > stageStarsCount) {
			return 0;
		}
		else {
			return WorldManager.GetStageStars()[stageNumber-1];
		}
	}

	private int adDispStage;
	[SerializeField] private Cross.Android.Ad.AdController adResultInterstitial;

	/*
	 * Method list
	 */
	void Stop(){
		gameMode=GameMode.Stop;
		obj.SetActive(false);
	}

	void CloseMenu(){
		gameMode=GameMode.Game;
		obj.SetActive(true);
	}


	private bool gameOver;
	public GameObject obj;

	public List<GameObject> adIconRewardTopList;
	public List<GameObject> adIconRewardDownList;
	
	void InitAd(){
		adDispStage=DiamondShop.AdDispStage;
		// Icon ads appear only once enough stages have stars; with AdDispStage 5 that means at
		// least 4 entries. The lower icons use different odds and counts depending on AdUserCheck.
		if(SaveData.instance.data.stageStars.Count>=adDispStage-1){
			SetResultFooterIconAd(adIconRewardTopList,DiamondShop.ResultHeaderPercentage,DiamondShop.ResultHeaderNum);
			if(DiamondShop.AdUserCheck){
				SetResultFooterIconAd(adIconRewardDownList,DiamondShop.ResultFooterAdPercentage,DiamondShop.ResultFooterAdNum);
			}else{
				SetResultFooterIconAd(adIconRewardDownList,DiamondShop.ResultFooterNormalPercentage,DiamondShop.ResultFooterNormalNum);
			}
		}
		
	}
	void SetResultFooterIconAd(List<GameObject> list,int percentage,int dispNum){
		// A single roll decides the whole list. With percentage 30, a roll of 0 to 29 shows the
		// first dispNum non-null entries, and any other roll shows none. Entries are never hidden
		// here.
		if(Random.Range(0,100)<percentage){
			for(int i=0;i<list.Count;i++){
				if(list[i]!=null){
					if(i<dispNum){
						list[i].SetActive(true);
					}
				}
			}
		}
	}
	private void ShowAd() {
		if (SaveData.instance.data.stageStars.Count >= adDispStage-1) {
			// AllEnd is passed to Show as its callback. Below the threshold, AllEnd runs directly
			// with false.
			adResultInterstitial.Show (AllEnd);
		} 
		else {
			AllEnd(false);
		}
	}


	private void SetResultEndButton(bool dispFlag){
		if (resultEndButtonList != null) {
			for (int i=0,max=resultEndButtonList.Count; i<max; i++) {
				resultEndButtonList [i].SetActive (dispFlag);
			}
		}
	}
	
	/// <summary>
	/// The bool argument is not read.
	/// </summary>
	private void AllEnd(bool dummy) {
		Debug.Log ("AllEnd");
		LastStageCheck ();
		SetResultEndButton (true);
		MainManager.instance.OpenInformationDialog (2);
	}
	public List<GameObject> resultEndButtonList=new List<GameObject> ();
	public UILabel errorLabel;
	public MessageWindow errorWindow;
	public MessageWindow tryMessageWindow;
	public MessageWindow stageDataWindow;
	public UIInput stageDataExport;
	int objBlock=0;
	/// <summary>
	/// First counts warps, then writes each row as a quoted string of cell characters. Rows are
	/// joined by a plus and newline, and the last row ends with a comma. The header holds numX,
	/// numY and two score thresholds taken from ordinary blocks: 20 such blocks give 20×100×1.2 and
	/// 20×100×1.5. Validation runs after building, so a rejected layout saves nothing.
	/// </summary>
	void ExportStage(){
		objBlock=0;
		int warpNum=0;
		for (int i = 0; i < blockManager.numY; i++) {
			for (int j = 0; j < blockManager.numX; j++) {
					if(blockManager.blocks[i,j].blockmode==CreateBlock.Mode.Warp){
						warpNum++;
					}
			}
		}
		string blocks="";
		for (int i = 0; i < blockManager.numY; i++) {
			blocks+="\"";
			for (int j = 0; j < blockManager.numX; j++) {
				// GetStageDataChara raises objBlock for hard, bumper, bomb, arrow and warp cells,
				// so blockNum minus objBlock counts only Normal and BottomHard blocks.
				blocks+= GetStageDataChara(blockManager.blocks[i,j].blockmode,blockManager.blocks[i,j]);
			}
			blocks+=(i+1<blockManager.numY)?"\"+\n":"\",\n";
		}
		string result="\""+blockManager.numX+"\",\n";
		result+="\""+blockManager.numY+"\",\n";
		result+="\""+(CreateBlock.blockNum-objBlock)*100*1.2+"\",\n";
		result+="\""+(CreateBlock.blockNum-objBlock)*100*1.5+"\",\n";
		result+=blocks;
		// Only layouts with zero or exactly two warps get past these checks.
		if(warpNum==1){
			errorLabel.text = (MainManager.instance.GetLanguageIsJapanese()) ? "ワープは必ず2つ配置してください。" : "Please arragng two warps.";
			errorWindow.Open();
			return;

		}


		if(warpNum>2){
			errorLabel.text = (MainManager.instance.GetLanguageIsJapanese()) ? "ワープが2つ以上配置されています。" : "You cannot arrang two more warps.";
			errorWindow.Open();
			return;
		}
		
		// Needs at least one Normal or BottomHard block, because the other kinds are subtracted
		// out.
		if(CreateBlock.blockNum-objBlock<=0){
			errorLabel.text = (MainManager.instance.GetLanguageIsJapanese()) ? "ブロックを１つ以上配置してください。" : "Please arrage more than one block.";
			errorWindow.Open();
			return;
		}
		stageDataExport.value=result;
		createStageData = result;
		// StageData holds the string for the try run, PlayerPrefs lets Start reload it next time,
		// and the static field keeps it after this scene.
		StageData.SetTryStageData(result);
		PlayerPrefs.SetString(ReadCreateStageKey, result);
		NewStageModeManager.TryFlag = true;
		tryMessageWindow.Open();
	}
	public UILabel messageLabel;
	/// <summary>
	/// Reverses CreateBlockManager's parsing: each mode maps to the character StartCreate reads
	/// back, so Normal with life 2 gives "2". Because of the side effect on objBlock, callers reset
	/// it before each pass. A Direction cell with a number outside 1 to 4 leaves the switch and is
	/// written as "0".
	/// </summary>
	string GetStageDataChara(CreateBlock.Mode mode,CreateBlock block){
		switch (mode) {
		case CreateBlock.Mode.None:
				return "0";
		case CreateBlock.Mode.Normal:
			return ""+block.life;
		case CreateBlock.Mode.Hard:
			objBlock++;
			return "h";
		case CreateBlock.Mode.Bumper:
			objBlock++;
			return "b";
		case CreateBlock.Mode.Bomb:
			objBlock++;
			return "B";
		case CreateBlock.Mode.BottomHard:
			return "u";
		case CreateBlock.Mode.Direction:
			objBlock++;
			if(block.directionNum==1)
				return "↑";
			else if(block.directionNum==2)
				return "↓";
			else if(block.directionNum==3)
				return "←";
			else if(block.directionNum==4)
				return "→";
			break;
		case CreateBlock.Mode.Warp:
			objBlock++;
			return "w";
				
				
		}
		return "0";
	}
	/// <summary>
	/// Uses the same serialization as ExportStage but skips the warp and block checks, then returns
	/// to stage select.
	/// </summary>
	void End(){
		objBlock=0;
		string blocks="";
		for (int i = 0; i < blockManager.numY; i++) {
			blocks+="\"";
			for (int j = 0; j < blockManager.numX; j++) {
				blocks+= GetStageDataChara(blockManager.blocks[i,j].blockmode,blockManager.blocks[i,j]);
			}
			blocks+=(i+1<blockManager.numY)?"\"+\n":"\",\n";
			
		}
		string result="\""+blockManager.numX+"\",\n";
		result+="\""+blockManager.numY+"\",\n";
		result+="\""+(CreateBlock.blockNum-objBlock)*100*1.2+"\",\n";
		result+="\""+(CreateBlock.blockNum-objBlock)*100*1.5+"\",\n";
		result+=blocks;

		stageDataExport.value=result;
		createStageData = result;
		StageData.SetTryStageData(result);
		PlayerPrefs.SetString(ReadCreateStageKey, result);
		SceneManager2.instance.Load ("StageSelect000");
	}
	public void SendActionTestStage(){
		SendAction (false);
	}
	/// <summary>
	/// The list alternates names and values. Category 1 marks opening the editor and category 2 a
	/// test run. Nothing is sent while BlockManager.testFlag is set.
	/// </summary>
	public void SendAction(bool createStage){
		List<string> list = new List<string>();
		//Log送信
		list.Add ("device_id");
		list.Add (Global.deviceId);
		
		list.Add ("action_category");
		string actionCategory = (createStage) ? "1" : "2";
		list.Add (actionCategory);
		
		list.Add ("app_ver");
		list.Add ("1");
		
		if(!BlockManager.testFlag){
			JsonOperation jsonInsertUserAction=JsonManager.Create ("https://lb2.stages.example/HittingBall_2Web/rest/history/insertUserAction_2",list.ToArray());
			jsonInsertUserAction.Start();
		}
	}
	/// <summary>
	/// Static, so the last exported string outlives this scene.
	/// </summary>
	public static string createStageData;
}
