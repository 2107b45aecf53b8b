/*
 * Asks the player for a name only once. On start, unless a saved preference flag shows a name was
 * already entered, it fills the input with the saved user name and opens a message window with a
 * prompt chosen by country. SaveUserName stores the entered name, refreshes user status and then
 * sets that flag.
 */
using UnityEngine;
using ObveZa.Basic;
using ObveZa.MonoBehaviour.WWW;
using ObveZa.MonoBehaviour.WWW.Json;

public class NameInputWindowOld : MonoBehaviour {

    const string AlreadyNameInputFlag_SaveKey = "AlreadyNameInputFlag";

    public UIInput inputName;
    public MessageWindow window;

	// Use this for initialization
	void Start () {
        //名前を一回入力していたらreturnする
        if (PlayerPrefs.GetInt(AlreadyNameInputFlag_SaveKey, 0) == 1)
        {
            return;
        }

        this.inputName.text = SaveData.instance.data.userName;

        this.window.text = (Global.country == "JP" ? "名前を入力してください" : "Please enter your name");
        this.window.openFlag = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void SaveUserName()
    {
        // In the Ranking scene the entered name is also copied into the ranking manager's input
        // field.
        switch (Application.loadedLevelName)
        {
            case "Ranking":
                RankingManagerOld rankingManager = FindObjectOfType(typeof(RankingManagerOld)) as RankingManagerOld;
                rankingManager.uiInput.text = this.inputName.text;
                break;
            case "Event":
                break;
        }

        SaveData.instance.data.userName = this.inputName.text;
        SaveData.instance.Save();

        MainManager.instance.InitUserStatus();

        // Set last, so Start skips the prompt from now on.
        PlayerPrefs.SetInt(AlreadyNameInputFlag_SaveKey, 1);
    }
}
