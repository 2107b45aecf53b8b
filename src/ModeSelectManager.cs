/*
 * Hides the message window on start, then lets it open 0.2 seconds later by setting its openFlag.
 */
using UnityEngine;

public class ModeSelectManager : MonoBehaviour 
{
	public TouchMessage stageButton;

	public GameObject defaultButtons;
	public GameObject loginButtons;

	public MessageWindow window;

	// Use this for initialization
	void Start () 
	{
		InitStageButton();

		window.gameObject.SetActive(false);
	}

	private float openTimer = 0.2f;

	// Update is called once per frame
	void Update () 
	{
		// The timer is never reset, so if openFlag is cleared again later it is set back on the
		// next frame.
		if (!window.openFlag)
		{
			openTimer -= Time.deltaTime;
			if (openTimer <= 0)
			{
				window.openFlag = true;
			}
		}
	}

	// ステージ選択ボタンを設定
	private void InitStageButton()
	{
	}

	// FBログイン後
	private void FacebookLoginFinish()
	{
		SceneManager2.instance.Load("StageSelect000");
	}

	private void SetRankingToTitle()
	{
		RankingManager.stageSelectToRankingFlag = false;
	}
}
