/*
 * Holds string constants, most of them snake_case field keys, plus a few fixed values: a device
 * ID, a country code and two application version values. Nothing here pairs a key with a value;
 * callers combine them when building a request body. JSON object keys are compared as exact
 * strings, so each key text has to stay exactly as written for the field to be read under it.
 * Because every member is const, C# copies its value into each assembly that references it at
 * compile time, so an edited value reaches another assembly only after that assembly is rebuilt.
 * Some names share one key text, and using either name gives the same field.
 */
namespace ObveZa.MonoBehaviour.WWW.Json{
	public static class Post{
		// ----------------------------------------------------

		public const	string	UNITY_DEVICE_ID						= "123456789";									// デバイスID
		/// <summary>
		/// UNITY_DEVICE_ID above and this constant are literal values rather than key names, unlike
		/// the snake_case strings that begin at DeviceID.
		/// </summary>
		public const	string	UNITY_COUNTRY						= "JP";												// 国コード

		/// <summary>
		/// DeviceID and CountryCode hold only the key texts. Pairing them with the two literal
		/// values above is left to the calling code.
		/// </summary>
		public const	string	DeviceID							= "device_id";										// デバイスID
		public const	string	CountryCode							= "country_code";								// 国コード
		public const	string	UserName							= "user_name";									// ユーザー名
		/// <summary>
		/// UserValue01 has the same text as UserValue1 further down, so both names yield the key
		/// user_value01.
		/// </summary>
		public const	string	UserValue01							= "user_value01";							// ユーザー値

		public const	string	Period								= "period";											// 期間
		public const	string	SortType							= "sort_type";									// ソートタイプ

		public const	string	TotalPlaytime						= "total_playtime";							// トータルプレイ時間
		public const	string	UserState1							= "user_state01";							// ユーザーステータス01
		public const	string	UserState2							= "user_state02";							// ユーザーステータス02
		public const	string	UserState3							= "user_state03";							// ユーザーステータス03
		public const	string	UserState4							= "user_state04";							// ユーザーステータス04
		public const	string	UserState5							= "user_state05";							// ユーザーステータス05
		public const	string	UserState6							= "user_state06";							// ユーザーステータス06
		public const	string	UserState7							= "user_state07";							// ユーザーステータス07
		public const	string	UserState8							= "user_state08";							// ユーザーステータス08
		public const	string	UserState10							= "user_state10";							// ユーザーステータス10
		public const	string	UserState11							= "user_state11";							// ユーザーステータス11
		public const	string	UserAchieve							= "user_achieve";								// 実績
		public const	string	UserEvent							= "user_event";								// 広告・イベント
		public const	string	UserDifficult						= "user_difficult";							// 難易度
		public const	string	UserItems							= "user_items";									// アイテム

		public const	string	PushFlag							= "push_flag";									// プッシュ配信フラグ

		public const	string	Comment								= "comment";									// 備考

		public const	string	ActionCategory						= "action_category";						// アクションカテゴリ
		public const	string	ActionState01						= "action_state01";							// アクションステータス01
		public const	string	ActionState02						= "action_state02";							// アクションステータス02
		public const	string	ActionState03						= "action_state03";							// アクションステータス03
		public const	string	DispType							= "disp_type";									// 広告リンク
		public const	string	AppVerStr							= "app_ver";										// アプリバージョン
		/// <summary>
		/// AppVerStr is a key, while AppVerCode and AppVer are values. AppVerCode is the only int
		/// constant in the class, and AppVer is the text "1", not a number. Post2 declares the same
		/// AppVer name with the text "2", so the class a caller writes decides which text goes out
		/// under app_ver.
		/// </summary>
		public const	int			AppVerCode						= 46;														// アプリケーションバージョン
		public const	string	AppVer								= "1";													// アプリケーションバージョン

		public const	string	ItemCategory						= "item_category";							// アイテムカテゴリ
		public const	string	ItemRank							= "item_rank";									// アイテムランク
		public const	string	ItemBefore							= "item_before";								// アイテム所持数：購入前
		public const	string	ItemAfter							= "item_after";									// アイテム所持数：購入後
		public const	string	CompleteStatus						= "complete_status";						// 完了ステータス
		public const	string	PruductId							= "pruduct_id";									// プロダクトid
		public const	string	CashValue							= "cash_value";									// 金額
		public const	string	OrderNumber							= "order_number";								// オーダー番号

		public const	string	Id									= "id";													// id
		public const	string	ItemId								= "item_id";										// アイテムId

		public const	string	CoinType							= "coin_type";									// コインタイプ
		public const	string	CoinUsage							= "coin_usage";									// コイン用途
		public const	string	CoinBefore							= "coin_before";								// コインの所持数：獲得前
		public const	string	CoinAfter							= "coin_after";									// コインの所持数：獲得後

		public const	string	PresentId							= "present_id";									// プレゼントID
		public const	string	EventId								= "event_id";										// イベントID

		// 汎用
		public const	string	TypeId								= "type_id";										// タイプ or 取得区分
		/// <summary>
		/// The five general-purpose values map to user_value01 through user_value05. Only the first
		/// of them overlaps with UserValue01 above.
		/// </summary>
		public const	string	UserValue1							= "user_value01";							// 汎用値１
		public const	string	UserValue2							= "user_value02";							// 汎用値２
		public const	string	UserValue3							= "user_value03";							// 汎用値３
		public const	string	UserValue4							= "user_value04";							// 汎用値４
		public const	string	UserValue5							= "user_value05";							// 汎用値５

		// 移行
		public const	string	InvitationCode						= "invitation_code";							// 招待コード
		public const	string	ChangeCode							= "change_code";									// 移行コード
		public const	string	DeleteFlg							= "delete_flg";										// フラグ

		public const	string	CatState							= "cat_state";										// 猫状態
		
		// Facebook
		public const	string	FacebookId							= "facebook_id";									// Facebook ID
		public const	string	RequestId							= "request_id";									// リクエストID
		
		// 汎用、整数項目
		public const	string	Int01								= "int01";											// 汎用、整数項目1
		public const	string	Int02								= "int02";											// 汎用、整数項目2
		public const	string	Int03								= "int03";											// 汎用、整数項目3
		public const	string	Int04								= "int04";											// 汎用、整数項目4
		public const	string	Int05								= "int05";											// 汎用、整数項目5

		// 汎用、文字列項目
		public const	string	String01							= "string01";									// 汎用、文字列項目1
		public const	string	String02							= "string02";									// 汎用、文字列項目2
		public const	string	String03							= "string03";									// 汎用、文字列項目3
		public const	string	String04							= "string04";									// 汎用、文字列項目4
		public const	string	String05							= "string05";									// 汎用、文字列項目5

		// FACEBOOK識別
		public const	string	FBIdentity							= "friend_identity";							// FBID直取得、及び識別用ID

		// デバイストークン識別
		public const	string	DeviceToken							= "device_token";							// iOS：デバイストークン

		// カテゴリーID
		public const	string	CategoryId							= "category_id";							// カテゴリーID

		// スコア
		public const	string	UserScore							= "user_score";									// 汎用、ユーザースコア
		/// <summary>
		/// The key forms differ in padding. user_score2 has no leading zero, while user_value01 and
		/// user_state01 do. So keys cannot all be built by formatting a number with one pattern:
		/// formatting 2 as two digits gives user_score02, which is not this key.
		/// </summary>
		public const	string	UserScore2							= "user_score2";								// 汎用、ユーザースコア
		
		// 汎用、日付、タイプ
		public const	string	DateType							= "date_type";								// 汎用、日付、タイプ

		// ランキング
		public const	string	OuchiUserId							= "ouchi_user_id";							// おうちIDユーザー用

		// 猫、家、設備基データ
		public const	string	Cats								= "cats";											// 猫
		public const	string	Bowl								= "bowl";											// 器
		public const	string	Curtain								= "curtain";									// カーテン
		public const	string	Dangle								= "dangle";										// ぶら下げ
		public const	string	Floor								= "floor";										// 床
		public const	string	Food								= "food";											// 食べ物
		public const	string	House								= "house";											// 家
		public const	string	Mat									= "mat";												// マット
		public const	string	Toy									= "toy";											// おもちゃ
		public const	string	Trimmer								= "trimmer";									// トリマー
		public const	string	Wall								= "wall";											// 壁
		public const	string	Window								= "window";										// 窓

		public const	string	IconId								= "icon_id";									// アイコンID
		public const	string	UserLevel							= "user_level";									// ユーザーレベル

		/// <summary>
		/// PsId is the only key in the class written in camelCase (psId) rather than snake_case,
		/// and it must be sent with that exact casing.
		/// </summary>
		public const	string	PsId								= "psId";											// 種別ID

		public const	string	Star								= "star";											// 星の数
		public const	string	PlayTime							= "play_time";									// ゲームプレイ時間
		public const	string	Score								= "score";											// スコア
		public const	string	Good								= "good";											// グッド数

		public const	string	StageData							= "stage_data";								// ステージデータ
		public const	string	ListId								= "list_id";										// リストID
	}
}
