/*
 * A palette button. Clicking it copies its mode, life and direction into the static selection that
 * CreateBlock.OnClick paints with. Each frame, its check mark shows only when that selection
 * matches it, using the same matching rule as CreateBlock.
 */
using UnityEngine;
public class Palette : MonoBehaviour {
	public UISprite check;
	public CreateBlock.Mode mode;
	public int life;
	public int direction;
	public static CreateBlock.Mode SelectMode;
	public static int SelectLife;
	public static int SelectDirection;
	
	// Use this for initialization
	void Start () {
		// Every palette's Start writes these defaults, so the starting selection is Normal, life
		// 1, up.
		SelectMode=CreateBlock.Mode.Normal;
		SelectLife=1;
		SelectDirection=1;
	}
	
	// Update is called once per frame
	void Update () {
		if(SelectMode==mode){
			// Normal entries must match life, Direction entries must match direction, and other
			// modes need only the mode.
			if( (mode==CreateBlock.Mode.Normal && life==SelectLife )||
			(mode==CreateBlock.Mode.Direction && direction==SelectDirection) ||
			(mode!=CreateBlock.Mode.Normal && mode!=CreateBlock.Mode.Direction)
			){
				check.gameObject.SetActive(true);
			}else{
				check.gameObject.SetActive(false);
			}
		}else{
			check.gameObject.SetActive(false);
		}
	}
	void OnClick(){
		SelectLife=life;
		SelectDirection=direction;
		SelectMode=mode;
	}
}
