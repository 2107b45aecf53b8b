/*
 * Shows a numeric countdown in which each second of unpaused time drains the back sprite's fill
 * from 1 to 0, after which the number sprite drops by one. When the number reaches zero, every
 * listed receiver gets its method message with its string parameter. Enabling the object restarts
 * the count from numberStart, and a CountDownStop message freezes the draining.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
//カウントダウン
public class CountDown : MonoBehaviour {
	[Serializable]
	public class SendObject{
		public GameObject sendObject;
		public string methodName;
		public string stringParam;
	}
	public UISprite backSprite;
	public UISprite numberSprite;
	public int numberStart;
	private int numberCurrent;
	public GameObject frontObject;
	public List<SendObject> sendObjects;
	private bool countDownFlag=true;
	// Use this for initialization
	void Awake () {
	}
	void OnEnable()
	{
		Init ();
	}
	public void Init()
	{
		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		numberCurrent = numberStart;
		numberSprite.spriteName = "num_"+numberCurrent;
	}
	public void End()
	{
		if(gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}
	// Update is called once per frame
	void  Update (){
		// While frontObject exists and is active, the fill is held and the count pauses behind it.
		// With no frontObject, only countDownFlag gates the drain.
		if(frontObject!=null){
			if(!frontObject.activeSelf && countDownFlag){
				backSprite.fillAmount -= Time.deltaTime;
			}
		}else if(countDownFlag){
			backSprite.fillAmount -= Time.deltaTime;
		}
		if(backSprite.fillAmount<=0.0f){
			backSprite.fillAmount=1.0f;
			numberCurrent--;
			numberSprite.spriteName="num_"+numberCurrent;
			// Fires on the step that lands on 0. DontRequireReceiver lets a target lack the named
			// method without an error.
			if( numberCurrent==0){
				for(int i=0;i<sendObjects.Count;i++)
				{
					if(sendObjects[i].sendObject!=null){
						sendObjects[i].sendObject.SendMessage(sendObjects[i].methodName,sendObjects[i].stringParam,SendMessageOptions.DontRequireReceiver);					}
				}
			}
		}
	}
	void CountDownStop()
	{
		countDownFlag=false;
	}
}
