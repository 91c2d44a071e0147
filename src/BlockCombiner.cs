/*
 * Turns each block it receives into a queue of single small cubes and releases them one at a time.
 * BlockRevieved expands the block by size into 1, 4 or 16 small-cube ShapeData entries, appends
 * them to blocksWaitingToEnterBottle and destroys the block at once. Update later takes entries in
 * arrival order and broadcasts each one as "CreateObject" to this object and its children.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockCombiner : MonoBehaviour
{
    private int id;
    private int numberOfBlocksInBottle;
    float rateAtWhichBlocksAreAddedToBottle = 0.2f;
    /// <summary>
    /// First-in first-out queue: UpdateNumberOfRecievedBlocks appends at the end and Update takes
    /// from index 0. Two blocks received together are released in order, with all cubes of the
    /// first going out before the second.
    /// </summary>
    List<ShapeData> blocksWaitingToEnterBottle = new List<ShapeData>();
    float timer;
    Color nextBlockColor;
   
    public void BlockRevieved(Block block)
    {
        UpdateNumberOfRecievedBlocks(block);
        block.DestroyMe();
    }

    void Update()
    {
        // Releases the queued small cubes one at a time, one every rateAtWhichBlocksAreAddedToBottle seconds.
        timer += Time.deltaTime;
        // The timer keeps running while the queue is empty, so after an idle spell the first
        // queued cube goes out on the next frame. Resetting to zero drops any leftover time, so at
        // most one cube leaves per frame.
        if (timer < rateAtWhichBlocksAreAddedToBottle || blocksWaitingToEnterBottle.Count == 0)
            return;
        timer = 0;
        ShapeData shape = blocksWaitingToEnterBottle[0];
        blocksWaitingToEnterBottle.RemoveAt(0);
        BroadcastMessage("CreateObject", shape);
        // Each ShapeData is a ScriptableObject made for one cube, and it is destroyed once the
        // synchronous broadcast returns.
        Destroy(shape);
    }

    void UpdateColor(Block block)
    {
        
    }

    void AddBlockToBottle(Block b)
    {
        ShapeData shape = ScriptableObject.CreateInstance("ShapeData") as ShapeData;

        shape.ShapeType = b.ShapeType;
        shape.Color = b.MaterialColor;
        shape.Tag = 1;
        shape.BlockTag = id;
        BroadcastMessage("CreateObject", shape);
        Destroy(shape);
    }
    void UpdateNumberOfRecievedBlocks(Block block)
    {
        ShapeData shape;

        int numberOfShapesToAdd = 0;
        // Wrapped and plain sizes give the same count. For example, a LargeCubeWrapped adds 16
        // cubes, which take about 3.2 s to drain at 0.2 s each. An unknown type only logs and adds
        // nothing, and BlockRevieved still destroys the block.
        switch (block.ShapeType)
        {
            case ShapeCreator.ShapeTypes.SmallCube:
                {
                    numberOfShapesToAdd = 1;
                    break;
                }
            case ShapeCreator.ShapeTypes.MediumCube:
                {
                    numberOfShapesToAdd = 4;
                    break;
                }
            case ShapeCreator.ShapeTypes.LargeCube:
                {
                    numberOfShapesToAdd = 16;
                    break;
                }
            case ShapeCreator.ShapeTypes.LargeCubeWrapped:
                {
                    numberOfShapesToAdd = 16;
                    break;
                }
            case ShapeCreator.ShapeTypes.MediumCubeWrapped:
                {
                    numberOfShapesToAdd = 4;
                    break;
                }
            case ShapeCreator.ShapeTypes.SmallCubeWrapped:
                {
                    numberOfShapesToAdd = 1;
                    break;
                }
            default:
                DebugHelper.Log("Block combiner recieved an unknown shape type");
                break;
        }

        for (int i = 0; i < numberOfShapesToAdd; i++)
        {
            // Every queued entry is a plain SmallCube carrying the block's color, whatever type
            // was received.
            shape = ScriptableObject.CreateInstance("ShapeData") as ShapeData;
            shape.Color = block.MaterialColor;
            shape.ShapeType = ShapeCreator.ShapeTypes.SmallCube;
            shape.Tag = 1;
            shape.BlockTag = id;
            blocksWaitingToEnterBottle.Add(shape);
        }
    }
}
