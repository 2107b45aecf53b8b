/*
 * Clicking this button loads the CreateStage scene through the SceneManager2 singleton.
 */
using UnityEngine;

public class CreateButton : MonoBehaviour {
	public UISprite sprite;
	public UILabel label;
	string[] debugDeviceId={
		"123456789",
		"000000000000001",
		"000000000000002",
	};

	// Use this for initialization
	void Start () {
	
	}
	void OnClick()
	{
		SceneManager2.instance.Load("CreateStage");
	}
}
