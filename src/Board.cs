/*
 * Keeps a grid of tiles. Each Tile holds an id, a hit count, a world position and, for the rows on
 * screen, the pooled Block that draws it. LoadMap rebuilds the grid from a text map and spawns
 * blocks only for the visible rows. ScrollDown then shifts each free column down one row, spawns
 * blocks as hidden rows come into view, and reports a loss through ShowResult(false) when an
 * ordinary block is pushed past the bottom row. The explosion methods pass damage to blocks in an
 * area, Place4Rays and IronBlock add special pieces, and KeepTiles with RestoreTiles snapshots and
 * rebuilds ids and counts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Board : MonoBehaviour
{
    /// <summary>
    /// Indexed [column, row], with row 0 at the bottom. Rows at or above boardHeightVisible hold
    /// data only and get a Block once ScrollDown brings them into view.
    /// </summary>
    private Tile[,] board;
    /// <summary>
    /// LoadMap sets this to the number of map rows, so it can exceed boardHeightVisible.
    /// </summary>
    public int boardHeight;
    private static Board m_Instance;
    public static Board Instance
    {
        get
        {
            // Falls back to the scene's Board when Awake has not run yet; its grid is built in Awake.
            if(m_Instance == null)
            {
                m_Instance = FindObjectOfType<Board>();
            }
            return m_Instance;
        }
    }

    public int boardWidth = 9;
    public int boardWidthVisible = 9;
    public int boardHeightVisible = 9;
    public float tileSize = 1.18f;
    /// <summary>
    /// Pooled objects that sit outside the grid: the Block11 pieces placed by IronBlock and the
    /// blocks ScrollDown pushes off the bottom. DestroyIronBlock despawns them all.
    /// </summary>
    List<GameObject> ironBlocks = new List<GameObject>();
    /// <summary>
    /// Columns covered by IronBlock; ScrollDown leaves these columns in place until
    /// DestroyIronBlock clears the list.
    /// </summary>
    List<int> ironX = new List<int>();

    private void Awake()
    {
        m_Instance = this;
        InitBoard();
    }

    /// <summary>
    /// Builds an empty grid of the current size, with columns centred on the object's x. With width
    /// 9, boardWidth / 2 is 4, so column 0 sits 4 × 1.18 = 4.72 left of centre and column 4 sits on
    /// it. With width 8, the half-tile offset of 0.59 puts columns 0 and 7 at −4.13 and +4.13. Rows
    /// start at y = −5.72 and rise by tileSize.
    /// </summary>
    private void InitBoard()
    {
        float xOffset = boardWidth % 2 == 0 ? tileSize / 2 : 0f;
        board = new Tile[boardWidth, boardHeight];
        for (int x = 0; x < boardWidth; x++)
        {
            for (int y = 0; y < boardHeight; y++)
            {
                // xử lý vẽ tile, check su chẵn lẻ của số width
                board[x, y] = new Tile()
                {
                    X = x,
                    Y = y,
                    Position = new Vector3(transform.position.x + tileSize * (x - boardWidth / 2) + xOffset, -5.72f + tileSize * y, 0),
                    Count = 0,
                    Id = 0,
                    Block = null
                };
            }
        }
    }

    /// <summary>
    /// The map text holds a tile-id section and a count section, separated by the character 'c'.
    /// Each section has one line per row and comma-separated values. The element after the last
    /// newline of the id section is not a row, and the line before it becomes the bottom row (y =
    /// 0). The final comma-separated field of each line is skipped.
    /// </summary>
    public void LoadMap(int map)
    {
        int blockCount = 0;
        // Reset runs before InitBoard so that the previous grid's blocks are despawned while that
        // grid is still the one being walked.
        Reset();
        TextAsset mapAsset = GManager.Instance.GetTextAsset("Assets/BricksBreaker/map/mapdata" + map + ".txt");
        string mapTile = mapAsset.text;
        string[] maps = mapTile.Split('c');
        string[] mapTiles = maps[0].Split('\n');
        string[] mapCounts = maps[1].Split('\n');
        boardWidth = boardWidthVisible;
        boardHeight = mapTiles.Length - 1;
        InitBoard();
        int j = 0;
        float xOffset = boardWidth % 2 == 0 ? tileSize / 2 : 0f;
        for (int i = mapTiles.Length - 2 ; i >=0; i--)
        {
            string[] rowTiles = mapTiles[i].Split(',');
            // Count lines are read one index higher because element 0 of the count section is the
            // text between 'c' and the first newline.
            string[] rowCounts = mapCounts[i+1].Split(',');
            for (int k = 0; k < rowTiles.Length - 1; k++)
            {
                int tileId = int.Parse(rowTiles[k].Trim());
                int count = int.Parse(rowCounts[k].Trim());

                //sets id tile and count of block
                board[k, j].Id = tileId;
                board[k, j].Count = count;

                board[k, j].Position = new Vector3(transform.position.x + tileSize * (k - boardWidth / 2) + xOffset, -5.72f + tileSize * j, 0);
                board[k, j].Block = null;
                // xử lý vẽ tile, check su chẵn lẻ của số width
                if (tileId > 0 && j < boardHeightVisible) //id tiel >0 la co blok
                {
                    GameObject go = SimplePool.Spawn("Block" + tileId, board[k, j].Position, Quaternion.identity);
                    go.transform.SetParent(transform);
                    Block block = go.GetComponent<Block>();
                    block.Setup(k, j, count);
                    board[k, j].Block = block;
                }

                // Ids 1 to 10 are the blocks CheckWin waits on, and hidden rows are counted too.
                if(tileId >= 1 && tileId <= 10)
                {
                    blockCount++;
                }
            }
            j++;
        }
        
        // With 12 such blocks, maps 0 to 2 call FirstSetup(60, 120) and later maps call
        // FirstSetup(240, 480).
        if (map < 3)
        {
            GManager.Instance.scoreBar.FirstSetup(blockCount * 10 / 2, blockCount * 10);
        }
        else
        {
            GManager.Instance.scoreBar.FirstSetup(blockCount * 20, blockCount * 40);
        }
    }


    /// <summary>
    /// Despawns every block on the grid and the iron pieces. DestroyBlock clears Id and Count only
    /// for an active block, but Block is set to null here regardless, so a tile can keep its Id
    /// after Reset.
    /// </summary>
    public void Reset()
    {
        for (int x = 0; x < boardWidth; x++)
        {
            for (int y = 0; y < boardHeight; y++)
            {
                if (board[x, y].Block != null)
                {
                    DestroyBlock(board[x, y].Block);
                }
                board[x, y].Block = null;
            }
        }
        DestroyIronBlock();
    }
    /// <summary>
    /// Copies each tile's Id and Count into a new array of the current size; positions and Block
    /// references are not copied. For a live block with id up to 10, the block's own GetCount is
    /// used instead of the tile's stored Count.
    /// </summary>
    public Tile[,] KeepTiles()
    {
        Tile[,] kept = new Tile[boardWidth, boardHeight];
        for (int x = 0; x < boardWidth; x++)
        {
            for (int y = 0; y < boardHeight; y++)
            {
                int count = board[x, y].Count;
                if (board[x, y].Block != null && board[x, y].Id <= 10)
                {
                    count = board[x, y].Block.GetCount();
                }
                kept[x, y] = new Tile() { Id = board[x, y].Id, Count = count };
            }
        }
        return kept;
    }

    /// <summary>
    /// Expects an array with the current grid's dimensions, as KeepTiles returns. Reset runs first
    /// so old blocks are despawned before Id and Count are overwritten, and only visible rows get
    /// new blocks.
    /// </summary>
    public void RestoreTiles(Tile[,] kept)
    {
        Reset();
        for (int x = 0; x < boardWidth; x++)
        {
            for (int y = 0; y < boardHeight; y++)
            {
                board[x, y].Id = kept[x, y].Id;
                board[x, y].Count = kept[x, y].Count;
                if (kept[x, y].Id > 0 && y < boardHeightVisible)
                {
                    GameObject go = SimplePool.Spawn("Block" + kept[x, y].Id, board[x, y].Position, Quaternion.identity);
                    go.transform.SetParent(transform);
                    Block block = go.GetComponent<Block>();
                    block.Setup(x, y, kept[x, y].Count);
                    board[x, y].Block = block;
                }
            }
        }
    }

    /// <summary>
    /// The Vector3 position converts to Vector2 and drops z, which InitBoard and LoadMap set to 0.
    /// </summary>
    public Vector2 GetTilePosition(int x, int y)
    {
        return board[x, y].Position;
    }

    public void DestroyBlock(Block block)
    {
        // A block already returned to the pool is inactive, so a repeated call leaves the grid
        // untouched. The tile to clear is found from the block's own x and y, as set by
        // Block.Setup.
        if (block.gameObject.activeInHierarchy)
        {
            SimplePool.Despawn(block.gameObject);
            int x = block.x;
            int y = block.y;
            board[x, y].Id= 0;
            board[x, y].Count= 0;
            board[x, y].Block = null;
        }
    }

    /// <summary>
    /// Scans only the visible area and plays DestroyEffect before each block is despawned.
    /// </summary>
    public void DestroyContactedPowerUp()
    {
        for (int i = 0; i < boardWidthVisible; i++)
        {
            for (int j = 0; j < boardHeightVisible; j++)
            {
                if (board[i, j].Block != null && board[i, j].Block.contacted)
                {
                    board[i, j].Block.DestroyEffect();
                    DestroyBlock(board[i, j].Block);
                }
            }
        }
    }

    /// <summary>
    /// Checks whether more than one tile refers to each block on the grid. It scans the visible
    /// columns but every row, and FindTileContainBlock logs the block's x and y when a block is
    /// shared.
    /// </summary>
    private void DebugTile()
    {
        for (int i = 0; i < boardWidthVisible; i++)
        {
            for (int j = 0; j < boardHeight; j++)
            {
                if (board[i, j].Block != null)
                {
                    FindTileContainBlock(board[i, j].Block);
                }
            }
        }
    }

    private void FindTileContainBlock(Block block)
    {
        int count = 0;
        for (int i = 0; i < boardWidthVisible; i++)
        {
            for (int j = 0; j < boardHeight; j++)
            {
                if (board[i, j].Block == block)
                {
                    count++;
                }
            }
        }
        if (count > 1)
        {
            Debug.Log("ERROR:" + block.x + "-" + block.y);
        }
    }

    /// <summary>
    /// Rows in each column are handled bottom-up. Row 0 is emptied first, then each row j moves its
    /// Id and Count into j − 1 and swaps Block references, so the empty slot bubbles up into the
    /// top row. Columns listed in ironX don't move.
    /// </summary>
    public void ScrollDown()
    {
        bool isFail = false;
        for (int i = 0; i < boardWidthVisible; i++)
        {
            if (ironX.Contains(i))
            {
                continue;
            }
            for (int j = 0; j < boardHeight; j++)
            {
                if (j > 0)
                {
                    int underY = j - 1;
                    board[i, underY].Count = board[i, j].Count;
                    board[i, underY].Id = board[i, j].Id;
                    board[i, j].Count = 0;
                    board[i, j].Id = 0;
                    Block upperBlock = board[i, j].Block;
                    Block underBlock = board[i, underY].Block;
                    board[i, j].Block = underBlock;
                    board[i, underY].Block = upperBlock;
                    // A moved block gets ScrollDown(1). When there is no block and j equals
                    // boardHeightVisible, a hidden row has just entered the top visible row, so a
                    // block is spawned for it. With boardHeightVisible 9, data from row 9 moves
                    // into row 8 and gets a block there.
                    if (upperBlock != null)
                    {
                        board[i, underY].Block.ScrollDown(1);
                    }
                    else
                    {
                        if (j == boardHeightVisible && board[i, underY].Id > 0)
                        {
                            GameObject go = SimplePool.Spawn("Block" + board[i, underY].Id, board[i, underY].Position, Quaternion.identity);
                            go.transform.SetParent(transform);
                            Block block = go.GetComponent<Block>();
                            block.Setup(i, underY, board[i, underY].Count);
                            board[i, underY].Block = block;
                        }
                    }
                }
                else
                {
                    if (board[i, j].Block != null)
                    {
                        // Ids 18 and above, which include the ray pieces from Place4Rays, are
                        // destroyed on reaching the bottom. Any other block there reports a loss,
                        // is moved one row further down and leaves the grid.
                        if (board[i, j].Block.id >= 18)
                        {
                            board[i, j].Block.DestroyEffect();
                            DestroyBlock(board[i, j].Block);
                        }
                        else
                        {
                            GManager.Instance.ShowResult(false);
                            isFail = true;
                            board[i, j].Count = 0;
                            board[i, j].Id = 0;
                            Block remove = board[i, j].Block;
                            board[i, j].Block.ScrollDown(1);
                            board[i, j].Block = null;
                            // The block is kept in ironBlocks so that DestroyIronBlock despawns it
                            // once the board has scrolled.
                            ironBlocks.Add(remove.gameObject);
                        }
                    }
                }
            }
        }
        // CheckWin is skipped once a loss has been reported in this scroll.
        if (!isFail)
        {
            CheckWin();
        }
    }

    /// <summary>
    /// Counts as a win when no tile in the visible columns, hidden rows included, has an id from 1
    /// to 10. Ids such as 11, 18 and 19 don't prevent a win.
    /// </summary>
    public void CheckWin()
    {
        bool isWin = true;
        for (int i = 0; i < boardWidthVisible; i++)
        {
            for (int j = 0; j < boardHeight; j++)
            {
                if (board[i, j].Id >= 1 && board[i, j].Id <= 10)
                {
                    isWin = false;
                }
            }
        }
        if (isWin)
        {
            GManager.Instance.ShowResult(true);
        }
    }

    /// <summary>
    /// Damages the 3 × 3 square around (x, y), clipped to the visible area. For (0, 8) on a 9 × 9
    /// view, only columns 0–1 and rows 7–8 are hit.
    /// </summary>
    public void ExplodeSquare(int x, int y, int damage)
    {
        int xMin = x - 1;
        if (xMin < 0)
        {
            xMin = 0;
        }

        int yMin = y - 1;
        if (yMin < 0)
        {
            yMin = 0;
        }

        int xMax = x + 1;
        if (xMax > boardWidthVisible - 1)
        {
            xMax = boardWidthVisible - 1;
        }

        int yMax = y + 1;
        if (yMax > boardHeightVisible - 1)
        {
            yMax = boardHeightVisible - 1;
        }

        for (int i = xMin; i <= xMax; i++)
        {
            for (int j = yMin; j <= yMax; j++)
            {
                if (board[i, j].Block != null)
                {
                    board[i, j].Block.TakeDamage(damage);
                }
            }
        }
    }

    /// <summary>
    /// Tile (x, y) lies on both lines, so its block is passed to TakeDamage twice if it is still on
    /// the grid after the column pass.
    /// </summary>
    public void ExplodeVH(int x, int y, int damage)
    {
        ExplodeV(x, damage);
        ExplodeH(y, damage);
    }

    /// <summary>
    /// Covers only the visible rows of column x, just as ExplodeH covers only the visible columns
    /// of row y.
    /// </summary>
    public void ExplodeV(int x, int damage)
    {
        for (int i = 0; i < boardHeightVisible; i++)
        {
            if (board[x, i].Block != null)
            {
                board[x, i].Block.TakeDamage(damage);
            }
        }
    }

    public void ExplodeH(int y, int damage)
    {
        for (int i = 0; i < boardWidthVisible; i++)
        {
            if (board[i, y].Block != null)
            {
                board[i, y].Block.TakeDamage(damage);
            }
        }
    }

    /// <summary>
    /// Each visible block with id 1 to 10 loses 40% of its current count, truncated, with a minimum
    /// of 1: count 100 takes 40, count 7 takes 2 and count 2 takes 1.
    /// </summary>
    public void Lighting()
    {
        for (int i = 0; i < boardWidthVisible; i++)
        {
            for (int j = 0; j < boardHeightVisible; j++)
            {
                if (board[i, j].Block != null)
                {
                    int id = board[i, j].Block.id;
                    if (id >= 1 && id <= 10)
                    {
                        int count = board[i, j].Block.GetCount();
                        int damage = (int)(count / 100f * 40f);
                        if (damage < 1)
                        {
                            damage = 1;
                        }
                        board[i, j].Block.TakeDamage(damage);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies 999 damage to every block on row y within the visible width.
    /// </summary>
    public void RemoveLine(int y)
    {
        ExplodeH(y, 999);
    }

    /// <summary>
    /// Turns up to four random empty visible tiles (Id 0) into count-0 pieces, alternating ids 19
    /// and 18. With three empty tiles, the ids placed are 19, 18, 19.
    /// </summary>
    public void Place4Rays()
    {
        List<Tile> empties = new List<Tile>();
        for (int i = 0; i < boardWidthVisible; i++)
        {
            for (int j = 0; j < boardHeightVisible; j++)
            {
                if (board[i, j].Id == 0)
                {
                    empties.Add(board[i, j]);
                }
            }
        }
        float xOffset = boardWidth % 2 == 0 ? tileSize / 2 : 0f;
        int n = 4;
        if (empties.Count < 4)
        {
            n = empties.Count;
        }
        for (int k = 0; k < n; k++)
        {
            // Random.Range with ints excludes the upper bound, so ra is always a valid index, and
            // removing the chosen entry keeps the picks distinct.
            int ra = Random.Range(0, empties.Count);
            int x = empties[ra].X;
            int y = empties[ra].Y;
            int tileId = 18;
            if (k % 2 == 0)
            {
                tileId = 19;
            }
            //default
            int count = 0;

            //sets id tile and count of block
            board[x, y].Id = tileId;
            board[x, y].Count = count;

            board[x, y].Position = new Vector3(transform.position.x + tileSize * (x - boardWidth / 2) + xOffset, -5.72f + tileSize * y, 0);

            // xử lý vẽ tile, check su chẵn lẻ của số width

            GameObject go = SimplePool.Spawn("Block" + tileId, board[x, y].Position, Quaternion.identity);
            go.transform.SetParent(transform);
            Block block = go.GetComponent<Block>();
            block.Setup(x, y, count);
            board[x, y].Block = block;

            empties.Remove(empties[ra]);
        }
    }


    /// <summary>
    /// Spawns a Block11 piece one row below the bottom (y = −1) for each column from xMin up to but
    /// excluding xMax; (2, 5) gives columns 2, 3 and 4. The pieces aren't stored in the grid, and
    /// ScrollDown skips their columns until DestroyIronBlock runs.
    /// </summary>
    public void IronBlock(int xMin, int xMax)
    {
        
        float xOffset = boardWidth % 2 == 0 ? tileSize / 2 : 0f;
        int y = -1;
        for (int x = xMin; x < xMax; x++)
        {
            Vector3 pos = new Vector3(transform.position.x + tileSize * (x - boardWidth / 2) + xOffset, -5.72f + tileSize * y, 0);
            GameObject go = SimplePool.Spawn("Block11", pos, Quaternion.identity);
            go.transform.SetParent(transform);
            ironBlocks.Add(go);
            ironX.Add(x);
        }
    }

    /// <summary>
    /// Also despawns the blocks ScrollDown pushed off the bottom, since they share ironBlocks, and
    /// frees every skipped column.
    /// </summary>
    public void DestroyIronBlock()
    {
        for (int i = 0; i < ironBlocks.Count; i++)
        {
            SimplePool.Despawn(ironBlocks[i]);
        }
        ironBlocks.Clear();
        ironX.Clear();
    }
}
