// The ranking window (RankingManager): its opener buttons (star, coin battle and coin stroke rankings) and the
// window with the top 20, the player's rank, the Star/World tabs, the day switch and the back button.
using UnityEngine;

public static class RankingWindow
{
	/// <summary>
	/// Builds a Ranking node under parent that holds the RankingManager, and returns that manager;
	/// the buttons made here send to this node, so each tap reaches a RankingManager method by its
	/// name.
	/// </summary>
	public static RankingManager Build(GameObject parent)
	{
		var root = Make.Node("Ranking", parent);
		var ranking = root.AddComponent<RankingManager>();

		// The three opener buttons sit on the Ranking node, outside RankingWindow; each sends its
		// method with no parameter, so the manager picks star, coin battle or coin stroke rankings
		// by which method arrives.
		Windows.Send("RankingButton", root, root, "SetRanking", null, "dog_ranking");
		Windows.Send("CoinRankingButton", root, root, "SetBattleRanking", null, "coin_ranking");
		Windows.Send("StrokeRankingButton", root, root, "SetStrokeRanking", null, "stroke_ranking");

		ranking.messageWindowPanel = Make.Window("RankingWindow", root);

		var offset = Make.Node("RankingOffset", root, false);
		ranking.offsetObject = offset;
		var panel = Make.Add<UIPanel>("Panel", offset);
		// These fields are filled by name through Make.Set, so each string must match a
		// RankingManager field as spelled, overRallButton and the Fillter names below included.
		Make.Set(ranking, "panel", panel);
		Make.Set(ranking, "limitTop", Make.Node("LimitTop", offset));
		Make.Set(ranking, "limitBottom", Make.Node("LimitBottom", offset));
		// IndexList lives under the panel, and Index adds one row under it that the manager keeps
		// as indexOriginal.
		ranking.indexListObject = Make.Node("IndexList", panel.gameObject);
		ranking.indexOriginal = Index(ranking.indexListObject);
		ranking.reloadLabel = Make.Label("ReloadLabel", offset);

		// Star and World tabs both send SwitchTab, told apart by the parameter "Star" or "World";
		// each filter is a child of its tab, while LocalFilter and the three period filters get no
		// button here.
		ranking.starFilter = Make.Sprite("StarFilter", Windows.Send("StarTab", offset, root, "SwitchTab", "Star", "tab_star").gameObject, "tab_filter").gameObject;
		ranking.worldFilter = Make.Sprite("WorldFilter", Windows.Send("WorldTab", offset, root, "SwitchTab", "World", "tab_world").gameObject, "tab_filter").gameObject;
		ranking.localFilter = Make.Sprite("LocalFilter", offset, "tab_filter").gameObject;
		ranking.periodGameobject = Make.Node("Period", offset);
		ranking.todayFilter = Make.Sprite("TodayFilter", ranking.periodGameobject, "tab_filter").gameObject;
		ranking.yesterdayFilter = Make.Sprite("YesterdayFilter", ranking.periodGameobject, "tab_filter").gameObject;
		ranking.allFillter = Make.Sprite("AllFilter", ranking.periodGameobject, "tab_filter").gameObject;

		ranking.selfRankGameObject = Make.Node("SelfRank", offset);
		ranking.selfRankLabel = Make.Label("SelfRankLabel", ranking.selfRankGameObject);
		ranking.selfScoreLabel = Make.Label("SelfScoreLabel", ranking.selfRankGameObject);

		var strokeButtons = Make.Node("StrokeButtons", offset);
		Make.Set(ranking, "strokeRankingButton", strokeButtons);
		Make.Set(ranking, "strokeTypeLabel", Make.Label("Label", Windows.Send("StrokeTypeButton", strokeButtons, root, "ChangeStrokeType")));
		Make.Set(ranking, "nextLabel", Make.Label("Label", Windows.Send("NextButton", strokeButtons, root, "SetRankingNext")));
		Make.Set(ranking, "prevLabel", Make.Label("Label", Windows.Send("PrevButton", strokeButtons, root, "SetRankingPrev")));
		// DailyButton sends the same SetStrokeRanking as StrokeRankingButton, and OverallButton
		// the same SetBattleRanking as CoinRankingButton.
		var daily = Windows.Send("DailyButton", offset, root, "SetStrokeRanking", null, "tab_daily");
		var overall = Windows.Send("OverallButton", offset, root, "SetBattleRanking", null, "tab_overall");
		Make.Set(ranking, "dailyButton", daily);
		Make.Set(ranking, "overRallButton", overall);
		Make.Set(ranking, "dailyButtonFillter", Make.Sprite("Filter", daily, "tab_filter"));
		Make.Set(ranking, "overRallButtonFillter", Make.Sprite("Filter", overall, "tab_filter"));
		ranking.backButton = Windows.Send("BackButton", offset, root, "TouchBackButton", null, "bt_back");

		// Message and TouchFilter hang from the Ranking node rather than from RankingOffset.
		ranking.messageWindow = Make.Node("Message", root, false);
		ranking.messageText = Make.Label("MessageText", ranking.messageWindow);
		ranking.touchFillter = Make.Sprite("TouchFilter", root, "filter").gameObject;
		return ranking;
	}

	/// <summary>
	/// Builds one ranking row: labels for rank, name, point, stage, country and date plus a flag
	/// sprite, all direct children of the row.
	/// </summary>
	static RankingIndex Index(GameObject parent)
	{
		var index = Make.Add<RankingIndex>("Index", parent);
		index.rank = Make.Label("Rank", index.gameObject);
		index.playerName = Make.Label("Name", index.gameObject);
		index.point = Make.Label("Point", index.gameObject);
		index.stage = Make.Label("Stage", index.gameObject);
		index.country = Make.Label("Country", index.gameObject);
		index.countrySprite = Make.Sprite("Flag", index.gameObject);
		index.date = Make.Label("Date", index.gameObject);
		return index;
	}
}
