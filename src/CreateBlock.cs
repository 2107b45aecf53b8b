/*
 * One cell of the stage editor grid. Each frame it picks its sprite from its mode, using its life
 * for Normal and BottomHard (life 3 shows block_3), and rotates arrow cells by direction. A click
 * either clears the cell or paints it with the palette's current selection, keeping the shared
 * blockNum count of filled cells in step.
 */
using UnityEngine;
public class CreateBlock : MonoBehaviour {

	public UISprite sprite;
	public bool strongFlag;
	public ParticleSystem particle;
	public int indexX;
	public int indexY;
	public BlockManager blockmanager;
	public NewStageModeManager stagemodeManager;
	public Item itemBase;
	public Item itemBase2;
	private int lazerlifeMAX=3;
	public int life=1;
	private int lazerlife;
	public bool hitFrameConbo=false;
	public int directionNum;
	public UISprite bombSprite;
	private bool bomAnimation;
	private int bomAnimationNum;
	private float bomAnimationTime;
	public Mode blockmode;

	/// <summary>
	/// Shared count of filled cells across all instances. CreateBlockManager sets it while building
	/// the grid, and CreateStageModeManager displays it and uses it for export.
	/// </summary>
	public static int blockNum=0;
	// Use this for initialization
	void Start () {
		lazerlife=lazerlifeMAX;
		if(blockmode==Mode.Normal){
			sprite.spriteName="block_"+life;
		}
	}
	public enum Mode{
		None=-1,
		Normal=0,
		Bomb=1,
		Hard=2,
		Bumper=3,
		Warp=4,
		Direction=5,
		BottomHard=6,
		Total=7,
	}
	// Update is called once per frame
	void Update () {
		// Rotation is reset every frame, so only Direction cells end up turned.
		transform.eulerAngles = Vector3.zero;
		switch(blockmode){
		case Mode.None:
			sprite.spriteName="block_0";
			break;
		case Mode.Normal:
			sprite.spriteName="block_"+life;
			break;
		case Mode.BottomHard:
			sprite.spriteName="block_"+life+"_3";
			break;
		case Mode.Bomb:
			sprite.spriteName="bom";
			break;
		case Mode.Hard:
			sprite.spriteName="block_h";
			break;
		case Mode.Bumper:
			sprite.spriteName="bumper";
			break;
		case Mode.Warp:
			sprite.spriteName="warp";
			break;
		case Mode.Direction:
			sprite.spriteName="block_arrow_2";
			// 1 is up with no rotation, 2 is down (180 degrees), 3 is left (+90 about z) and 4 is
			// right (-90). These match the arrow characters used on import and export.
			if(directionNum==1)
				transform.eulerAngles = Vector3.zero;
			else if(directionNum==2)
				transform.eulerAngles = Vector3.forward*180;
			else if(directionNum==3)
				transform.eulerAngles = Vector3.forward*90;
			else if(directionNum==4)
				transform.eulerAngles = Vector3.back*90;
			break;

		}
	}

	private void OnClick(){
		// A cell that already matches the selection is toggled off: the same mode plus the same
		// life for Normal, the same direction for Direction, or just the same mode for other
		// kinds. A same-mode cell with a different life or direction is repainted instead, and the
		// count does not change.
		if(blockmode==Palette.SelectMode){
			if((blockmode==Mode.Normal && life==Palette.SelectLife )||
			   (blockmode==Mode.Direction && directionNum==Palette.SelectDirection) ||
			   (blockmode!=Mode.Normal && blockmode!=Mode.Direction)
			   ){
				blockmode=Mode.None;
				blockNum--;
				if(blockNum<0)blockNum=0;
			}else{
				blockmode=Palette.SelectMode;
				life=Palette.SelectLife;
				directionNum=Palette.SelectDirection;
			}
		}else{
			// Only painting an empty cell raises the count. Repainting a filled cell as another
			// kind leaves the count as it is.
			if(blockmode==Mode.None)blockNum++;
			blockmode=Palette.SelectMode;
			life=Palette.SelectLife;
			directionNum=Palette.SelectDirection;
		}
	}
	
}
