/*
 * Shows a name-entry window used either for the player's own name or, when catNameFlag is set, for
 * renaming an animal record. Start decides whether to open the window on its own at scene start,
 * while Open and OpenCatName fill in the current name before showing it. SaveUserName compares the
 * typed text with that starting name (nameWork) and writes only on change. A PlayerPrefs key
 * records that the player name has been entered.
 */
using UnityEngine;

public class NameInputWindow : MonoBehaviour
{
	//	２回目の名前入力を行っていなければ表示する
	public	UIInput		inputName ;
	public	MessageWindow window ;
	public	UILabel titleText ;
	public	bool		catNameFlag = false ;
	public	bool		babyCatNameFlag = false ;
	public	HelpManager catHelpManager ;
	/// <summary>
	/// Name shown when the window opened; SaveUserName skips saving when the input still equals it.
	/// </summary>
	string						nameWork ;
	/// <summary>
	/// Ids passed to UpdateName in the animal mode; they stay -1 unless OpenCatName ran first.
	/// </summary>
	int							catNo		= -1 ;
	int							identityNo	= -1 ;

    public static bool AlreadyNameInputFlag
    {
        get
        {
            // A saved non-empty userName also sets the key to 1, so save data counts as a finished
            // entry even if the key was never written.
            if (SaveData.instance != null && SaveData.instance.data != null)
            {
                if (!string.IsNullOrEmpty(SaveData.instance.data.userName))
                {
                    if (PlayerPrefs.GetInt(AlreadyNameInputFlag_SaveKey, 0) == 0)
                    {
                        PlayerPrefs.SetInt(AlreadyNameInputFlag_SaveKey, 1);
                    }
                }
            }

            return PlayerPrefs.GetInt(AlreadyNameInputFlag_SaveKey, 0) == 1;
        }
        private set
        {
        }
    }

	// Use this for initialization
	public void Start()
	{
        if (!this.catNameFlag)
        {
            // Returns before InitText, so the title and hint text are left unset when the window
            // is not shown.
            if (AlreadyNameInputFlag || (MainManager.instance.catFlag && Application.loadedLevelName != "Cage") || (MainManager.instance.catFlag && catHelpManager && !catHelpManager.HelpFlag))
                return;

            this.nameWork = string.Empty;

            this.inputName.text = this.nameWork;
            this.inputName.defaultText = MainManager.instance.GetLanguageIsJapanese(false) ? "10文字以内で入力してください" : "in 10 characters or less.";

            this.window.openFlag = true;
        }
        else
        {
            this.nameWork = string.Empty;

            this.inputName.text = this.nameWork;
        }

        this.InitText();
	}

	// Update is called once per frame
	void Update()
	{
		 
	}

	//	決定ボタンを押下した場合
	void SaveUserName()
	{
        // Empty input blocks saving only for the player name; an animal name may be saved empty.
        if (!catNameFlag && this.inputName.text == string.Empty)
            return;

        this.window.Close();

        if (this.nameWork == this.inputName.text)
        {
            // An unchanged baby name still reloads the scene with the selection window set to
            // open.
            if (this.babyCatNameFlag)
            {
                CatSelectWindow.CatSelectOpenFlag = true;
                SceneManager2.instance.Load(Application.loadedLevelName);
            }

            return;
        }

        if (!catNameFlag)
        {
            SaveData.instance.data.userName = this.inputName.text;
            MainManager.instance.InitUserStatus();
            PlayerPrefs.SetInt(AlreadyNameInputFlag_SaveKey, 1);
        }
        else
        {
            // Uses the ids stored by OpenCatName.
            SaveData.instance.oRMAccess.UpdateName(ORMAccess.CategoryType.Cat, this.catNo, this.identityNo, this.inputName.text);
        }

        SaveData.instance.Save();

        if (this.babyCatNameFlag)
        {
            CatSelectWindow.CatSelectOpenFlag = true;
            SceneManager2.instance.Load(Application.loadedLevelName);
        }
	}

    void InitText()
    {
        if (!catNameFlag)
        {
            this.inputName.defaultText = MainManager.instance.GetLanguageIsJapanese(false) ? "10文字以内で入力してください" : "in 10 characters or less.";

            if (MainManager.instance.catFlag)
            {
                this.titleText.text =  MainManager.instance.GetLanguageIsJapanese(false) ? "お家の名前を決めましょう！" : "Please enter house name";
            }
            else
            {
                this.titleText.text =  MainManager.instance.GetLanguageIsJapanese(false) ? "名前を決めましょう！" : "Please enter name"; 
            }
        }
        else
        {
            // Animal names get an 8-character hint, player names a 10-character one.
            this.inputName.defaultText = MainManager.instance.GetLanguageIsJapanese(false) ? "8文字以内で入力してください" : "in 8 characters or less.";

            if (this.babyCatNameFlag)
                this.titleText.text = MainManager.instance.GetLanguageIsJapanese(false) ? "さっそく名前を決めましょう！" : "Please enter dog name";
            else
                this.titleText.text = MainManager.instance.GetLanguageIsJapanese(false) ? "わんこの名前を決めましょう！" : "Please enter dog name";
        }
    }

    public void Open()
    {
        // The current user name becomes nameWork, so confirming it unchanged saves nothing.
        this.nameWork = SaveData.instance.data.userName;

        this.inputName.text = this.nameWork;

        this.InitText();

        this.window.Open();
    }

    public void OpenCatName(string name, int catNo, int identityNo)
    {
        this.catNo = catNo;
        this.identityNo = identityNo;
        this.nameWork = name;

        this.inputName.text = this.nameWork;

        this.InitText();

        this.window.Open();
    }

    private const string AlreadyNameInputFlag_SaveKey = "AlreadyNameInputFlag";
}
