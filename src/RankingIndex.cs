using UnityEngine;

public class RankingIndex : MonoBehaviour {

	public UILabel playerName ;
	public UILabel rank ;
	public UILabel date ;
	public UILabel point ;
	public UILabel stage ;
	public UILabel country ;
	public UISprite countrySprite ;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
