using UnityEngine;

public class RewardIndex : MonoBehaviour {
    //ガチャの景品を表示する箱につけるスクリプト

	// 獲得数
	public UILabel getCountLabel;
	// ランク
	public UILabel getRankLabel;
	// 景品名
	public UILabel itemNameLabel;
    // アイコン
    public UISprite icon;
	
	public int id;
	//アイテムか武器かガジェットか
	public int presentType;
	//アイテムや武器などのid
	public int presentId;
	public int elementVolume;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
