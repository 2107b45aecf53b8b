using UnityEngine;

public class UpdateTimer : MonoBehaviour {
	public UILabel timer;
	string restTime;
	
	public UILabel titleLabel;
	public UILabel recoverLabel;
	
	// Use this for initialization
	void Start () {
		titleLabel.text = Global.country == "JP" ? "コインがなくなりました" : "Coin is no longer";
		recoverLabel.text = Global.country == "JP" ? "回復まで" : "To recovery";
	}
	
	// Update is called once per frame
	void Update () {
	}
}
