using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Everything one level is made of: its grid rows, its stock, the parts placed at the start and the
/// blocks it asks for. Filled by LevelManager, read by the grid, the inventory and the pause screens.
/// </summary>
public class LevelData : ScriptableObject
{
	public enum LevelType
	{
		Puzzle,
		FreePlay,
		LevelDesigner,
		CommunityLevel
	}

	private ArrayList blockData;
	private int width;
	private int height;
	private List<InventoryItemData> inventoryItems;
	private List<string> machineItemStrings;
	private List<RequiredBlockObject> requiredBlocks;

	public LevelType ThisLevelType;
	public int LevelNumber;
	public int TutorialLevel;
	public bool BossatronActive;
	public bool BossatronDefeated;
	public int CashSpent;
	public int CashWasted;

	public void Initialise()
	{
		blockData = new ArrayList();
		inventoryItems = new List<InventoryItemData>();
		machineItemStrings = new List<string>();
		requiredBlocks = new List<RequiredBlockObject>();
	}

	/// <summary>
	/// Each row is a string of stack heights; the first row's length is the grid width.
	/// </summary>
	public void LoadData(ArrayList rows)
	{
		blockData = rows;
		width = ((string)rows[0]).Length;
		height = rows.Count;
	}

	public ArrayList BlockData
	{
		get { return blockData; }
	}

	public int Width
	{
		get { return width; }
	}

	public int Height
	{
		get { return height; }
	}

	public void AddInventoryItemData(MachineObjectFactory.MachineObjectType type, int count)
	{
		InventoryItemData itemData = new InventoryItemData();
		itemData.machineType = type;
		itemData.numberInStock = count;
		inventoryItems.Add(itemData);
	}

	/// <summary>
	/// Null when the level does not offer this part.
	/// </summary>
	public InventoryItemData GetInventoryItemDataForLevel(MachineObjectFactory.MachineObjectType type)
	{
		foreach (InventoryItemData itemData in inventoryItems)
		{
			if (itemData.machineType == type)
			{
				return itemData;
			}
		}
		return null;
	}

	/// <summary>
	/// "Type,rotation,x,y" of a part placed when the level loads; an empty string places nothing.
	/// </summary>
	public void AddMachineItemString(string machineItem)
	{
		machineItemStrings.Add(machineItem);
	}

	public List<string> MachineItemStrings
	{
		get { return machineItemStrings; }
	}

	public void AddRequiredBlockData(ShapeCreator.ShapeTypes shapeType, Color color, int numberRequired)
	{
		RequiredBlockObject requiredBlock = ScriptableObject.CreateInstance("RequiredBlockObject") as RequiredBlockObject;
		requiredBlock.Initialise(shapeType, color, numberRequired);
		requiredBlocks.Add(requiredBlock);
	}

	public RequiredBlockObject RequiredBlockObject(int index)
	{
		return requiredBlocks[index];
	}

	public int NumberOfBlocksRequired
	{
		get { return requiredBlocks.Count; }
	}

	public void RemoveRequiredBlock(int index)
	{
		requiredBlocks.RemoveAt(index);
	}

	/// <summary>
	/// The required blocks as shown on the pause screens, one Description a line.
	/// </summary>
	public string RequiredBlockDataString
	{
		get
		{
			List<string> lines = new List<string>();
			foreach (RequiredBlockObject requiredBlock in requiredBlocks)
			{
				lines.Add(requiredBlock.Description);
			}
			return string.Join("\n", lines.ToArray());
		}
	}
}
