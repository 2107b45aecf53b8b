using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A popup: opening shows the window (and its dark filter) on this object with the dialog sound; closing hides them
/// and then runs the close callbacks. autoCloseTime, when set, closes it again after that many seconds.
/// </summary>
public class MessageWindow : MonoBehaviour
{
	public GameObject window;
	public GameObject fillter;
	public GameObject endMyFillter;
	public UILabel textMesh;
	public float autoCloseTime;
	public List<Cross.CallMethod> openFinishMethodList = new List<Cross.CallMethod>();
	public List<Cross.CallMethod> closeFinishMethodList = new List<Cross.CallMethod>();

	private bool open;
	private float openTimer;

	public bool openFlag
	{
		get { return open; }
		set
		{
			if (value)
				Open();
			else
				Close();
		}
	}

	public string text
	{
		set
		{
			if (textMesh != null)
				textMesh.text = value;
		}
	}

	public void Open()
	{
		open = true;
		openTimer = 0;
		gameObject.SetActive(true);
		if (fillter != null)
			fillter.SetActive(true);
		if (window != null)
			window.SetActive(true);
		if (MainManager.instance != null)
			MainManager.instance.PlaySound(MainManager.SoundType.Dialog);
		for (int i = 0; i < openFinishMethodList.Count; i++)
			openFinishMethodList[i].Send();
	}

	public void Close()
	{
		open = false;
		if (window != null)
			window.SetActive(false);
		if (fillter != null)
			fillter.SetActive(false);
		if (endMyFillter != null)
			endMyFillter.SetActive(false);
		gameObject.SetActive(false);
		for (int i = 0; i < closeFinishMethodList.Count; i++)
			closeFinishMethodList[i].Send();
	}

	// A button that switches the popup's object on opens it.
	void OnEnable()
	{
		if (!open)
			Open();
	}

	public bool GetWindowActiveInHierarchy()
	{
		return window != null && window.activeInHierarchy;
	}

	void Update()
	{
		if (!open || autoCloseTime <= 0)
			return;
		openTimer += Time.deltaTime;
		if (openTimer >= autoCloseTime)
			Close();
	}
}
