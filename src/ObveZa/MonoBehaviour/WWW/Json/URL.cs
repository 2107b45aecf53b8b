// ----------------------------------------------------
// ObveZa.MonoBehaviour.WWW.Json.URL
// ----------------------------------------------------

namespace ObveZa.MonoBehaviour.WWW.Json{

	/// <summary>
	/// Builds each endpoint address at compile time by appending a path to Main. For example,
	/// UpdateUserStatus is Main followed by /user/updateUserStatus. Because Main is const, editing
	/// it moves every member at once, but assemblies that reference these constants keep the old
	/// text until they are rebuilt.
	/// </summary>
	public static class URL{
		/// <summary>
		/// Main ends without a slash and every path below begins with one, so concatenation yields
		/// exactly one separator between host part and path.
		/// </summary>
		public const string	Main							= "https://lb2.game-server.example/HittingBall_2Web/rest";							// URL
		public const string	UpdateUserStatus				= Main + "/user/updateUserStatus";															// ユーザー更新処理接続先URL
		public const string	InsertUserScore					= Main + "/battle/insertUserScore";														// スコア保存処理接続先URL
		public const string	LoadRankingList					= Main + "/battle/loadRankingList";														// ランキングリスト取得処理接続先URL
		public const string	InsertUserLogin					= Main + "/history/insertUserLogin";													// ログイン履歴登録処理接続先URL
		public const string	InsertUserAction				= Main + "/history/insertUserAction";													// アクション履歴登録処理接続先URL
		/// <summary>
		/// The four action-history endpoints differ only in suffix. insertUserAction,
		/// insertUserAction_2, insertUserAction2 and insertUserAction2_2 are separate paths, so a
		/// caller must choose the member whose path the receiving route expects.
		/// </summary>
		public const string	InsertUserAction_2				= Main + "/history/insertUserAction_2";												// アクション履歴登録処理接続先URL
		public const string	InsertUserAction2				= Main + "/history/insertUserAction2";													// アクション履歴登録処理接続先URL
		public const string	InsertUserAction2_2				= Main + "/history/insertUserAction2_2";												// アクション履歴登録処理接続先URL
		public const string	LoadAdStatus					= Main + "/user/loadAdStatus";																// 広告状態取得処理接続先URL
		public const string	LoadAdStatusById				= Main + "/user/loadAdStatusById";														// 広告状態取得処理接続先URL
		public const string	LoadIncentiveFlgResource		= Main + "/user/loadIncentiveFlgResource";										// インセンティブチャンス取得処理接続先URL
		/// <summary>
		/// Several member names differ from their paths: UtilFlags maps to checkUtil,
		/// InsertDeviceToken to updateDeviceTokenStatus, GetFBAlreadyInvitedIds to
		/// getFBInvitedFriendIdList, and CheckNgPurchase to check_ng. When matching these against
		/// server routes, search by the path text rather than by the member name.
		/// </summary>
		public const string	UtilFlags						= Main + "/user/checkUtil";																		// ユーティリティフラグ接続先URL
		public const string	InsertUserPurchase				= Main + "/history/insertUserPurchase";												// 課金履歴登録処理接続先URL
		public const string	InsertUserItems					= Main + "/history/insertUserItems";													// アイテム履歴登録処理接続先URL
		public const string	LoadStarRankingList				= Main + "/battle/loadStarRankingList";												// 星数ランキングリスト取得処理接続先URL
		public const string	RequestPresentList				= Main + "/user/requestPresentList";													// 受取可能プレゼント毎年処理接続先URL
		public const string	RequestPresentHistory			= Main + "/user/requestPresentHistory";												// 受取プレゼント履歴更新処理接続先URL
		public const string	RequestPresentItem				= Main + "/user/requestPresentItem";													// 課金処理成功後反映先URL
		public const string	LoadDateTime					= Main + "/battle/loadDateTime";															// システム日付取得処理接続先URL
		/// <summary>
		/// LoadCurrentEvent, LoadEventRewards and LoadEventUserRank use paths whose last segment
		/// starts with an upper-case letter, while the battle_w variants below start in lower case.
		/// Each path text stays exactly as written here.
		/// </summary>
		public const string	LoadCurrentEvent				= Main + "/battle/LoadCurrentEvent";													// 現在開催イベント情報読み込みURL
		public const string	LoadEventRewards				= Main + "/battle/LoadEventRewards";													// イベント報酬読み込みURL
		public const string	LoadEventUserRank				= Main + "/battle/LoadEventUserRank";													// イベントユーザランク読み込みURL
		public const string	InsertEventUserScore			= Main + "/battle/insertEventUserScore";											// イベントスコア更新URL
		/// <summary>
		/// The three Jewel12 members carry upper-case B, C and D in their names but lower-case b, c
		/// and d in their paths, so the address for LoadUserStatusJewel12B ends in
		/// loadUserStatusJewel12b.
		/// </summary>
		public const string	LoadUserStatusJewel12B			= Main + "/user/loadUserStatusJewel12b";											// 基本ステータス情報取得処理URL
		public const string	LoadUserStatusJewel12C			= Main + "/user/loadUserStatusJewel12c";											// 基本ステータス情報取得処理URL
		public const string	LoadUserStatusJewel12D			= Main + "/user/loadUserStatusJewel12d";											// 基本ステータス情報取得処理URL
		public const string	UpdateCatStatus3				= Main + "/user/updateCatStatus3";														// 猫状態更新処理接続先URL
		public const string	UpdateHouseStatus				= Main + "/user/updateHouseStatus";														// 家状態更新処理接続先URL
		public const string	UpdateBowlStatus				= Main + "/user/updateBowlStatus";														// 器状態更新処理接続先URL
		public const string	UpdateFroolStatus				= Main + "/user/updateFroolStatus";														// 床状態更新処理接続先URL
		public const string	UpdateTrimStatus				= Main + "/user/updateTrimStatus";														// トリマー状態更新処理接続先URL
		public const string	UpdateCurtainStatus				= Main + "/user/updateCurtainStatus";													// カーテン状態更新処理接続先URL
		public const string	UpdateFoodStatus				= Main + "/user/updateFoodStatus";														// 食べもの状態更新処理接続先URL
		public const string	UpdateWallStatus				= Main + "/user/updateWallStatus";														// 壁状態更新処理接続先URL
		public const string	UpdateWindowStatus				= Main + "/user/updateWindowStatus";													// 窓状態更新処理接続先URL
		public const string	UpdateMatStatus					= Main + "/user/updateMatStatus";															// マット状態更新処理接続先URL
		public const string	UpdateDangleStatus				= Main + "/user/updateDangleStatus";													// ぶら下げ状態更新処理接続先URL
		public const string	UpdateToyStatus					= Main + "/user/updateToyStatus";															// おもちゃ状態更新処理接続先URL
		public const string	DeviceLoadChangeCode			= Main + "/device/loadChangeCode";														// 移行コード取得処理
		public const string	DeviceExecuteDeviceChange		= Main + "/device/executeDeviceChange";												// 端末移行実行処理
		public const string	LoadProductInfo					= Main + "/user/loadProductInfo";															// プロダクト情報取得処理
		public const string	LoadAdReferrerType				= Main + "/referrer/loadAdReferrerType";											// リファラタイプ取得処理
		public const string	InsertFacebook					= Main + "/facebook/insertFacebook";													// FACEBOOK新規登録処理
		public const string	UpdateFacebookUser				= Main + "/facebook/updateFacebookUser";											// FACEBOOKユーザー更新処理
		public const string	GetFBAlreadyInvitedIds			= Main + "/user/getFBInvitedFriendIdList";											// 招待済みFB ID取得URL
		public const string	InsertFBInvitation				= Main + "/user/insertUserFBInvitation";											// 招待済みFB Id
		public const string	InsertDeviceToken				= Main + "/user/updateDeviceTokenStatus";											// iOSデバイストークン登録処理
		public const string	CheckNgPurchase					= Main + "/user/check_ng";																		// NG確認処理
		/// <summary>
		/// Members prefixed with W point to the battle_w segment instead of battle. For instance,
		/// WLoadDateTime is Main plus /battle_w/loadDateTime, while LoadDateTime uses
		/// /battle/loadDateTime, so the two reach different routes.
		/// </summary>
		public const string	WLoadEventInfo					= Main + "/battle_w/loadEventInfo";														// イベント情報読み込みURL
		public const string	WLoadEventRewards				= Main + "/battle_w/loadEventRewards";												// イベント報酬読み込みURL
		public const string	WLoadEventUserRank				= Main + "/battle_w/loadEventUserRank";												// イベントユーザランク読み込みURL
		public const string	WInsertUserScore				= Main + "/battle_w/insertUserScore";													// スコア保存処理接続先URL
		public const string	WLoadDateTime					= Main + "/battle_w/loadDateTime";														// システム日付取得処理接続先URL

		public const string	LoadBadgeRankingList			= Main + "/battle/loadBadgeRankingList";											// バッジランキングリスト取得処理接続先URL
		public const string	UpdateUserScore2				= Main + "/battle/updateUserScore2";													// 総合ランキング更新処理
		public const string	LoadUserRank2					= Main + "/battle/loadUserRank2";															// 総合ランキング取得処理
		public const string	UpdateUserOuchiInfo				= Main + "/friend/updateUserOuchiInfo";												// おうちユーザー情報更新処理接続先URL
		public const string	LoadUserOuchiInfo				= Main + "/friend/loadUserOuchiInfo";													// おうちユーザー情報取得処理接続先URL
		public const string	LoadOuchiUserList				= Main + "/friend/loadOuchiUserList";													// おうちユーザーリスト取得処理接続先URL
		public const string	LoadNadeEsaRank					= Main + "/battle/loadNadeEsaRank";														// 総合ランキング取得処理
		public const string	GetAdId							= Main + "/user/getAdId";																			// 広告識別ID取得URL
		public const string	LosdPostingStageList			= Main + "/user/losdPostingStageList";												// 自慢リスト取得処理接続先URL
		public const string	InsertPostingStage				= Main + "/user/insertPostingStage";													// 自慢登録処理接続先URL
		public const string	UpdatePostingStage				= Main + "/user/updatePostingStage";													// 自慢更新処理接続先URL
	}

	/// <summary>
	/// URL2 repeats many of URL's member names over a different Main, whose value uses plain http
	/// with an explicit port 8080. The same member name therefore resolves to a different address
	/// depending on the class written: URL2.LoadDateTime and URL.LoadDateTime share the path but
	/// not the host. URL2 lacks many of URL's members, such as the W-prefixed and house-status
	/// ones.
	/// </summary>
	public static class URL2{
		public const string	Main							= "http://app4.game-server.example:8080/b/rest";																						// URL
		public const string	UpdateUserStatus				= Main + "/user/updateUserStatus";																						// ユーザー更新処理接続先URL
		public const string	InsertUserScore					= Main + "/battle/insertUserScore";																						// スコア保存処理接続先URL
		public const string LoadRankingList                 = Main + "/battle/loadRankingList";                                                                     // ランキングリスト取得処理接続先URL
		public const string	InsertUserLogin					= Main + "/history/insertUserLogin";																					// ログイン履歴登録処理接続先URL
		public const string	InsertUserAction				= Main + "/history/insertUserAction";																					// アクション履歴登録処理接続先URL
		public const string	LoadAdStatus					= Main + "/user/loadAdStatus";																							// 広告状態取得処理接続先URL
		public const string	LoadAdStatusById				= Main + "/user/loadAdStatusById";																						// 広告状態取得処理接続先URL
		public const string	LoadIncentiveFlgResource		= Main + "/user/loadIncentiveFlgResource";																				// インセンティブチャンス取得処理接続先URL
		public const string	UtilFlags						= Main + "/user/checkUtil";																								// ユーティリティフラグ接続先URL
		public const string	InsertUserPurchase				= Main + "/history/insertUserPurchase";																					// 課金履歴登録処理接続先URL
		public const string	InsertUserItems					= Main + "/history/insertUserItems";																					// アイテム履歴登録処理接続先URL
		public const string	LoadStarRankingList				= Main + "/battle/loadStarRankingList";																					// 星数ランキングリスト取得処理接続先URL		
		public const string RequestPresentList              = Main + "/user/requestPresentList";                                                                                      // 受取可能プレゼント毎年処理接続先URL
		public const string RequestPresentHistory           = Main + "/user/requestPresentHistory";                                                                                   // 受取プレゼント履歴更新処理接続先URL
		public const string RequestPresentItem              = Main + "/user/requestPresentItem";                                                                                      // 課金処理成功後反映先URL
		public const string	LoadDateTime					= Main + "/battle/loadDateTime";																							// システム日付取得処理接続先URL
		public const string	LoadCurrentEvent				= Main + "/battle/LoadCurrentEvent";																						// 現在開催イベント情報読み込みURL
		public const string	LoadEventRewards				= Main + "/battle/LoadEventRewards";																					// イベント報酬読み込みURL
		public const string	LoadEventUserRank				= Main + "/battle/LoadEventUserRank";																					// イベントユーザランク読み込みURL
		public const string	InsertEventUserScore			= Main + "/battle/insertEventUserScore";																				// イベントスコア更新URL
		/// <summary>
		/// DeleteUserEvent and ExistUserStatus exist only in URL2. URL has no members with these
		/// names, so switching such a caller from URL2 to URL fails to compile rather than silently
		/// changing the address.
		/// </summary>
		public const string	DeleteUserEvent					= Main + "/battle/deleteUserEvent";																						// イベント参加情報削除URL
		public const string	ExistUserStatus					= Main + "/user/existUserStatus";																						// 存在ユーザー判定処理
	}
}
