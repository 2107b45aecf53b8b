/*
 * Places the label at (x, −300), tweens it up to −250 over 2 s with iTween, and fades its alpha by
 * 0.5 per second until it is gone.
 */
using UnityEngine;

public class GetItemLabel : MonoBehaviour
{
	public bool		playFlag;

	public UILabel	label;
	// Use this for initialization
	public GetItemLabel()
	{
	
	}

	public void Play(float x)
	{
		transform.localPosition = new Vector3(x, -300, 1.0f);
		playFlag = true;
		iTween.MoveTo(this.gameObject,iTween.Hash("y", -250 ,"time",2,"islocal",true));

		label.alpha = 1.0f;
	}
	
	// Update is called once per frame
	void Update()
	{
		if(playFlag)
		{
			label.alpha-= Time.deltaTime*0.5f;
			if(label.alpha <= 0.0f)
			{
				playFlag = false;
			}
		}
	}
}
