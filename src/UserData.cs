/*
 * Stores and queries the player's level progress in UserServices.Instance.UserNotes, a key-value
 * store that is read afresh on each call. Progress is a dictionary from level id to a TrueFalse
 * value cast to int. UpdateLevelSaveDataForBBBBB first turns the single CurrentLevel number into
 * entries marking levels 1 up to that number complete. Unlock rules split levels into a first set
 * below 34 and a second set from 34 up, and the tooltip text combines the completion and unlock
 * checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserData : ScriptableObject
{
	
	private string keyLevelSpendRecord = "LevelSpendRecord";
	private string keyCurrentLevel = "CurrentLevel";
	private string keyCredits = "Credits";
	private string keyLevelSetOneLevel = "LevelSetOneCurrentLevel";
	private string keyLevelDataDictionary = "LevelDataDictionary";
	
	private int defaultValueCredits = 10000;
	
	private void UpdateLevelSaveDataForBBBBB()
	{
		Dictionary<int, int> levelCompletionDictionary = UserServices.Instance.UserNotes.GetValue(keyLevelDataDictionary, new Dictionary<int, int>());

		int currentCompletedLevel = UserServices.Instance.UserNotes.GetValue(keyCurrentLevel, 0);
		
		// A stored CurrentLevel of 3 marks levels 1, 2 and 3 complete. A value of 0, or a missing
		// value, leaves the dictionary unchanged before it is written back.
		if(currentCompletedLevel > 0)
		{
			for (int i = 1; i < currentCompletedLevel+1; i++)
			{
				if(!levelCompletionDictionary.ContainsKey(i))
				{
				levelCompletionDictionary.Add(i, (int)TrueFalse.True);
				}
				else
				{
				levelCompletionDictionary[i] = (int)TrueFalse.True;
				}
			}
		}
	
		UserServices.Instance.UserNotes.SetValue(keyLevelDataDictionary, levelCompletionDictionary);
	}

	public void CompletedLevel(int level, int spend)
	{
		// Converts the CurrentLevel entries before adding this level, so both end up in the saved
		// dictionary.
		UpdateLevelSaveDataForBBBBB();
		
		Dictionary<int, int> levelCompletionDictionary = UserServices.Instance.UserNotes.GetValue(keyLevelDataDictionary, new Dictionary<int, int>());
		
		if(!levelCompletionDictionary.ContainsKey(level))
		{
			levelCompletionDictionary.Add(level, (int)TrueFalse.True);
		}
		else
		{
			levelCompletionDictionary[level] = (int)TrueFalse.True;
		}
		
		UserServices.Instance.UserNotes.SetValue(keyLevelDataDictionary, levelCompletionDictionary);
	}
	
	
	public bool ColorsRevealed
	{
		get
		{
			return true;
		}
	}
	
	public bool HasUserCompletedLevel(int levelId)
	{
		UpdateLevelSaveDataForBBBBB();
		
		Dictionary<int, int> levelCompletionDictionary = UserServices.Instance.UserNotes.GetValue(keyLevelDataDictionary, new Dictionary<int, int>());
		// Unknown ids are stored as not completed, so this query writes to storage as a side
		// effect.
		if(!levelCompletionDictionary.ContainsKey(levelId))
		{
			levelCompletionDictionary.Add(levelId, (int)TrueFalse.False);
			UserServices.Instance.UserNotes.SetValue(keyLevelDataDictionary, levelCompletionDictionary);
		}
		
		if(levelCompletionDictionary[levelId] == (int)TrueFalse.True)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	private bool CanUserPlayLevelInSetOne(int levelId)
	{
		// Levels 1 to 30 are always open. Levels 31 to 33 need every level from 1 to 30 stored as
		// completed, and a missing entry counts as not completed.
		if (levelId < 31)
		{
			return true;
		}
		
		bool userCanPlaySetTwo = true;
		
		Dictionary<int, int> levelCompletionDictionary = UserServices.Instance.UserNotes.GetValue(keyLevelDataDictionary, new Dictionary<int, int>());
		
		for (int i = 1; i < 31; i++)
		{
			if(!levelCompletionDictionary.ContainsKey(i))
			{
				userCanPlaySetTwo = false;
			}
			else
			{
				if(levelCompletionDictionary[i] == (int)TrueFalse.False)
				{
					userCanPlaySetTwo = false;
				}
			}
		}
		
		return userCanPlaySetTwo;
	}


	private bool CanUserPlayLevelInSetTwo(int levelId)
	{
		// Ids below 46 return true without any check, and ids of 49 and above always return false.
		if(levelId < 46)
		{
			return true;
		}
		
		// they can always play up to 48, as long as they have completed 34 to 45
		if(levelId < 49)
		{
			if(HaveLevels34To45BeenPlayed())
			{
				return true;
			}
		}
		
		return false;
	}
	
	public float LevelsCompletedInSetOne
	{
		get
		{
			Dictionary<int, int> levelCompletionDictionary = UserServices.Instance.UserNotes.GetValue(keyLevelDataDictionary, new Dictionary<int, int>());
			
			int count = 0;
			
			// Counts completed levels 1 to 33; the set-two count below covers 34 to 51.
			for (int i = 1; i < 34; i++)
			{
				if(levelCompletionDictionary.ContainsKey(i) && levelCompletionDictionary[i] == (int)TrueFalse.True)
				{
					count++;
				}
			}
			
			return count;
		}
	}

	public float LevelsCompletedInSetTwo
	{
		get
		{
			Dictionary<int, int> levelCompletionDictionary = UserServices.Instance.UserNotes.GetValue(keyLevelDataDictionary, new Dictionary<int, int>());
			
			int count = 0;
			
			for (int i = 34; i < 52; i++)
			{
				if(levelCompletionDictionary.ContainsKey(i) && levelCompletionDictionary[i] == (int)TrueFalse.True)
				{
					count++;
				}
			}
			
			return count;
		}
	}
	
	private bool HaveLevels34To45BeenPlayed()
	{
		
		bool userCanPlaySetTwo = true;
		
		Dictionary<int, int> levelCompletionDictionary = UserServices.Instance.UserNotes.GetValue(keyLevelDataDictionary, new Dictionary<int, int>());
		
		for (int i = 34; i < 46; i++)
		{
			if(!levelCompletionDictionary.ContainsKey(i))
			{
				// Missing entries are added only to the local copy and are not saved; they count
				// as not completed.
				levelCompletionDictionary.Add(i, (int)TrueFalse.False);
			}
			
			if(levelCompletionDictionary[i] == (int)TrueFalse.False)
			{
				userCanPlaySetTwo = false;
			}
		}
		
		return userCanPlaySetTwo;
	}

	private bool HaveLevels34To50BeenPlayed()
	{
		bool userCanPlaySetTwo = true;
		
		Dictionary<int, int> levelCompletionDictionary = UserServices.Instance.UserNotes.GetValue(keyLevelDataDictionary, new Dictionary<int, int>());
		
		for (int i = 34; i < 51; i++)
		{
			// Requires entries 34 to 50 to be present in the stored dictionary, since missing
			// entries are not added here.
			if(levelCompletionDictionary[i] == (int)TrueFalse.False)
			{
				userCanPlaySetTwo = false;
			}
		}
		
		return userCanPlaySetTwo;
	}

	/// <summary>
	/// Routes ids below 34 to the set-one rule and all other ids to the set-two rule.
	/// </summary>
	public bool CanUserPlayLevel(int levelId)
	{
		if(levelId < 34)
		{
			return CanUserPlayLevelInSetOne(levelId);
		}
		else
		{
			return CanUserPlayLevelInSetTwo(levelId);
		}
	}
	
	public float UserRecordForLevel(int levelId)
	{
		Dictionary<int, int> levelSpendDictionary = UserServices.Instance.UserNotes.GetValue(keyLevelSpendRecord, new Dictionary<int, int>());
		
		// Returns the stored spend for the level as a float, or 0 when none is recorded.
		if(levelSpendDictionary.ContainsKey(levelId))
		{
			return levelSpendDictionary[levelId];
		}
		else
		{
			return 0.0f;
		}
	}
	
	public string TooltipForLevel(int levelId)
	{
		// Completion is checked before unlocking, so a completed level reads as completed even
		// where the unlock rule would refuse it.
		if(HasUserCompletedLevel(levelId))
		{
			return "Level completed";
		}
		else
		{
			if(!CanUserPlayLevel(levelId))
			{
				return "You cannot play this level yet. You need to complete earlier levels";
			}
			else
			{
				return "Click to play this level";
			}
		}
	}

	public string UserName
	{
		get
		{
			return UserServices.Instance.UserName;
		}
	}
	
	public bool IsUserAwareOfItem(MachineObjectFactory.MachineObjectType item)
	{
		return true;
	}
	
	public void UserSignedIn()
	{
	}
}
