using UnityEngine;

public class InputNameOld : MonoBehaviour {

    public UILabel textMesh;
    public UILabel uiLabel;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
            this.UpdateInput();
	}

    void UpdateInput()
    {
       textMesh.text = uiLabel.text;
    }
}
