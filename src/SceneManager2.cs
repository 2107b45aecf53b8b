/*
 * Keeps one persistent loader that hides a Unity scene load behind a fade panel and a loading
 * object. updateFunc holds the per-frame step: fade-out, idle or fade-in. Load starts an async
 * load that is held back from activation. When the fade-out completes it sets sceneChangeTiming,
 * and the coroutine then lets the scene activate, waits for it and switches to the fade-in. The
 * fade-in first waits LoadingTime seconds before it lowers the alpha.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SceneManager2 : MonoBehaviour
{
	public static SceneManager2 instance { get; private set; }
	public GameObject loading;
	public UIPanel fadeSprite;
	public float fadeTime;
	public float LoadingTime;
	float fadeTimer = 0;
	float LoadingTimer = 0;
	
	private System.Action updateFunc;
	
	private string nextSceneName;
	
	private AsyncOperation asyncOperation;
	private bool sceneChangeTiming = false;
	
	/// <summary>
	/// Awake
	/// </summary>
	void Awake ()
	{
		// A second copy destroys only this component, which leaves its GameObject in place.
		if (instance != null)	// 重複していたら削除する
		{ 
			Destroy (this);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
		// Starting in the fade-in state with the timer full takes the panel from alpha 1 to 0 once
		// LoadingTime has passed.
		updateFunc = UpdateFadein;
		fadeTimer = fadeTime;
		if (!fadeSprite)
			Debug.LogError("fadeSprite");
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		updateFunc();
	}
	
	private void UpdateDummy()
	{
		
	}
	
	private void UpdateFadeout()
	{
		fadeTimer += Time.deltaTime;
		fadeSprite.alpha = fadeTimer/fadeTime;
		if (fadeTimer < fadeTime)
			return;
		
		fadeTimer = fadeTime;
		
		updateFunc = UpdateDummy;
		sceneChangeTiming = true;
	}
	
	private void UpdateFadein()
	{
		LoadingTimer += Time.deltaTime;
		if (LoadingTimer < LoadingTime)
			return;
		
		fadeTimer -= Time.deltaTime;
		fadeSprite.alpha = fadeTimer/fadeTime;
		if (fadeTimer > 0f)
			return;
		
		fadeTimer = 0;
		updateFunc = UpdateDummy;
		
		loading.SetActive(false);
		MainManager.instance.DisplayFillter = false;
	}
	
	public void Load(string sceneName)
	{
		// nextSceneName is cleared only after the new scene has finished loading, so calls made
		// during a load are ignored.
		if (!string.IsNullOrEmpty(nextSceneName))	// すでに読み込んでいる状態なので、受け付けない
			return;
		
		Time.timeScale = 1;
		nextSceneName = sceneName;
		StartCoroutine (LoadCoroutine ());
		updateFunc = UpdateFadeout;
		LoadingTimer = 0;
		
		loading.SetActive(true);
		MainManager.instance.DisplayFillter = true;
	}
	
	public IEnumerator LoadCoroutine ()
	{
		asyncOperation = Application.LoadLevelAsync (nextSceneName);
		asyncOperation.allowSceneActivation = false;
		
		while (!sceneChangeTiming)
		{
			yield return null;			//	１フレーム送り
		}
		sceneChangeTiming = false;
		
		asyncOperation.allowSceneActivation = true;
		while (!asyncOperation.isDone)
		{
			yield return null;
		}
		
		nextSceneName = null;
		updateFunc = UpdateFadein;
	}
}
