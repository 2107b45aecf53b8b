/*
 * Acts as one row in a friend-invite list. A click asks the FacebookInviteManager, passing the
 * current checked state, and flips the check mark only when SetDecision returns true. The friend's
 * Facebook picture is fetched and fitted into a square icon.
 */
using UnityEngine;
using Cross;

public class FacebookInviteButton : MonoBehaviour
{
	public FacebookInviteManager facebookInviteManager;
	public Renderer friendIcon;
	public UILabel friendName;
	public UISprite checkSprite;
	public UISprite dummySprite;
	public int score;
	public string userId;
	
	// Use this for initialization
	
	void Start()
	{
		if (checkSprite != null)
			checkSprite.gameObject.SetActive (false);
	}
	
	void OnClick()
	{
		if (facebookInviteManager.SetDecision (this, checkSprite.gameObject.activeSelf))
			checkSprite.gameObject.SetActive (!checkSprite.gameObject.activeSelf);
	}
	
	// InitFriendIcon Method
	public void InitFriendIcon ()
	{
		FacebookManager.GetPicture (userId, FacebookManager.PictureType.large, (str, fbr) => {
			SetFriendIcon (fbr.Texture);
		});
	}
	
	public void SetFriendIcon (Texture2D texture)
	{
		// The icon is set only once, so if the material already has a texture, later pictures are
		// ignored.
		if (texture == null || friendIcon == null || friendIcon.material == null || friendIcon.material.mainTexture != null)
			return;

		float iconSize = 99.99f;
		// The longer side is scaled to 99.99 and the other side keeps the ratio, so a 200x100
		// picture becomes 99.99 by 49.995.
		if (texture.width > texture.height) {
			float h = iconSize * texture.height / texture.width;

			friendIcon.transform.localScale = new Vector3 (iconSize, h, friendIcon.transform.localScale.z); 
			dummySprite.SetDimensions((int)iconSize,(int)iconSize);
		}
		else {
			float w = iconSize * texture.width / texture.height;
			
			friendIcon.transform.localScale = new Vector3 (w, iconSize, friendIcon.transform.localScale.z); 
			dummySprite.SetDimensions((int)iconSize,(int)iconSize);
		}
		
		friendIcon.renderer.material.mainTexture = texture;
		friendIcon.gameObject.SetActive (true);
	}
	
}
