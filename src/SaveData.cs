/*
 * The player's progress, one object of the Start scene kept for the whole run. data (with the
 * stars of the other modes and the answered dialogs) is kept with XmlSerializer in
 * Application.persistentDataPath/SaveData.xml: Save() writes it, and so do pause and quit. The
 * things owned live in the databases (ORMAccess), the dog master in ORMAccessMst; the lists the
 * scenes read (dog kinds, owned dogs, mix patterns) are kept here. Pairings and skill
 * cool-downs count down in real time while the game runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using ZDatabase;
using ZDatabase.Datas;
using ObveZa.MonoBehaviour.WWW.Json;

public class SaveData : MonoBehaviour
{
	//------------------------------------
	//					Values
	//------------------------------------
	public enum PlayUnlockType
	{
		Star,
		Stroke,
		Time,
		Diamond,
		Facebook,
	}

	/// <summary>
	/// The player's profile and counters.
	/// </summary>
	public class Data
	{
		public List<int> stageStars = new List<int>();
		public int coinNum;
		public int chancePoint = 5;
		public int diamondPoint;
		public double playTime;
		public int loginTotal;
		public int lazerItem;
		public int barrierItem;
		public int bigItem;
		public string userName = string.Empty;
		public float addChanceTimer = 1800f;
		public int addChance;
		public bool muteFlag;
		public bool muteSEFlag;
		public bool notificationFlag;
		public bool babyNotificationFlag = true;
		public bool pushNotificationFlag = true;
		public int friendStrokeGetNum;
		public int unityAdsDaily;
		public int facebookInviteNum;
		public int stageCreateDaily;
		public int playLockStage = PlayLockFirstStage;
		public float playLockTimer = -1f;
		public int unlockBattle;
		public int battleNum;
		public string deviceId = string.Empty;
		public int user_id;
		public string resisteredId = string.Empty;
		public int incentiveParam;
		public int catCapacityCurrent = 1;
		public int babyCatCapacityCurrent = 1;
		public int strokeNum;
		public int level = 1;
		public int facebookFirstLogin;
		public int continuePoint;
		public int hammerPoint;
		public int eventContinueTicket;
		public int continueLoginTotal;
		public int totalLoginDay;
		public int continueLoginTotalCat;
		public int totalLoginDayCat;
		public int badgeNum;
		public int newUser;
		public int adUser;
		public long logoutTime;
		public int tapJoyPoints;
		public int endressScore;
	}

	/// <summary>
	/// The stars of the Event1 and Difficult stages (Normal ones are data.stageStars).
	/// </summary>
	public class StageStarsData
	{
		public List<int> eventStage1 = new List<int>();
		public List<int> difficult = new List<int>();
	}

	/// <summary>
	/// The puppies that a mix pattern can give, with their weights.
	/// </summary>
	public class Mix
	{
		public List<Mst_Mix> born = new List<Mst_Mix>();

		public void Add(Mix mix)
		{
			born.AddRange(mix.born);
		}
	}

	/// <summary>
	/// What the save file holds.
	/// </summary>
	public class SaveFile
	{
		public Data data;
		public StageStarsData stageStarsData;
		public List<int> dialogOkIdList = new List<int>();
		public List<int> dialogNoIdList = new List<int>();
	}

	/// <summary>
	/// A dog's count-down (pairing rest time or skill cool-down), in seconds. It is counted in
	/// double so that a long count-down taken down frame by frame stays exact.
	/// </summary>
	private class CatTimer
	{
		public int catNo;
		public int identityNo;
		public double time;
	}

	private const string SaveFileName = "SaveData.xml";

	/// <summary>
	/// The play lock: the first locked Normal stage, then one more lock every PlayLockStageNum
	/// stages. A lock opens with two stars a stage over the PlayLockStageNum stages before it, or
	/// after PlayLockTime seconds, or by the other routes.
	/// </summary>
	private const int PlayLockFirstStage = 21;
	private const int PlayLockStageNum = 10;
	private const int PlayLockNeedStarPerStage = 2;
	private const float PlayLockTime = 3 * 60 * 60f;

	/// <summary>
	/// Stars of all modes needed for each level.
	/// </summary>
	public const int LevelStarNum = 3;

	//------------------------------------
	//					Fields
	//------------------------------------
	public static SaveData instance;

	public Data data;
	public StageStarsData stageStarsData;

	public ORMAccess oRMAccess;
	public ORMAccessMst oRMAccessMst;
	public ORMAccessDeviceId oRMAccessDeviceId;

	public List<Mst_Cat> mst_catList = new List<Mst_Cat>();
	public List<Tbl_User_Item> tbl_user_catList = new List<Tbl_User_Item>();
	public List<Mix> mixList = new List<Mix>();

	/// <summary>
	/// The stage open in the ready window is behind the play lock.
	/// </summary>
	public bool playLockFlag;
	/// <summary>
	/// The lock has just been opened; the stage select plays the unlock and clears it.
	/// </summary>
	public bool playUnlockFlag;

	/// <summary>
	/// Pats and meals since the last report to the server.
	/// </summary>
	public int loginStrokeNum;
	public int loginEatNum;

	private List<Mst_Skill> mst_skillList = new List<Mst_Skill>();
	private List<int> dialogOkIdList = new List<int>();
	private List<int> dialogNoIdList = new List<int>();
	private List<CatTimer> couplingCatList = new List<CatTimer>();
	private List<CatTimer> skillCoolTimeCatList = new List<CatTimer>();
	private bool sendGetCatDataFlag;
	private float lastRealtime;
	/// <summary>
	/// data.playLockTimer counted in double; it follows data.playLockTimer when another part sets it.
	/// </summary>
	private double playLockTimer;

	//------------------------------------
	//				Life cycle
	//------------------------------------
	private void Awake()
	{
		if (instance != null) {
			Destroy(this);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		Load();

		oRMAccess = new ORMAccess();
		oRMAccessMst = new ORMAccessMst();
		oRMAccessDeviceId = new ORMAccessDeviceId();

		mst_catList = oRMAccessMst.GetMstCatAll();
		mst_skillList = oRMAccessMst.GetMstSkillAll();
		LoadMix();
		LoadUserCat();
		LoadCouplingCat();
		LoadSkillCoolTimeCat();

		InitDeviceId();

		lastRealtime = Time.realtimeSinceStartup;
		playLockTimer = data.playLockTimer;
		CountDownPlayLockOffline();
	}

	private void Update()
	{
		float time = Time.realtimeSinceStartup - lastRealtime;
		lastRealtime = Time.realtimeSinceStartup;

		CountDownCoupling(time);
		CountDownSkillCoolTime(time);
		CountDownPlayLock(time);
	}

	private void OnApplicationPause(bool pause)
	{
		if (pause) {
			Save();
		} else {
			lastRealtime = Time.realtimeSinceStartup;
			CountDownPlayLockOffline();
		}
	}

	private void OnApplicationQuit()
	{
		Save();
	}

	//------------------------------------
	//				Save file
	//------------------------------------
	public void Save()
	{
		SaveFile file = new SaveFile();
		file.data = data;
		file.stageStarsData = stageStarsData;
		file.dialogOkIdList = dialogOkIdList;
		file.dialogNoIdList = dialogNoIdList;
		using (StreamWriter writer = new StreamWriter(SaveFilePath, false, Encoding.UTF8)) {
			new XmlSerializer(typeof(SaveFile)).Serialize(writer, file);
		}
	}

	private void Load()
	{
		SaveFile file = null;
		if (File.Exists(SaveFilePath)) {
			using (StreamReader reader = new StreamReader(SaveFilePath, Encoding.UTF8)) {
				file = (SaveFile)new XmlSerializer(typeof(SaveFile)).Deserialize(reader);
			}
		}
		if (file == null) {
			file = new SaveFile();
		}
		data = file.data ?? new Data();
		stageStarsData = file.stageStarsData ?? new StageStarsData();
		dialogOkIdList = file.dialogOkIdList;
		dialogNoIdList = file.dialogNoIdList;
	}

	/// <summary>
	/// Gives the server requests a device id and a country from the first frame: the id the
	/// server gave, else the one kept apart from the save, else this device's own.
	/// </summary>
	private void InitDeviceId()
	{
		if (string.IsNullOrEmpty(Global.deviceId)) {
			Global.deviceId = data.deviceId;
		}
		if (string.IsNullOrEmpty(Global.deviceId)) {
			Global.deviceId = oRMAccessDeviceId.GetDeviceId();
		}
		if (string.IsNullOrEmpty(Global.deviceId)) {
			Global.deviceId = Utility.DeviceId;
		}
		if (string.IsNullOrEmpty(Global.country)) {
			Global.country = Utility.CountryCode;
		}
	}

	private static string SaveFilePath
	{
		get
		{
			return Path.Combine(Application.persistentDataPath, SaveFileName);
		}
	}

	//------------------------------------
	//				Stages
	//------------------------------------
	/// <summary>
	/// Keeps the best stars of one stage in the stage table (modeType 0 Normal, 1 Difficult,
	/// 2 Event).
	/// </summary>
	public void StageSave(int modeType, int stageNo, int stars)
	{
		oRMAccess.SaveStage(modeType, stageNo, stars);
	}

	/// <summary>
	/// The player level that the stars of all modes give. With force the level is set even when it
	/// is lower than the current one (the progress was replaced); without it, it only rises.
	/// </summary>
	public void SetLevelFromStar(bool force)
	{
		int level = WorldManager.getStageStarsNumAll() / LevelStarNum + 1;
		if (force || level > data.level) {
			data.level = level;
		}
	}

	public string JoinNormalStageStars()
	{
		return JoinStageStars(data.stageStars);
	}

	public string JoinEventStageStars()
	{
		return JoinStageStars(stageStarsData.eventStage1);
	}

	public string JoinDifficultStageStars()
	{
		return JoinStageStars(stageStarsData.difficult);
	}

	/// <summary>
	/// One digit for each stage.
	/// </summary>
	private static string JoinStageStars(List<int> stars)
	{
		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < stars.Count; i++) {
			builder.Append(stars[i]);
		}
		return builder.ToString();
	}

	/// <summary>
	/// The stock of the player, in the order that SetUserItems reads back, joined by '_'.
	/// </summary>
	public string JoinUserItems()
	{
		int[] items = {
			data.diamondPoint,
			data.coinNum,
			data.continuePoint,
			data.hammerPoint,
			data.bigItem,
			data.barrierItem,
			data.lazerItem,
			data.eventContinueTicket,
			data.catCapacityCurrent,
			data.babyCatCapacityCurrent,
			data.addChance,
		};
		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < items.Length; i++) {
			if (i > 0) {
				builder.Append('_');
			}
			builder.Append(items[i]);
		}
		return builder.ToString();
	}

	public void SetUserItems(int index, int value)
	{
		switch (index) {
		case 0: data.diamondPoint = value; break;
		case 1: data.coinNum = value; break;
		case 2: data.continuePoint = value; break;
		case 3: data.hammerPoint = value; break;
		case 4: data.bigItem = value; break;
		case 5: data.barrierItem = value; break;
		case 6: data.lazerItem = value; break;
		case 7: data.eventContinueTicket = value; break;
		case 8: data.catCapacityCurrent = value; break;
		case 9: data.babyCatCapacityCurrent = value; break;
		case 10: data.addChance = value; break;
		}
	}

	public List<Tbl_Score> GetScore()
	{
		return oRMAccess.GetScore();
	}

	//------------------------------------
	//				Play lock
	//------------------------------------
	/// <summary>
	/// Seconds to wait before the lock opens by time.
	/// </summary>
	public float GetPlayLockTime()
	{
		return PlayLockTime;
	}

	/// <summary>
	/// The first of the stages whose stars open the lock.
	/// </summary>
	public int CheckPlayLockStageMinNum()
	{
		return data.playLockStage - PlayLockStageNum;
	}

	/// <summary>
	/// How many stages (from CheckPlayLockStageMinNum on) count for the lock.
	/// </summary>
	public int CheckPlayLockStageMaxNum()
	{
		return PlayLockStageNum;
	}

	public int CalcPlayLockStageStarNum()
	{
		int stars = 0;
		int min = CheckPlayLockStageMinNum();
		for (int stage = min; stage < min + CheckPlayLockStageMaxNum(); stage++) {
			if (stage >= 1 && stage <= data.stageStars.Count) {
				stars += data.stageStars[stage - 1];
			}
		}
		return stars;
	}

	public int CalcNeedPlayLockStageStarNum()
	{
		return CheckPlayLockStageMaxNum() * PlayLockNeedStarPerStage;
	}

	/// <summary>
	/// Opens the lock: the next lock comes PlayLockStageNum stages later, with its timer not
	/// started. Opening by poker rounds raises the next poker target.
	/// </summary>
	public void AddPlayLockStage(PlayUnlockType type)
	{
		if (type == PlayUnlockType.Stroke) {
			data.unlockBattle++;
		}
		data.playLockStage += PlayLockStageNum;
		data.playLockTimer = -1f;
		playUnlockFlag = true;
		Save();
	}

	/// <summary>
	/// A started timer (above 0) runs down to 0; -1 means not started.
	/// </summary>
	private void CountDownPlayLock(float time)
	{
		if ((float)playLockTimer != data.playLockTimer) {
			playLockTimer = data.playLockTimer;
		}
		if (playLockTimer > 0) {
			playLockTimer = Math.Max(0, playLockTimer - time);
			data.playLockTimer = (float)playLockTimer;
		}
	}

	private void CountDownPlayLockOffline()
	{
		float time = (DateTime.Now.Ticks - data.logoutTime) / (float)TimeSpan.TicksPerSecond;
		if (data.logoutTime > 0 && time > 0f) {
			CountDownPlayLock(time);
		}
	}

	//------------------------------------
	//				Dialogs
	//------------------------------------
	public bool GetDialogOkIdList(int id)
	{
		return dialogOkIdList.Contains(id);
	}

	public bool GetDialogNoIdList(int id)
	{
		return dialogNoIdList.Contains(id);
	}

	public void SaveDialogOkIdList(int id, bool add)
	{
		if (add && !dialogOkIdList.Contains(id)) {
			dialogOkIdList.Add(id);
		} else if (!add) {
			dialogOkIdList.Remove(id);
		}
		Save();
	}

	public void SaveDialogNoIdList(int id)
	{
		if (!dialogNoIdList.Contains(id)) {
			dialogNoIdList.Add(id);
		}
		Save();
	}

	//------------------------------------
	//				Dogs
	//------------------------------------
	/// <summary>
	/// Reloads the owned dogs (those not sold).
	/// </summary>
	public void LoadUserCat()
	{
		tbl_user_catList = oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
		tbl_user_catList.RemoveAll(cat => cat.use_flag == (int)ORMAccess.UseFlagType.Delete);
	}

	/// <summary>
	/// The dog kind of this id, or null.
	/// </summary>
	public Mst_Cat SearchCat(int catId)
	{
		return mst_catList.Find(cat => cat.id == catId);
	}

	/// <summary>
	/// Owned dogs that are still puppies (size from 1 to 99 percent).
	/// </summary>
	public int GetBabyCatNum()
	{
		return tbl_user_catList.FindAll(cat => cat.state04 > 0 && cat.state04 < 100).Count;
	}

	public void UpdateItemUseFlag(ORMAccess.CategoryType category, int itemNo, int identityNo, ORMAccess.UseFlagType useFlag)
	{
		oRMAccess.UpdateDataItem(category, itemNo, identityNo, useFlag);
		if (category == ORMAccess.CategoryType.Cat) {
			LoadUserCat();
		}
	}

	/// <summary>
	/// Reports a dog or item that waits for the server (UseFlagType.Waiting). When the server
	/// takes it, it becomes owned (Get) and onDone gets its number; when the request fails, onDone
	/// gets -1. False while another report is on its way.
	/// </summary>
	public bool SendGetCatData(int catNo, int identityNo, int scale, ORMAccess.CategoryType category, Action<int> onDone = null)
	{
		if (sendGetCatDataFlag) {
			return false;
		}
		sendGetCatDataFlag = true;
		JsonManager.Create(URL.InsertUserItems,
			jo => {
				sendGetCatDataFlag = false;
				oRMAccess.UpdateDataItem(category, catNo, identityNo, ORMAccess.UseFlagType.Get);
				LoadUserCat();
				if (onDone != null) {
					onDone(catNo);
				}
			},
			jo => {
				sendGetCatDataFlag = false;
				if (onDone != null) {
					onDone(-1);
				}
			},
			null,
			"device_id", Global.deviceId,
			"item_category", ((int)category + 40).ToString(),
			"item_id", catNo.ToString(),
			"user_state01", identityNo.ToString(),
			"user_state02", scale.ToString(),
			"app_ver", "1"
		).Start();
		return true;
	}

	//------------------------------------
	//				Master
	//------------------------------------

	/// <summary>
	/// The skill text of a 0-based skill index in the player's language, or "".
	/// </summary>
	public string GetSkillDescription(int index)
	{
		if (index < 0 || index >= mst_skillList.Count) {
			return string.Empty;
		}
		return MainManager.Japanese(false) ? mst_skillList[index].description : mst_skillList[index].description_en;
	}

	/// <summary>
	/// One Mix for each pattern, pattern_id 1 first.
	/// </summary>
	private void LoadMix()
	{
		mixList = new List<Mix>();
		List<Mst_Mix> list = oRMAccessMst.GetMstMixAll();
		for (int i = 0; i < list.Count; i++) {
			while (mixList.Count < list[i].pattern_id) {
				mixList.Add(new Mix());
			}
			mixList[list[i].pattern_id - 1].born.Add(list[i]);
		}
	}

	//------------------------------------
	//				Pairing
	//------------------------------------
	/// <summary>
	/// Loads the dogs in a pairing with their rest times. A pairing with time left is in
	/// progress, one without is finished; the dogs' use flags are set to match.
	/// </summary>
	public void LoadCouplingCat()
	{
		couplingCatList.Clear();
		List<Tbl_User_Item> list = oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
		for (int i = 0; i < list.Count; i++) {
			int useFlag = list[i].use_flag;
			if (useFlag != (int)ORMAccess.UseFlagType.Coupling && useFlag != (int)ORMAccess.UseFlagType.CouplingInProgress && useFlag != (int)ORMAccess.UseFlagType.CouplingFinished) {
				continue;
			}
			ORMAccess.UseFlagType state = list[i].state05 > 0 ? ORMAccess.UseFlagType.CouplingInProgress : ORMAccess.UseFlagType.CouplingFinished;
			if (useFlag != (int)state) {
				oRMAccess.UpdateRestTime(ORMAccess.CategoryType.Cat, list[i].item_id, list[i].state03, list[i].state05, state);
			}
			couplingCatList.Add(new CatTimer { catNo = list[i].item_id, identityNo = list[i].state03, time = list[i].state05 });
		}
	}

	/// <summary>
	/// Takes time (seconds) off the pairings; with save the rest times are saved at once.
	/// </summary>
	public void InitCouplingCat(float time, bool save)
	{
		CountDownCoupling(time);
		if (save) {
			SaveCouplingCat();
		}
	}

	public void SaveCouplingCat()
	{
		for (int i = 0; i < couplingCatList.Count; i++) {
			CatTimer cat = couplingCatList[i];
			oRMAccess.UpdateRestTime(ORMAccess.CategoryType.Cat, cat.catNo, cat.identityNo, (int)Math.Ceiling(cat.time), cat.time > 0 ? ORMAccess.UseFlagType.CouplingInProgress : ORMAccess.UseFlagType.CouplingFinished);
		}
	}

	/// <summary>
	/// Seconds until the pairing in progress finishes, 0 when none is.
	/// </summary>
	public float CalcCouplingRestTime()
	{
		double restTime = 0;
		for (int i = 0; i < couplingCatList.Count; i++) {
			if (couplingCatList[i].time > 0 && (restTime <= 0 || couplingCatList[i].time < restTime)) {
				restTime = couplingCatList[i].time;
			}
		}
		return (float)restTime;
	}

	/// <summary>
	/// A pairing that runs out is finished at once in the database.
	/// </summary>
	private void CountDownCoupling(float time)
	{
		for (int i = 0; i < couplingCatList.Count; i++) {
			CatTimer cat = couplingCatList[i];
			if (cat.time <= 0) {
				continue;
			}
			cat.time -= time;
			if (cat.time <= 0) {
				cat.time = 0;
				oRMAccess.UpdateRestTime(ORMAccess.CategoryType.Cat, cat.catNo, cat.identityNo, 0, ORMAccess.UseFlagType.CouplingFinished);
			}
		}
	}

	//------------------------------------
	//				Skills
	//------------------------------------
	/// <summary>
	/// Loads the skill cool-downs of the owned dogs.
	/// </summary>
	public void LoadSkillCoolTimeCat()
	{
		skillCoolTimeCatList.Clear();
		List<Tbl_User_Item> list = oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
		for (int i = 0; i < list.Count; i++) {
			if (list[i].state06 > 0 && list[i].use_flag != (int)ORMAccess.UseFlagType.Delete) {
				skillCoolTimeCatList.Add(new CatTimer { catNo = list[i].item_id, identityNo = list[i].state03, time = list[i].state06 });
			}
		}
	}

	/// <summary>
	/// Takes time (seconds) off the skill cool-downs; with save they are saved at once.
	/// </summary>
	public void InitSkillCoolTimeCat(float time, bool save)
	{
		CountDownSkillCoolTime(time);
		if (save) {
			SaveSkillCoolTimeCat();
		}
	}

	public void SaveSkillCoolTimeCat()
	{
		for (int i = 0; i < skillCoolTimeCatList.Count; i++) {
			CatTimer cat = skillCoolTimeCatList[i];
			oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, cat.catNo, cat.identityNo, 6, (int)Math.Ceiling(cat.time));
		}
	}

	/// <summary>
	/// Seconds until the dog's skill can be used again, 0 when it can.
	/// </summary>
	public float GetSkillCoolTime(int itemId, int identityNo)
	{
		CatTimer cat = skillCoolTimeCatList.Find(timer => timer.catNo == itemId && timer.identityNo == identityNo);
		return cat != null ? (float)cat.time : 0f;
	}

	private void CountDownSkillCoolTime(float time)
	{
		for (int i = 0; i < skillCoolTimeCatList.Count; i++) {
			CatTimer cat = skillCoolTimeCatList[i];
			if (cat.time <= 0) {
				continue;
			}
			cat.time -= time;
			if (cat.time <= 0) {
				cat.time = 0;
				oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, cat.catNo, cat.identityNo, 6, 0);
			}
		}
	}
}
