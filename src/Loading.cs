/*
 * Singleton loading overlay controlled by the static On and Off methods. On shows the root and
 * plays the tween. It can also swap the spinner sprite, lift the panel depth to 99999 when forced,
 * and show a background. Off hides all of these and restores the saved sprite name and depth.
 */
using UnityEngine;
using Cross;

public class Loading : Singleton<Loading > 
{
	[SerializeField]
	private GameObject root;
	[SerializeField]
	private UIPanel panel;
	[SerializeField]
	private UITweener tweener;
	private string loadingSpriteName = string.Empty;
	[SerializeField]
	private UISprite loadingSprite;
	[SerializeField]
	private UISprite backgroundSprite;
	
	private int depth;

	public static void On(bool force = false, bool background = false, string spriteName = null)
	{
		if (Instance == null)
			return;

		if (Instance.root == null)
			return;

		// The sprite name and panel depth are saved only when the overlay was hidden. That way,
		// repeated On calls do not overwrite the originals with values they already changed, and
		// Off restores the true originals.
		bool on = Instance.root.gameObject.activeSelf;
		if (!on)
		{
			Instance.root.gameObject.SetActive(true);
		}

		if (Instance.tweener != null)
		{
			Instance.tweener.PlayForward();
		}

		if (Instance.loadingSprite != null)
		{
			if (!on)
				Instance.loadingSpriteName = Instance.loadingSprite.spriteName;

			if (!string.IsNullOrEmpty(spriteName))
				Instance.loadingSprite.spriteName = spriteName;
		}

		if (Instance.panel != null)
		{
			if (!on)
				Instance.depth = Instance.panel.depth;

			// A depth of 99999 puts the overlay above other panels while it is forced on.
			if (force)
				Instance.panel.depth = 99999;
		}

		if (Instance.backgroundSprite != null)
		{
			// The background follows the argument on every call, so a later On without background
			// hides it again.
			if (Instance.backgroundSprite.gameObject.activeSelf != background)
			{
				Instance.backgroundSprite.gameObject.SetActive(background);
			}
		}
	}

	public static void Off()
	{
		if (Instance == null)
			return;
		
		if (Instance.root == null)
			return;
		
		if (Instance.root.gameObject.activeSelf)
		{
			Instance.root.gameObject.SetActive(false);
		}

		if (Instance.loadingSprite != null)
		{
			Instance.loadingSprite.spriteName = Instance.loadingSpriteName;
		}

		if (Instance.panel != null)
		{
			Instance.panel.depth = Instance.depth;
		}

		if (Instance.backgroundSprite != null)
		{
			if (Instance.backgroundSprite.gameObject.activeSelf)
			{
				Instance.backgroundSprite.gameObject.SetActive(false);
			}
		}
	}
}
