/*
 * Draws a small preview of a user-made stage from its stage string. Init strips newlines, plus
 * signs and quotes so the text splits on commas into fields addressed by DataOffset: width,
 * height, two score thresholds and the block characters. blockArrangement then clones the template
 * sprite for each non-empty cell, using the editor's character codes, and Play hands this stage to
 * the stage select ready window.
 */
using UnityEngine;
public class UserStage : MonoBehaviour {
	public UILabel producerNameLabel;
	public UISprite blockBase;
	float blockOffsetX=11;
	float blockOffsetY=11;
	public string[] stagedata;
	public string data;
	public string userName;
	public int id;
	public UILabel rank_num;
	public GameObject rank;
	public StageSelectManager stageSelectManager;

	public enum DataOffset{
		numX	=0,
		numY	=1,
		TwoStarScore=2,
		ThreeStarScore=3,
		Blocks	=4,
		Total	=5
	};
	// Use this for initialization
	public void Init () {
		// For example, the text "14", newline, "17" becomes 14,17, and the quoted rows joined by
		// plus signs merge into one block string. The trailing comma leaves an empty last field.
		string dataStr = data.Replace ("\n", string.Empty);
		dataStr = dataStr.Replace ("+", string.Empty);
		dataStr = dataStr.Replace ("\"", string.Empty);
		stagedata = dataStr.Split (',');
		producerNameLabel.text = userName;
		blockArrangement ();
	}

	public void blockArrangement(){
		// Width and height are stored as text and parsed here before the grid loops.
		int numX=int.Parse(Get(UserStage.DataOffset.numX));
		int numY=int.Parse(Get(UserStage.DataOffset.numY));
		for (int i = 0; i < numY; i++) {
			for (int j = 0; j < numX; j++) {
				// Cell (i, j) is character i*numX+j. '0' and unknown characters create no sprite,
				// unlike the editor, which fills every cell.
				if (Get (UserStage.DataOffset.Blocks) [i*numX+j] > '0' &&
				    Get (UserStage.DataOffset.Blocks) [i*numX+j] <= '9'){
					UISprite sprite=BlocksInstantiate(i,j);
					// The digit minus '0' gives the life, so '2' shows block_2.
					sprite.spriteName="block_"+(Get(UserStage.DataOffset.Blocks)[i*numX+j]-'0');
				}else if (Get (UserStage.DataOffset.Blocks) [i*numX+j]=='u'

				          ){
					UISprite sprite=BlocksInstantiate(i,j);
					// Bottom-hard cells always use the life-1 sprite here.
					sprite.spriteName="block_1_3";
				}else if(Get (UserStage.DataOffset.Blocks)[i*numX+j]=='h'
				         ){
					UISprite sprite=BlocksInstantiate(i,j);
					sprite.spriteName="block_h";
				}
				else if(Get (UserStage.DataOffset.Blocks) [i*numX+j]=='w'
				        ){
					UISprite sprite=BlocksInstantiate(i,j);
					sprite.spriteName="warp";
				}
				else if(Get (UserStage.DataOffset.Blocks) [i*numX+j]=='b'
				        ){
					UISprite sprite=BlocksInstantiate(i,j);
					sprite.spriteName="bumper";
				}
				else if(Get (UserStage.DataOffset.Blocks) [i*numX+j]=='B'
				        ) {
					UISprite sprite=BlocksInstantiate(i,j);
					sprite.spriteName="bom";
				}else if( Get (UserStage.DataOffset.Blocks) [i*numX+j]==(char)0x2192 || //Right
				         Get (UserStage.DataOffset.Blocks) [i*numX+j]==(char)0x2190 || //Left
				         Get (UserStage.DataOffset.Blocks) [i*numX+j]==(char)0x2191 || //UP
				         Get (UserStage.DataOffset.Blocks) [i*numX+j]==(char)0x2193// Down
				         ){
					UISprite sprite=BlocksInstantiate(i,j);
					sprite.spriteName="block_arrow_2";
					// Uses the same rotations as CreateBlock: up none, down 180, left +90, right
					// -90.
					if( Get (UserStage.DataOffset.Blocks) [i*numX+j]==(char)0x2191 ){
						sprite.transform.eulerAngles=Vector3.zero;
					}else if( Get (UserStage.DataOffset.Blocks) [i*numX+j]==(char)0x2193){
						sprite.transform.eulerAngles=Vector3.forward*180;
					}else if( Get (UserStage.DataOffset.Blocks) [i*numX+j]==(char)0x2190 ){
						sprite.transform.eulerAngles=Vector3.forward*90;
					}else if( Get (UserStage.DataOffset.Blocks) [i*numX+j]==(char)0x2192){
						sprite.transform.eulerAngles=Vector3.back*90;
					}
				}
			}
		}
		// The template is hidden after cloning so it does not show as a cell.
		blockBase.gameObject.SetActive (false);
	}
	public void Play(){
		stageSelectManager.OpenReadyWindow (this);
	}
	public string Get(UserStage.DataOffset offset){
		// Returns the raw field text; numeric fields still need parsing.
		return stagedata[(int)offset];
	}
	/// <summary>
	/// Cells are 11 units apart, so row 3, column 2 sits 22 right of and 33 below the template.
	/// </summary>
	UISprite BlocksInstantiate(int i,int j){
		UISprite sprite = ((GameObject)Instantiate(blockBase.gameObject)).GetComponent<UISprite>();
		sprite.transform.parent = blockBase.transform.parent;
		Vector3 v = sprite.transform.localPosition;
		v.x = blockBase.transform.localPosition.x + blockOffsetX *j;
		v.y = blockBase.transform.localPosition.y - blockOffsetY * i;
		sprite.transform.localPosition = v;
		sprite.transform.localScale = blockBase.transform.localScale;
		return sprite;
	}
}
