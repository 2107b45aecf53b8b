// Stand-in for the NGUI toolkit: widgets are data (text, sprite name, colour, size, depth, alpha) and nothing is drawn;
// the host prints them. UICamera delivers a tap to an object as NGUI does: OnPress(true), OnPress(false), OnClick.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100, height = 100, depth;

	public override float alpha { get { return color.a; } set { color.a = value; } }

	public void SetDimensions(int w, int h) { width = w; height = h; }

	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int maxLineCount;
}

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally }

	public float fillAmount = 1f;
	public Flip flip = Flip.Nothing;
}

public class UISprite : UIBasicSprite
{
	public string spriteName = "";
	public UIAtlas atlas;
}

public class UIAtlas : MonoBehaviour { }

public class UIPanel : UIRect
{
	public float panelAlpha = 1f;
	public int depth;
	public Vector4 baseClipRegion, clipRange;
	public Vector2 clipOffset;

	public override float alpha { get { return panelAlpha; } set { panelAlpha = value; } }
}

/// A text field: what is typed goes to value (text is NGUI's older name for it) and shows on its label.
public class UIInput : MonoBehaviour
{
	public UILabel label;
	public string inputValue = "";
	public string defaultText = "";

	public string value
	{
		get { return inputValue; }
		set
		{
			inputValue = value ?? "";
			if (label != null) label.text = inputValue.Length > 0 ? inputValue : defaultText;
		}
	}

	public string text { get { return value; } set { this.value = value; } }
}

public class UICamera : MonoBehaviour
{
	/// What a finger's tap on the object sends, as NGUI sends it.
	public static void Tap(GameObject target)
	{
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}

public class UIDragCamera : MonoBehaviour { }

public class UIScrollView : MonoBehaviour { }

/// Plays a move from `from` to `to` over `duration` seconds.
public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	protected float factor;
	bool playing;

	public void PlayForward() { playing = true; enabled = true; }

	public void ResetToBeginning() { factor = 0; Sample(0); }

	void Update()
	{
		if (!playing) return;
		factor = Mathf.Clamp01(factor + Time.deltaTime / duration);
		Sample(factor);
		if (factor >= 1f) playing = false;
	}

	protected virtual void Sample(float t) { }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Sample(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }
}

/// Activates (or deactivates) its target when the object is tapped: how a scene opens a panel that is not active.
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick() { if (target != null) target.SetActive(state); }
}
