/*
 * Builds and edits the block field for a level and tracks which cells a machine object would
 * cover. CreateGrid turns each row string of digits into stacks of block objects and keeps only
 * the top block of each column in gridSegments; RaiseBlock and LowerBlock swap that top entry.
 * Hovering uses the editable machine object's mask to fill affectedSegments, checks the fit and
 * colours the cells. Placement and removal set or clear InUse on the same footprint. GridString
 * writes the stack heights back in the row-string form that CreateGrid reads.
 */
using UnityEngine;
using System.Collections;

public class PlayGrid : MonoBehaviour
{

    #region Init
    /// <summary>
    /// Indexed [x, y]. Each entry is the topmost block of its column, or null where the row string
    /// had '0'. Lower blocks stay in the scene but are not stored here.
    /// </summary>
    private GridSegment[,] gridSegments;
    /// <summary>
    /// Last hovered segment, so MouseOver recomputes only when the pointer moves to a different
    /// segment.
    /// </summary>
    private GridSegment currentSegment;

    private int gridWidth;
    private int gridHeight;


    /// <summary>
    /// Scratch list of footprint cells, refilled by every CalculateAffectedSegments call and read
    /// straight after it.
    /// </summary>
    private ArrayList affectedSegments;
    // Use this for initialization
    void Start()
    {
        affectedSegments = new ArrayList();
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    /// <summary>
    /// No bounds check is made: coordinates must lie within the grid, and an empty column returns
    /// null.
    /// </summary>
    public GridSegment GetGridSegmentForCoords(int x, int y)
    {
        return gridSegments[x, y];
    }

    #region Mouse Handlers
    /// <summary>
    /// forceUpdate lets a caller redraw over the same segment. Colours are cleared first so the
    /// previous footprint does not linger.
    /// </summary>
    public void MouseOver(GridSegment segment, bool forceUpdate)
    {
        if (currentSegment != segment || forceUpdate)
        {
            ResetColors();

            CalculateAffectedSegments(segment);

            // On a fit, every covered cell is highlighted relative to the hovered base and the
            // object is offered a placement. Otherwise the cells show as blocked and any offered
            // placement is withdrawn.
            if (WillItFit())
            {
                foreach (GridSegment s in affectedSegments)
                {
                    s.MarkAsSelected(segment);
                }
                GameManager.Instance.MachineObjectFactory.EditableMachineObject.GrantPotentialPlacement(segment);
            }
            else
            {
                foreach (GridSegment s in affectedSegments)
                {
                    s.MarkAsCannotPlaceObject();
                }
                GameManager.Instance.MachineObjectFactory.EditableMachineObject.RemovePotentialPlacement();
                GameManager.Instance.MachineObjectFactory.EditableMachineObject.ShowAsUnplacable(segment);
            }

            currentSegment = segment;
        }
    }

    public void MachineObjectRemoved(GridSegment segment, bool forceUpdate)
    {
        // The footprint is recomputed from the editable object's current mask, so that object must
        // still have the removed object's shape for the right cells to be freed.
        CalculateAffectedSegments(segment);

        foreach (GridSegment s in affectedSegments)
        {
            s.InUse = false;
            s.ResetColor();
        }


    }

    public void MouseExit(GridSegment segment)
    {
        // Segments are matched by X and Y, not by reference. Only leaving the segment currently
        // hovered clears the highlight, so a late exit from an earlier segment is ignored.
        if (currentSegment != null && currentSegment.X == segment.X && currentSegment.Y == segment.Y)
        {
            ResetColors();
            currentSegment = null;
            //reset editing mode too
            GameManager.Instance.MachineObjectFactory.EditableMachineObject.RemovePotentialPlacement();
        }
    }

    public void ResetGrid()
    {
        // Searches the whole scene, so it also reaches the lower blocks of each stack, which
        // gridSegments does not hold. Cells under a placed object keep their colour.
        GridSegment[] segments = FindObjectsOfType(typeof(GridSegment)) as GridSegment[];


        foreach (GridSegment segment in segments)
        {
            if (!segment.InUse)
            {
                segment.ResetColor();
            }
        }
    }

    #endregion

    public void MachineObjectPlaced(GridSegment baseSegment)
    {
        // Created here as well in case placement happens before Start has run.
        if(affectedSegments == null)
        {
            affectedSegments = new ArrayList();
        }

        CalculateAffectedSegments(baseSegment);

        foreach (GridSegment s in affectedSegments)
        {
            s.ResetColor();
            s.InUse = true;
        }

    }

    /// <summary>
    /// Each mask offset maps to a cell by subtracting its x and adding its y. Example: base (5, 3)
    /// with offset (1, 2) gives cell (4, 5). Cells off the grid, empty columns and tops at a
    /// different height from the base are dropped, so the list can be shorter than the mask.
    /// </summary>
    private void CalculateAffectedSegments(GridSegment baseSegment)
    {
        affectedSegments.Clear();

        if(GameManager.Instance.MachineObjectFactory.EditableMachineObject == null)
        {
            DebugHelper.Log("Machine object is null");
        }

        Vector2[] maskList = GameManager.Instance.MachineObjectFactory.EditableMachineObject.Mask;

        int segmentX;
        int segmentY;

        foreach (Vector2 maskOffset in maskList)
        {
            segmentX = baseSegment.X - (int)maskOffset.x;
            segmentY = baseSegment.Y + (int)maskOffset.y;

            if (segmentX > -1 && segmentX < gridWidth && segmentY > -1 && segmentY < gridHeight)
            {
                GridSegment segment = gridSegments[segmentX, segmentY];
                if (segment != null)
                {
                    if (segment.Z == baseSegment.Z)
                    {
                        affectedSegments.Add(segment);
                    }
                }
            }

        }
    }

    private bool WillItFit()
    {
        bool retVal = false;

        // A fit needs every mask offset to have landed on a cell, which the matching counts show,
        // and none of those cells may be in use. Example: a four-cell mask with one cell off the
        // edge gives 3 ≠ 4 and no fit.
        if (GameManager.Instance.MachineObjectFactory.EditableMachineObject.Mask.Length == affectedSegments.Count)
        {
            retVal = true;

            foreach (GridSegment segment in affectedSegments)
            {
                if (segment.InUse)
                {
                    retVal = false;

                }
            }
        }
        return retVal;
    }

    private void ResetColors()
    {
        for(int x = 0; x < gridWidth; x++)
        {
            for (int y = 0; y < gridHeight; y++)
            {
                // Empty columns hold null; the exception from those cells is caught so the sweep
                // still reaches the rest.
                try
                {
                    gridSegments[x, y].ResetColor();
                }
                catch
                {

                }
            }
        }
    }

    public void CreateGrid(LevelData levelData)
    {

        // World layout: columns run along x centred on zero, rows run along z from Height / 2
        // downward, and stacked blocks rise in y from −0.5. Example: Width 4 puts the columns at x
        // −2, −1, 0 and 1.
        const float yOffset = -0.5f;
        float xIndex;
        float yIndex = levelData.Height / 2.0f;


        int gridX = 0;
        int gridY = 0;


        gridSegments = new GridSegment[levelData.Width, levelData.Height];
        gridHeight = levelData.Height;
        gridWidth = levelData.Width;


        // Each string is one row, and each character is a single digit giving that column's stack
        // height; Convert.ToInt32 throws FormatException on a non-digit.
        foreach (string s in levelData.BlockData)
        {
            xIndex = -(levelData.Width / 2.0f);
            gridX = 0;
            for (int i = 0; i < s.Length; i++)
            {
                int blockStacksToPlace = System.Convert.ToInt32(s.Substring(i, 1));
                float shapeYIndex = yOffset;

                // Z is the block's level in the stack. The sub++ / sub-- pair only tests whether
                // this is the last block. Example: for a digit 2, the block at sub 0 becomes
                // unplayable, and the one at sub 1 is stored in the grid with Z 1.
                for (int sub = 0; sub < blockStacksToPlace; sub++)
                {
                    GameObject go = GameObjects.Instance.BaseObject;
                    GameObject newGO = Instantiate(go, new Vector3(xIndex, shapeYIndex, yIndex), Quaternion.identity) as GameObject;

                    GridSegment gs = newGO.GetComponent(typeof(GridSegment)) as GridSegment;
                    gs.X = gridX;
                    gs.Y = gridY;
                    gs.Z = sub;
                    gs.ParentPlayGrid = this;
                    sub++;
                    shapeYIndex++;
                    if (sub == blockStacksToPlace)
                    {
                        gridSegments[gridX, gridY] = gs;
                    }
                    else
                    {
                        gs.Playable = false;
                    }
                    sub--;

                }
                xIndex++;
                gridX++;

            }
            yIndex--;
            gridY++;

        }


    }

    /// <summary>
    /// Stacks a block one unit above the selected one and makes it the column's top, up to 9 blocks.
    /// </summary>
    public void RaiseBlock(GridSegment selectedSegment)
    {
        // The level string gives each column's height as one digit, so a column stops at 9 blocks.
        if (selectedSegment.Z >= 8)
        {
            return;
        }

        //Create a new block ontop of the one selected

        float x = selectedSegment.transform.position.x;
        float y = selectedSegment.transform.position.y +1;
        float z = selectedSegment.transform.position.z;

        GameObject go = GameObjects.Instance.BaseObject;
        GameObject newGO = Instantiate(go, new Vector3(x, y, z), Quaternion.identity) as GameObject;

        GridSegment gs = newGO.GetComponent(typeof(GridSegment)) as GridSegment;
        gs.X = selectedSegment.X;
        gs.Y = selectedSegment.Y;
        gs.Z = selectedSegment.Z + 1;
        gs.ParentPlayGrid = this;


        // Replacing the grid entry makes the new block the one that hover, fit checks and
        // GridString use. The old block stays underneath as unplayable.
        gridSegments[gs.X, gs.Y] = gs;
        selectedSegment.Playable = false;
    }

    public void LowerAllUnusedBlocks()
    {
        for (int x = 0; x < gridWidth; x++)
            for (int y = 0; y < gridHeight; y++)
            {
                GridSegment segment = gridSegments[x, y];
                // Empty ('0') cells are skipped; only unused ground-level blocks are hidden.
                if (segment != null && segment.Z == 0 && !segment.InUse)
                {
                    segment.MakeFauxInvisible();
                }

            }
    }

    public void LowerBlock(GridSegment selectedSegment)
    {
        //Lower the block
        if (selectedSegment != null)
        {
            GridSegment segmentToLower = null;
            // Finds the block directly below by scanning the scene; a hidden tile has none and stays
            // as it is.
            GridSegment[] segments = FindObjectsOfType(typeof(GridSegment)) as GridSegment[];
            foreach (GridSegment segment in segments)
            {
                // If several blocks match, the last one found is used.
                if (segment.X == selectedSegment.X && segment.Y == selectedSegment.Y && segment.Z == selectedSegment.Z -1)
                {
                    segmentToLower = segment;
                }
            }
            if (segmentToLower == null)
            {
                return;
            }

            // The block below becomes the column's top and playable again before the raised block
            // is removed.
            gridSegments[segmentToLower.X, segmentToLower.Y] = segmentToLower;
            segmentToLower.Playable = true;
            selectedSegment.DestroyMe();
        }
    }

    /// <summary>
    /// Inverse of CreateGrid's input: each top block's Z+1 as a digit, rows joined by ';'. Example:
    /// a 2x2 grid of heights 1,2 / 1,1 gives "12;11"; a null cell gives '0'. RaiseBlock keeps Z under 9, so each column is one digit.
    /// </summary>
    public string GridString
    {
        get
        {
            string returnValue = "";
            for (int y = 0; y < gridSegments.GetLength(1); y++)
            {
                for (int x = 0; x < gridSegments.GetLength(0); x++)
                {
                    int z = gridSegments[x, y] == null ? -1 : gridSegments[x, y].Z;
                    z += 1;
                    returnValue += z.ToString();
                }
                returnValue += ";";
            }


            // Drops the trailing ';' after the last row.
            return returnValue.Substring(0, returnValue.Length-1);
        }
    }
}
