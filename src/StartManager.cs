/*
 * Waits until the second Update, then asks the persistent loader to load the Title scene.
 */
using UnityEngine;

public class StartManager : MonoBehaviour
{	
	int frame = 0;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		frame++;
		if (2 == frame ){
			SceneManager2.instance.Load("Title");
		}
	}
}
