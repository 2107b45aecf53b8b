/*
 * Eases the shown score toward currentValue by half the gap each frame, then snaps to it once
 * within 1. For 0 to 100 this shows 50, 75, 87…
 */
using UnityEngine;


public class Score : MonoBehaviour
{
	public UILabel	numberLabel;
	public int		currentValue = 0;
	public float	workValue = 0.0f;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		this.workValue += ((float)this.currentValue - this.workValue) * 0.5f;

		if (((float)(this.currentValue - 1) <= this.workValue) == true)
		{
			this.workValue = (float)this.currentValue;
		}

		if (this.numberLabel != null)
		{
			this.numberLabel.text = ((int)this.workValue).ToString();
		}
	}
}
