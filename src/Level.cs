using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level being played: its LevelData and the scene objects built for it (grid tiles, parts,
/// blocks, the Bossatron). Counts the blocks that reach a dumper and opens the end dialog once the
/// level asks for no more.
/// </summary>
public class Level
{
	private LevelData levelData;

	public Level(LevelData levelData)
	{
		this.levelData = levelData;
	}

	public LevelData LevelData
	{
		get { return levelData; }
	}

	/// <summary>
	/// Removes everything built for the level; LevelData stays readable, and a second call finds
	/// nothing more to remove.
	/// </summary>
	public void DestroyLevel()
	{
		GameManager.Instance.ItemInHold = null;
		GameManager.Instance.MachineObjectFactory.NullifyEditableObject();

		foreach (GridSegment segment in Object.FindObjectsOfType(typeof(GridSegment)))
		{
			Object.Destroy(segment.gameObject);
		}
		foreach (MachineObject machineObject in Object.FindObjectsOfType(typeof(MachineObject)))
		{
			Object.Destroy(machineObject.gameObject);
		}
		foreach (BossATron bossatron in Object.FindObjectsOfType(typeof(BossATron)))
		{
			Object.Destroy(bossatron.gameObject);
		}
		DestroyBlockItems();
	}

	public void DestroyBlockItems()
	{
		foreach (Block block in Object.FindObjectsOfType(typeof(Block)))
		{
			Object.Destroy(block.gameObject);
		}
	}

	/// <summary>
	/// Destroys the part being held or moved; a part that was picked up off the grid goes back to stock.
	/// </summary>
	public void DropHeldPart()
	{
		GameManager.Instance.MachineObjectFactory.DestroyEditableItems();
		GameManager.Instance.MachineObjectFactory.NullifyEditableObject();
		GameManager.Instance.ItemInHold = null;
	}

	/// <summary>
	/// Takes back every part the player placed, returning each to stock; the level's own locked parts stay.
	/// </summary>
	public void DeleteAllUnlockedMachineObjects()
	{
		MachineObject heldPart = GameManager.Instance.MachineObjectFactory.EditableMachineObject;
		DropHeldPart();

		foreach (MachineObject machineObject in Object.FindObjectsOfType(typeof(MachineObject)))
		{
			if (!machineObject.Locked && machineObject != heldPart)
			{
				machineObject.DestroyMe();
			}
		}
	}

	/// <summary>
	/// Starts every required block's count again from zero.
	/// </summary>
	public void ResetRequiredBlocks()
	{
		for (int i = 0; i < levelData.NumberOfBlocksRequired; i++)
		{
			levelData.RequiredBlockObject(i).Reset();
		}
	}

	/// <summary>
	/// Called by a dumper for each block it takes. Only counts while the machine runs; when every
	/// required block has enough, the level is complete and its end dialog opens.
	/// </summary>
	public void BlockRecieved(Block block)
	{
		if (GameManager.Instance.StateManager.CurrentGameState != StateManager.GameState.Playing_Running)
		{
			return;
		}

		for (int i = 0; i < levelData.NumberOfBlocksRequired; i++)
		{
			if (levelData.RequiredBlockObject(i).BlockRecieved(block))
			{
				break;
			}
		}

		// Free play, the boss level and a level with nothing asked for never complete here.
		if (levelData.NumberOfBlocksRequired == 0)
		{
			return;
		}
		for (int i = 0; i < levelData.NumberOfBlocksRequired; i++)
		{
			if (!levelData.RequiredBlockObject(i).HaveEnoughBlocksBeenCreated)
			{
				return;
			}
		}

		if (GameManager.Instance.TestingMode)
		{
			// The designer's test run: the pause screen asks for a name to save the level under.
			PauseScreen.Instance.CurrentMode = PauseScreen.PauseMode.GameOver;
			PauseScreen.Instance.Visible = true;
		}
		else if (levelData.ThisLevelType == LevelData.LevelType.Puzzle)
		{
			if (levelData.LevelNumber == 33)
			{
				// The last original puzzle ends with the credits.
				PuzzleModeCompleteDialog completeDialog = new PuzzleModeCompleteDialog();
				completeDialog.SetAcievement(AchievementDialog.Achievements.PuzzleModeComplete);
				GUIManager.Instance.AddDialog(completeDialog);
			}
			else
			{
				GUIManager.Instance.AddDialog(new PuzzleModeLevelEndDialogFadeable());
			}
		}
		else if (levelData.ThisLevelType == LevelData.LevelType.CommunityLevel)
		{
			CommunityLevelCompleteDialog communityDialog = new CommunityLevelCompleteDialog();
			communityDialog.LevelToRate = GameManager.Instance.CurrentUserLevelReference;
			GUIManager.Instance.AddDialog(communityDialog);
		}
		else
		{
			return;
		}

		GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.GameComplete;
	}

	/// <summary>
	/// The level in LevelManager's text format: grid rows, stock (the parts placed but not locked),
	/// the parts locked for the level, and the required blocks, joined by '|'.
	/// </summary>
	public string SaveString(PlayGrid playGrid)
	{
		List<string> machineStrings = new List<string>();
		foreach (MachineObject machineObject in Object.FindObjectsOfType(typeof(MachineObject)))
		{
			if (machineObject.LockedForEditing)
			{
				machineStrings.Add(machineObject.SaveString);
			}
		}

		List<string> blockStrings = new List<string>();
		for (int i = 0; i < levelData.NumberOfBlocksRequired; i++)
		{
			blockStrings.Add(levelData.RequiredBlockObject(i).SaveString);
		}

		return playGrid.GridString + "|" + Inventory.Instance.SaveString + "|" + string.Join(";", machineStrings.ToArray()) + "|" + string.Join(";", blockStrings.ToArray());
	}
}
