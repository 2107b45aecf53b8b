/*
 * On start, unless the saved flag says it already opened, opens the no-life window with ad entry
 * 22's percentage chance when lives are zero. It also sets the labels by language and marks the
 * flag. Each frame it hides the ad icon while the Tapjoy message window is open and restores it
 * after that window closes.
 */
using UnityEngine;

public class NoLifeWindow : MonoBehaviour
{
	public BuyDiamondButton						lifePointBuyButton;
	public MessageWindow						noLifeWindow;
	public UILabel								titleLabel;
	public UILabel								facebookButtonLabel;
	public UILabel								tweetButtonLabel;
	public GameObject moreObject;
	public GameObject tapJoyObject;

	public GameObject appButton;

	private bool tapJoyFlag = false;

	private MainManager.AdList.Ad adFlag;

	public GameObject	adIcon;

	private const string NoLifeFlagKey = "NoLifeFlagKey";
	public static bool	NoLifeFlag
	{
		get
		{
			// The flag is stored as 1 or 0 in PlayerPrefs, so once it is true, Start returns early
			// in later runs until the key goes back to 0.
			return PlayerPrefs.GetInt( NoLifeFlagKey, 0 ) == 1;
		}

		set
		{
			if( value )
			{
				PlayerPrefs.SetInt( NoLifeFlagKey, 1 );
			}
			else
			{
				PlayerPrefs.SetInt( NoLifeFlagKey, 0 );
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		if( NoLifeFlag )
		{
			return;
		}

		//TapJoyだけはTransitionSceneでフラグを更新しているのでここで取得。
		tapJoyObject.SetActive( DiamondShop.TapjoyAndCARewardList[0].show );

		//アイコンの取得
		adFlag = MainManager.instance.GetAdFlag( 22 );

		// Random.Range(0, 100) returns 0..99, so a percentage of 30 opens the window 30% of the
		// time.
		if( SaveData.instance.data.chancePoint <= 0 && adFlag != null && Random.Range( 0, 100 ) < adFlag.percentage )
		{
			noLifeWindow.openFlag = true;
			NoLifeFlag = true;

			if( MainManager.instance.GetLanguageIsJapanese( false ) )
			{
				titleLabel.text = "エナジーが回復するまでの\nひまつぶしに";
			}
			//日本語で無い場合
			else
			{
				titleLabel.text = "No Energy!!";
			}

			if( MainManager.instance.GetLanguageIsJapanese( true ) )
			{
				// moreObject shows only when GetLanguageIsJapanese(true) returns true.
				moreObject.SetActive( true );
			}
			else
			{
				moreObject.SetActive( false );
			}

			facebookButtonLabel.text = MainManager.instance.GetFacebookButtonLabel();
			tweetButtonLabel.text = MainManager.instance.GetTweetButtonLabel();
		}

		// appButton is shown whenever Start gets past the flag check, even if the window stays
		// closed.
		if( appButton != null )
		{
			appButton.SetActive( true );
		}
	}

	void Update ()
	{
		//BuyWindowが開いていたら
		if( MainManager.instance.tapJoyMessageWindow != null )
		{
			if( adIcon.activeSelf && MainManager.instance.tapJoyMessageWindow.openFlag )
			{
				FinishAdIcon();
				// tapJoyFlag records that this block hid the icon, so only that hiding is undone;
				// an icon hidden by Life stays hidden.
				tapJoyFlag = true;
			}
			else if( tapJoyFlag && !adIcon.activeSelf && !MainManager.instance.tapJoyMessageWindow.openFlag )
			{
				InitAdIcon();
				tapJoyFlag = false;
			}
		}
	}

	//BuyButtonの前処理
	private void Life()
	{
		FinishAdIcon();

		lifePointBuyButton.OpenBuyWindow();
	}

	/// <summary>
	/// Inits the ad icon.
	/// </summary>
	void InitAdIcon()
	{
		adIcon.SetActive( true );
	}

	/// <summary>
	/// Finishs the ad icon.
	/// </summary>
	void FinishAdIcon()
	{
		adIcon.SetActive( false );
	}
}
