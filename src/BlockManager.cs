/*
 * Builds the stage grid from StageData for the current stage. It reads numX, numY and a block
 * string with one character per cell, in row-major order. Each cell character is turned into a
 * clone of blockBase with a mode, a life or a direction. Only digit and 'u' cells are counted in
 * numBlock, which Block lowers as blocks are destroyed. Warp cells are recorded, and the template
 * is hidden once the grid is built.
 */
using UnityEngine;

public class BlockManager : MonoBehaviour
{

	public Block[,]		blocks;

	public Block		blockBase;

	protected float		blockOffsetX;
	protected float		blockOffsetY 												= 16;

	public int			numX;
	public int			numY;

	public int			numBlock;

	/// <summary>
	/// The first warp cell goes to slot 1 and later ones to slot 2. Slot 1 counts as filled once
	/// either of its coordinates is non-zero.
	/// </summary>
	public int			WarpIndexX1,WarpIndexY1;
	public int			WarpIndexX2,WarpIndexY2;

	public static bool	testFlag													= false;
    private void Start()
    {
        Application.targetFrameRate = 60;
        // The stage number is turned into a zero-based index for StageData.
        numX = int.Parse(StageData.Get(WorldManager.GetStageNumber() - 1, StageData.DataOffset.numX));
        numY = int.Parse(StageData.Get(WorldManager.GetStageNumber() - 1, StageData.DataOffset.numY));


        // This is integer division before storing, so a numX of 10 gives 47 and a numX of 7 gives
        // 67.
        blockOffsetX = 470 / numX;
        // A 17-row stage moves the template and makes the cells square. Other stages keep the
        // 16-unit row height.
        if (numY == 17)
        {
            blockBase.transform.localPosition = new Vector3(-215, 322, 0);
            blockOffsetY = blockOffsetX;
        }
        blocks = new Block[numY, numX];

        for (int i = 0; i < numY; i++)
        {
            for (int j = 0; j < numX; j++)
            {
                // The cell index is row × numX + column, so row 2, column 3 with numX 10 reads
                // character 23.
                char blockChar = StageData.Get(WorldManager.GetStageNumber() - 1, StageData.DataOffset.Blocks)[i*numX+j];

                // '1' to '9' make normal blocks with that many lives. '0' and any unlisted
                // character leave the cell null.
                if (blockChar > '0' && blockChar <= '9')
                {
                    numBlock++;
                    BlocksInstantiate(i, j);
                    blocks[i, j].name = "Block" + i + "_" + j;
                    blocks[i, j].blockmode = Block.Mode.Normal;
                    blocks[i, j].life = blockChar - '0';
                }
                else if (blockChar == 'u')
                {
                    numBlock++;
                    BlocksInstantiate(i, j);
                    blocks[i, j].name = "Bottom_Hard_Block" + i + "_" + j;
                    blocks[i, j].blockmode = Block.Mode.BottomHard;
                    blocks[i, j].life = 1;
                }
                else if (blockChar == 'h')
                {	
                    BlocksInstantiate(i, j);
                    blocks[i, j].name = "Hard_Block" + i + "_" + j;
                    blocks[i, j].blockmode = Block.Mode.Hard;
                }
                else if (blockChar == 'w')
                {
                    BlocksInstantiate(i, j);
                    blocks[i, j].name = "Warp" + i + "_" + j;
                    blocks[i, j].blockmode = Block.Mode.Warp;
                    if (WarpIndexX1 > 0 || WarpIndexY1 > 0)
                    {
                        WarpIndexX2 = j;
                        WarpIndexY2 = i;
                    }
                    else
                    {
                        WarpIndexX1 = j;
                        WarpIndexY1 = i;
                    }
                }
                else if (blockChar == 'b')
                {
                    BlocksInstantiate(i, j);
	
                    blocks[i, j].name = "Bumper" + i + "_" + j;
                    blocks[i, j].blockmode = Block.Mode.Bumper;
                }
                else if (blockChar == 'B')
                {
                    BlocksInstantiate(i, j);

                    blocks[i, j].name = "Bom" + i + "_" + j;
                    blocks[i, j].blockmode = Block.Mode.Bomb;
                }
                else if (blockChar == '→' || blockChar == '←' || blockChar == '↑' || blockChar == '↓')
                {
                    BlocksInstantiate(i, j);

                    blocks[i, j].name = "Direction" + i + "_" + j;
                    blocks[i, j].blockmode = Block.Mode.Direction;

                    // These arrow codes are what Block.Update turns into rotations.
                    if (blockChar == '↑')
                    {
                        blocks[i, j].directionNum = 1;
                    }
                    else if (blockChar == '↓')
                    {
                        blocks[i, j].directionNum = 2;
                    }
                    else if (blockChar == '←')
                    {
                        blocks[i, j].directionNum = 3;
                    }
                    else if (blockChar == '→')
                    {
                        blocks[i, j].directionNum = 4;
                    }

                }
            }
        }

        // The template is hidden so it does not show as an extra block.
        blockBase.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reuses an existing block in the cell or clones the template. It then places the block at the
    /// template position plus blockOffsetX × column to the right and blockOffsetY × row down, so
    /// column 2 with a 47 offset lands at x + 94. The sprite is sized to the cell, with the offsets
    /// truncated to int.
    /// </summary>
    private void BlocksInstantiate(int i, int j)
    {
        if (blocks[i, j] == null)
        {
            blocks[i, j] = ((GameObject)Instantiate(blockBase.gameObject)).GetComponent<Block>();
            blocks[i, j].transform.parent = blockBase.transform.parent;
        }

        var vec = blocks[i, j].transform.localPosition;
        vec.x = blockBase.transform.localPosition.x + (blockOffsetX * j);
        vec.y = blockBase.transform.localPosition.y - (blockOffsetY * i);

        blocks[i, j].transform.localPosition = vec;
        blocks[i, j].transform.localScale = blockBase.transform.localScale;
        blocks[i, j].sprite.SetDimensions((int)blockOffsetX, (int)blockOffsetY);
        blocks[i, j].sprite.transform.localEulerAngles = Vector3.zero;
        blocks[i, j].indexX = j;
        blocks[i, j].indexY = i;
    }
}
