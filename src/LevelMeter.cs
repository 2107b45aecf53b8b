/*
 * The star meter of the stage result: the player's level and how far the stars of all modes have
 * filled the way to the next one. AddHaveStar fills in the stars just won, one after another
 * (the level shown rises each time the meter fills), then runs callMethod.
 */
using UnityEngine;

public class LevelMeter : MonoBehaviour
{
	/// <summary>
	/// Seconds to fill in one star.
	/// </summary>
	private const float StarTime = 0.5f;

	public UISprite meterSprite;
	public UILabel levelLabel;
	public CallMethod callMethod = new CallMethod();
	/// <summary>
	/// Set by the one who calls Init itself, before the meter first shows.
	/// </summary>
	public bool notStart;

	private int haveStar;
	private int addStar;
	private float starTimer;

	void Start()
	{
		if (!notStart) {
			Init();
		}
	}

	/// <summary>
	/// Shows the stars held now.
	/// </summary>
	public void Init()
	{
		haveStar = WorldManager.getStageStarsNumAll();
		addStar = 0;
		starTimer = 0;
		Show(0);
	}

	public void AddHaveStar(int stars)
	{
		addStar += stars;
		starTimer = 0;
		if (addStar <= 0) {
			addStar = 0;
			callMethod.Send();
		}
	}

	void Update()
	{
		if (addStar <= 0) {
			return;
		}
		starTimer += Time.deltaTime;
		if (starTimer < StarTime) {
			Show(starTimer / StarTime);
			return;
		}
		starTimer = 0;
		haveStar++;
		addStar--;
		Show(0);
		if (addStar == 0) {
			callMethod.Send();
		}
	}

	/// <summary>
	/// The level and the meter, with part of the next star filled in.
	/// </summary>
	private void Show(float part)
	{
		levelLabel.text = (haveStar / SaveData.LevelStarNum + 1).ToString();
		meterSprite.fillAmount = (haveStar % SaveData.LevelStarNum + part) / SaveData.LevelStarNum;
	}
}
