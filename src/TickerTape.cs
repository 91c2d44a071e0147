using UnityEngine;

/// <summary>
/// Notification drawn over the level complete dialogs: strips of coloured paper falling down the
/// screen until Complete is called, after which it closes.
/// </summary>
public class TickerTape : IGUIDialog
{
	private int numberOfStrips = 40;
	private float fallSpeed = 120.0f;
	private Rect[] strips;
	private Color[] colors;
	private bool complete;

	public void Initialise()
	{
		complete = false;
		strips = new Rect[numberOfStrips];
		colors = new Color[numberOfStrips];

		// Strips start spread over the screen's width and up to one screen above it.
		for (int i = 0; i < numberOfStrips; i++)
		{
			strips[i] = new Rect(Random.Range(0.0f, (float)Screen.width), Random.Range(-(float)Screen.height, 0.0f), 6, 14);
			colors[i] = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), 1);
		}
	}

	public void Complete()
	{
		complete = true;
	}

	public bool UpdateGUI()
	{
		if (complete)
		{
			return true;
		}

		Color color = GUI.color;

		for (int i = 0; i < numberOfStrips; i++)
		{
			// A strip that falls off the bottom starts again above the top.
			strips[i].y += fallSpeed * Time.deltaTime;
			if (strips[i].y > Screen.height)
			{
				strips[i].y -= Screen.height + strips[i].height;
			}

			GUI.color = colors[i];
			GUI.DrawTexture(strips[i], GameObjects.Instance.WhiteBack);
		}

		GUI.color = color;

		return false;
	}
}
