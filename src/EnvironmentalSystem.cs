using UnityEngine;

/// <summary>
/// The look chosen on the options dialog: background colour (the camera's), grid colour (the
/// grid tiles') and backdrop. Each setting cycles through its values with the arrow buttons.
/// </summary>
public class EnvironmentalSystem : MonoBehaviour
{
	public enum EnvironmentalBackrounds
	{
		Grey,
		Black,
		White,
		Blue
	}

	public enum EnvironmentalBlocks
	{
		White,
		Yellow,
		Blue
	}

	public enum EnvironmentalBackdrop
	{
		None,
		RigDay
	}

	private static EnvironmentalSystem instance;

	private EnvironmentalBackrounds backgroundColor = EnvironmentalBackrounds.Grey;
	private EnvironmentalBlocks blockColor = EnvironmentalBlocks.White;
	private EnvironmentalBackdrop backdrop = EnvironmentalBackdrop.None;

	public static EnvironmentalSystem Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(EnvironmentalSystem)) as EnvironmentalSystem;
				if (instance == null)
				{
					DebugHelper.Log("Cannot find EnvironmentalSystem item. There should be one in the scene");
				}
			}
			return instance;
		}
	}

	public EnvironmentalBackrounds BackgroundColor
	{
		get { return backgroundColor; }
		set { backgroundColor = value; }
	}

	public EnvironmentalBlocks BlockColor
	{
		get { return blockColor; }
		set { blockColor = value; }
	}

	public EnvironmentalBackdrop Backdrop
	{
		get { return backdrop; }
		set { backdrop = value; }
	}

	public string CurrentBackground
	{
		get { return backgroundColor.ToString(); }
	}

	public string CurrentBlock
	{
		get { return blockColor.ToString(); }
	}

	public string CurrentBackdrop
	{
		get { return backdrop.ToString(); }
	}

	public void IncrementBackground()
	{
		backgroundColor = (EnvironmentalBackrounds)Step((int)backgroundColor, 1, typeof(EnvironmentalBackrounds));
	}

	public void DecrementBackground()
	{
		backgroundColor = (EnvironmentalBackrounds)Step((int)backgroundColor, -1, typeof(EnvironmentalBackrounds));
	}

	public void IncrementBlockColor()
	{
		blockColor = (EnvironmentalBlocks)Step((int)blockColor, 1, typeof(EnvironmentalBlocks));
	}

	public void DecrementBlockColor()
	{
		blockColor = (EnvironmentalBlocks)Step((int)blockColor, -1, typeof(EnvironmentalBlocks));
	}

	public void IncrementBackdrop()
	{
		backdrop = (EnvironmentalBackdrop)Step((int)backdrop, 1, typeof(EnvironmentalBackdrop));
	}

	public void DecrementBackdrop()
	{
		backdrop = (EnvironmentalBackdrop)Step((int)backdrop, -1, typeof(EnvironmentalBackdrop));
	}

	/// <summary>
	/// Moves value by step through the enum's values, wrapping at either end.
	/// </summary>
	private int Step(int value, int step, System.Type enumType)
	{
		int count = System.Enum.GetValues(enumType).Length;
		return (value + step + count) % count;
	}

	private Color BackgroundColorValue
	{
		get
		{
			switch (backgroundColor)
			{
				case EnvironmentalBackrounds.Black:
					return Color.black;
				case EnvironmentalBackrounds.White:
					return Color.white;
				case EnvironmentalBackrounds.Blue:
					return Color.blue;
				default:
					return Color.grey;
			}
		}
	}

	private Color BlockColorValue
	{
		get
		{
			switch (blockColor)
			{
				case EnvironmentalBlocks.Yellow:
					return Color.yellow;
				case EnvironmentalBlocks.Blue:
					return Color.blue;
				default:
					return Color.white;
			}
		}
	}

	/// <summary>
	/// Keeps the camera background and every grid tile, including the tiles of a newly loaded
	/// level, in the chosen colours.
	/// </summary>
	void Update()
	{
		Camera.main.backgroundColor = BackgroundColorValue;

		Color gridColor = BlockColorValue;
		foreach (GridSegment segment in FindObjectsOfType(typeof(GridSegment)))
		{
			if (segment.BaseColor != gridColor)
			{
				// The first ResetColor makes sure the tile has read its renderer; the second
				// shows the new base colour (hidden tiles stay grey).
				segment.ResetColor();
				segment.BaseColor = gridColor;
				segment.ResetColor();
			}
		}
	}
}
