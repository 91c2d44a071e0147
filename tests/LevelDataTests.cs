/*
 * Checks level loading through a LevelManager made as a ScriptableObject. Level 1's stored data is
 * read back field by field, and a level string whose machine name is not recognised makes
 * LoadLevelFromString throw ArgumentException.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelDataTests
{
	static LevelManager Manager()
	{
		// The type is created by name; the as cast gives null if that name does not produce a
		// LevelManager.
		return ScriptableObject.CreateInstance("LevelManager") as LevelManager;
	}

	[Fact]
	public void LevelOneIsATwelveByFourteenGridWithTwoConveyorsAndFiveWhiteMediumCubes()
	{
		LevelData level = Manager().LoadLevelData(1);
		Assert.Equal(12, level.Width);
		Assert.Equal(14, level.Height);
		Assert.Equal(2, level.GetInventoryItemDataForLevel(MachineObjectFactory.MachineObjectType.Conveyor).numberInStock);
		// Machine entries stay as raw strings and are compared in the order they are stored.
		Assert.Equal(new[] { "Dumper,0,5,9", "MediumDispensor,180,5,6" }, level.MachineItemStrings.ToArray());
		Assert.Equal(1, level.NumberOfBlocksRequired);
		RequiredBlockObject required = level.RequiredBlockObject(0);
		Assert.Equal(ShapeCreator.ShapeTypes.MediumCube, required.ShapeStype);
		Assert.Equal(Color.white, required.Color);
		Assert.Equal(5, required.NumberToFind);
		Assert.Equal(LevelData.LevelType.Puzzle, level.ThisLevelType);
		Assert.Equal(1, level.TutorialLevel);
	}

	[Fact]
	public void AnUnknownMachineNameInALevelStringIsAnError()
	{
		LevelData level = ScriptableObject.CreateInstance("LevelData") as LevelData;
		// The LevelData is made and initialised by hand instead of loaded, so only the string
		// decides the outcome.
		level.Initialise();
		Assert.Throws<ArgumentException>(() => Manager().LoadLevelFromString(level, "000;010|Crusher,2||MediumCube,5,1,1,1,1"));
	}
}
