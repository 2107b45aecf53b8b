using UnityEngine;

public class PlayOldGameBGM : MonoBehaviour {

	// Use this for initialization
	void Start () {
        MainManager.instance.SetBGM(MainManager.BgmType.BgmGame);
	}
}
