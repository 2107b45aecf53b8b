/*
 * Shows one of several child GameObjects as the active screen and switches between them behind a
 * loading object that fades out and back in. SceneChange only records the target scene and starts
 * the fade-out. FinishFadeOut is the entry point for the end of that fade: it swaps the screen
 * objects and starts the fade-in. FinishFadeIn then hides the loading object. The scene field
 * therefore holds the requested scene before the swap and the shown scene after it.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
	public Develop develop;
	
	public SceneObject[] sceneObject;
	public Scene scene;
	public LoadManager load;
	
	public const Scene INIT_SCENE = Scene.Title;
	private GameObject current;
	
	[System.Serializable]
	public enum Scene
	{
		None, Main, Title, Game, Ranking
	}
	
	[System.Serializable]
	public class SceneObject
	{
		public Scene scene;
		public GameObject gameObject;
		
		public SceneObject(GameObject gameObject, Scene scene)
		{
			this.gameObject = gameObject;
			this.scene = scene;
		}
		
		/// <summary>
		/// Returns the object only when its scene matches, so SetScene takes the first entry listed
		/// for the requested scene.
		/// </summary>
		public GameObject IsChange(Scene _scene)
		{
			if (this.scene != _scene) return null;
			return gameObject;
		}
	}
	
	[System.Serializable]
	public class Develop
	{
		public bool isDevelop;
		public Scene scene;
		
		public Develop(bool isDevelop, Scene scene)
		{
			this.isDevelop = isDevelop;
			this.scene = scene;
		}
	}
	
	void Awake()
	{
		Global.scene = this.gameObject.GetComponent<SceneManager>();
	}
	
	// Use this for initialization
	void Start ()
	{
		InitSceneObject();
	}
	
	private void InitSceneObject()
	{
		if (sceneObject == null) return;
	
		for (int i = 0; i < sceneObject.Length; i++)
		{
			if (sceneObject[i] != null)
			{
				// Parenting every screen object under this manager and deactivating it means
				// nothing is visible until a fade selects one.
				sceneObject[i].gameObject.transform.parent = this.transform;
				sceneObject[i].gameObject.SetActive(false);
			}
		}
		
		// When develop is null, neither branch runs and no screen is ever shown at start.
		if(develop != null && !develop.isDevelop)
		{
			if(scene == Scene.None)
				scene = Scene.Title;
			SceneChange(scene);
		}
		else if(develop != null && develop.isDevelop)
		{
			if(develop.scene == Scene.None)
				develop.scene = Scene.Title;
			SceneChange(develop.scene);
		}
	}
	
	public void SceneChange(Scene scene)
	{
		// Without a LoadManager the request is dropped and the stored scene stays unchanged.
		if (load == null) return;
		load.gameObject.SetActive(true);
		load.StartFadeOut();
		this.scene = scene;
	}
	
	private void SetScene()
	{
		if (sceneObject == null) return;
		for (int i = 0; i < sceneObject.Length; i++)
		{
			if (sceneObject[i] != null)
			{
				GameObject obj = sceneObject[i].IsChange(this.scene);
				
				if (obj != null )
				{
					ChangeSceneObject(obj);
					this.scene = sceneObject[i].scene;
					return;
				}
			}
		}
	}
	
	private void ChangeSceneObject(GameObject gameObject)
	{
		if (current != null)
		{
			current.transform.parent = this.transform;
			// The outgoing screen is parked under the manager at near-zero scale, while the
			// incoming one is unparented and restored to unit scale.
			current.transform.localScale = Vector3.one * 0.0001f;
			current.SetActive(false);
		}
		
		gameObject.transform.parent = null;
		gameObject.transform.localScale = Vector3.one;
		gameObject.SetActive(true);
		current = gameObject;
	}
	
	public void FinishFadeIn()
	{
		load.gameObject.SetActive(false);
	}
	
	public void FinishFadeOut()
	{
		SetScene();
		load.StartFadeIn();
	}
}
