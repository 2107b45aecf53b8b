/*
 * Holds a second set of string constants of the same kind as Post, with many identical names and
 * key texts. Post2 sets AppVer to "2" and adds keys Post lacks, such as battle_category,
 * user_value06, user_value07 and login_datetime. It has no literal device or country value and no
 * int AppVerCode. Since both classes sit in one namespace with overlapping member names, a caller
 * chooses between them only by the class name it writes.
 */
namespace ObveZa.MonoBehaviour.WWW.Json{
	public static class Post2{
		// ----------------------------------------------------

		public const	string	DeviceID							= "device_id";										// デバイスID
		public const	string	CountryCode							= "country_code";								// 国コード
		public const	string	UserName							= "user_name";									// ユーザー名
		/// <summary>
		/// UserValue01 to UserValue04 here and UserValue1 to UserValue4 below produce the same four
		/// key texts, so each of those keys can be reached under two names.
		/// </summary>
		public const	string	UserValue01							= "user_value01";							// ユーザー値1
		public const	string	UserValue02							= "user_value02";							// ユーザー値2
		public const	string	UserValue03							= "user_value03";							// ユーザー値3
		public const	string	UserValue04							= "user_value04";							// ユーザー値4

		public const	string	Period								= "period";											// 期間
		public const	string	SortType							= "sort_type";									// ソートタイプ

		public const	string	TotalPlaytime						= "total_playtime";							// トータルプレイ時間
		public const	string	UserState1							= "user_state01";							// ユーザーステータス01
		public const	string	UserState2							= "user_state02";							// ユーザーステータス02
		public const	string	UserState3							= "user_state03";							// ユーザーステータス03
		public const	string	UserState4							= "user_state04";							// ユーザーステータス04
		public const	string	UserState5							= "user_state05";							// ユーザーステータス05
		public const	string	UserState6							= "user_state06";							// ユーザーステータス06

		public const	string	ActionCategory						= "action_category";						// アクションカテゴリ
		public const	string	ActionState01						= "action_state01";							// アクションステータス01
		public const	string	ActionState02						= "action_state02";							// アクションステータス02
		public const	string	ActionState03						= "action_state03";							// アクションステータス03
		public const	string	DispType							= "disp_type";									// 広告リンク
		public const	string	AppVerStr							= "app_ver";										// アプリバージョン
		/// <summary>
		/// AppVer is "2" here against "1" in Post, under the same member name and beside the same
		/// AppVerStr key text, app_ver.
		/// </summary>
		public const	string	AppVer								= "2";													// アプリケーションバージョン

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

		/// <summary>
		/// Battle_category is the only member here whose name contains an underscore. Its key text
		/// is battle_category, all lower case.
		/// </summary>
		public const	string	Battle_category					= "battle_category";							// バトルカテゴリ

		public const	string	EventId								= "event_id";										// イベントID

		// 汎用
		public const	string	TypeId								= "type_id";										// タイプ or 取得区分
		public const	string	UserValue1							= "user_value01";							// 汎用値１
		public const	string	UserValue2							= "user_value02";							// 汎用値２
		public const	string	UserValue3							= "user_value03";							// 汎用値３
		public const	string	UserValue4							= "user_value04";							// 汎用値４
		public const	string	UserValue5							= "user_value05";							// 汎用値５
		/// <summary>
		/// UserValue6 and UserValue7 extend the series to user_value07. Unlike the first four,
		/// these two have no two-digit-named twins.
		/// </summary>
		public const	string	UserValue6							= "user_value06";							// 汎用値６
		public const	string	UserValue7							= "user_value07";							// 汎用値７

		/// <summary>
		/// Nothing here fixes how the date and time under login_datetime are formatted. That is
		/// left to the code that fills the value.
		/// </summary>
		public const	string	LoginDateTime						= "login_datetime";							// ログインの日時
	}
}
