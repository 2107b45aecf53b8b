/*
 * Builds the editor grid from the current stage's block string, laying out numY rows of numX cells
 * from the template block's position and typing each cell by its character. Digits 1 to 9 become
 * Normal blocks with that life, the letters and four arrow characters become the other modes, and
 * anything else becomes an empty cell. StartCreate needs numX and numY set first. Clear later
 * empties every cell.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;
using ObveZa.MonoBehaviour.WWW.Json.Data;
using ObveZa.MonoBehaviour.WWW.Json.Util;
public class CreateBlockManager : MonoBehaviour {
	/// <summary>
	/// Indexed as [row, column], that is [y, x].
	/// </summary>
	public CreateBlock[,] blocks;
	public CreateBlock blockBase;
	protected float blockOffsetX;
	protected float blockOffsetY=13;
	public int numX;
	public int numY;
	public int WarpIndexX1;
	public int WarpIndexY1;
	public int WarpIndexX2;
	public int WarpIndexY2;
	// Use this for initialization
	public void StartCreate () {
		NewStageModeManager.TryFlag=true;
		Application.targetFrameRate = 60;
		// Integer division: 468/14 gives 33, so each column is 33 units wide.
		blockOffsetX=468/numX;
		if (numY==17) {
			blockBase.transform.localPosition=new Vector3(-215,322,0);
			// In the 17-row layout, rows are 2 units shorter than columns (33 wide gives 31 high),
			// and the template moves to the grid's top-left start.
			blockOffsetY=blockOffsetX-2;
		}
		blocks = new CreateBlock[numY, numX];
		CreateBlock.blockNum=0;
		for (int i = 0; i < numY; i++) {
			for (int j = 0; j < numX; j++) {
				// The character at i*numX+j is row i, column j; with 14 columns, row 2, column 3
				// is index 31. Only '1' to '9' pass this test, so '0' falls through to an empty
				// cell.
				if (StageData.Get (WorldManager.GetStageNumber () - 1, StageData.DataOffset.Blocks) [i*numX+j] > '0' &&
				    StageData.Get (WorldManager.GetStageNumber () - 1, StageData.DataOffset.Blocks) [i*numX+j] <= '9'){
					CreateBlock.blockNum++;
					BlocksInstantiate(i,j);
					blocks[i, j].blockmode = CreateBlock.Mode.Normal;
					// Subtracting '0' turns the digit character into its number, so '3' gives life
					// 3.
					blocks[i, j].life = StageData.Get(WorldManager.GetStageNumber()-1,StageData.DataOffset.Blocks)[i*numX+j]-'0';
				}else if (StageData.Get (WorldManager.GetStageNumber () - 1, StageData.DataOffset.Blocks) [i*numX+j]=='u'
				          ){
					CreateBlock.blockNum++;
					BlocksInstantiate(i,j);
					blocks[i, j].blockmode = CreateBlock.Mode.BottomHard;
					blocks[i, j].life = 1;
				}else if(StageData.Get(WorldManager.GetStageNumber()-1,StageData.DataOffset.Blocks)[i*numX+j]=='h'
				         ){
					CreateBlock.blockNum++;
					BlocksInstantiate(i,j);
					blocks[i, j].blockmode = CreateBlock.Mode.Hard;
				}
				else if(StageData.Get(WorldManager.GetStageNumber()-1,StageData.DataOffset.Blocks)[i*numX+j]=='w'
				        ){
					CreateBlock.blockNum++;
					BlocksInstantiate(i,j);
					blocks[i, j].blockmode = CreateBlock.Mode.Warp;
					// The first warp found fills slot 1 and the next fills slot 2. Slot 1 counts
					// as taken once either of its indices is above zero.
					if(WarpIndexX1>0 || WarpIndexY1>0){
						WarpIndexX2=j;
						WarpIndexY2=i;
					}else{
						WarpIndexX1=j;
						WarpIndexY1=i;
					}
				}
				else if(StageData.Get(WorldManager.GetStageNumber()-1,StageData.DataOffset.Blocks)[i*numX+j]=='b'
				        ){
					CreateBlock.blockNum++;
					BlocksInstantiate(i,j);
					blocks[i, j].blockmode = CreateBlock.Mode.Bumper;
				}
				else if(StageData.Get(WorldManager.GetStageNumber()-1,StageData.DataOffset.Blocks)[i*numX+j]=='B'
				        ) {
					CreateBlock.blockNum++;
					BlocksInstantiate(i,j);
					blocks[i, j].blockmode = CreateBlock.Mode.Bomb;
				}else if( StageData.Get (WorldManager.GetStageNumber()-1,StageData.DataOffset.Blocks)[i*numX+j]==(char)0x2192 || //Right
				         StageData.Get (WorldManager.GetStageNumber()-1,StageData.DataOffset.Blocks)[i*numX+j]==(char)0x2190 || //Left
				         StageData.Get (WorldManager.GetStageNumber()-1,StageData.DataOffset.Blocks)[i*numX+j]==(char)0x2191 || //UP
				         StageData.Get (WorldManager.GetStageNumber()-1,StageData.DataOffset.Blocks)[i*numX+j]==(char)0x2193// Down
				         ){
					CreateBlock.blockNum++;
					BlocksInstantiate(i,j);
					blocks[i, j].blockmode = CreateBlock.Mode.Direction;
					// Up maps to 1, down to 2, left to 3 and right to 4, matching CreateBlock's
					// rotations and the export characters.
					if( StageData.Get (WorldManager.GetStageNumber()-1,StageData.DataOffset.Blocks)[i*numX+j]==(char)0x2191 ){
						blocks[i,j].directionNum=1;
					}else if( StageData.Get (WorldManager.GetStageNumber()-1,StageData.DataOffset.Blocks)[i*numX+j]==(char)0x2193){
						blocks[i,j].directionNum=2;
					}else if( StageData.Get (WorldManager.GetStageNumber()-1,StageData.DataOffset.Blocks)[i*numX+j]==(char)0x2190 ){
						blocks[i,j].directionNum=3;
					}else if( StageData.Get (WorldManager.GetStageNumber()-1,StageData.DataOffset.Blocks)[i*numX+j]==(char)0x2192){
						blocks[i,j].directionNum=4;
					}
				}
				else{
					// Empty cells are still created, so every grid entry exists for later painting
					// and export.
					BlocksInstantiate(i,j);
					blocks[i,j].blockmode = CreateBlock.Mode.None;
				}
			}
		}
		// The template is hidden after cloning so it does not show as an extra cell.
		blockBase.gameObject.SetActive (false);
	}

	/// <summary>
	/// Clones the template under the same parent and places cell (i, j) j column widths right and i
	/// row heights down from the template; with 33-wide columns, column 2 sits 66 units right. The
	/// sprite is sized to one cell, rotation is cleared, and the indices and object name record the
	/// position.
	/// </summary>
	private void BlocksInstantiate(int i,int j){
		if (blocks [i, j] == null) {
			blocks [i, j] = ((GameObject)Instantiate (blockBase.gameObject)).GetComponent<CreateBlock> ();
			blocks [i, j].transform.parent = blockBase.transform.parent;
		}
		Vector3 v = blocks [i, j].transform.localPosition;
		v.x = blockBase.transform.localPosition.x + blockOffsetX * j;
		v.y = blockBase.transform.localPosition.y - blockOffsetY*i;
		blocks [i, j].transform.localPosition = v;
		blocks [i, j].transform.localScale = blockBase.transform.localScale;
		
		blocks[i, j].sprite.SetDimensions((int)blockOffsetX,(int)blockOffsetY);
		blocks[i, j].sprite.transform.localEulerAngles = Vector3.zero;
		blocks [i, j].indexX = j;
		blocks [i, j].indexY = i;
		blocks [i, j].name = "Block" + i + "_" + j;
	}

	/// <summary>
	/// Only modes are reset. Each cell keeps its life and direction values.
	/// </summary>
	public void Clear(){
		for (int i = 0; i < numY; i++) {
			for (int j = 0; j < numX; j++) {
				blocks[i, j].blockmode = CreateBlock.Mode.None;
			}
		}
		CreateBlock.blockNum=0;
		CreateBlock.blockNum=0;
	}
}
