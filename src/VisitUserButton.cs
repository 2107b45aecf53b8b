/*
 * Shows one friend's cat and bed from the ids VisitManager assigned; on click it stores the
 * friend's name statically and asks VisitManager to load that house.
 */
using UnityEngine;

public class VisitUserButton : MonoBehaviour {

	public VisitManager visitManager = null;
	public CatManager cat = null;
	public UISprite bed = null;
	public UILabel userName = null;
	public int userId = 0;
	public int catId = 1;
	public int bedId = 1;
	
	void Start () {
		cat.ChangeAtlas( catId , -1 );
		bed.spriteName = BuyDiamondWindow.GetItemSpriteName( BuyDiamondWindow.Category.Bed , bedId );
	}
	
	
	void OnClick()
	{
		VisitManager.FriendName = userName.text;
		visitManager.SetVisitCage( userId );
	}
}
