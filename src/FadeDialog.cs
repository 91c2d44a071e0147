using UnityEngine;

/// <summary>
/// Base of dialogs that fade in: each pass draws DrawGUI with the GUI alpha rising from 0 to 1
/// over fadeTime seconds. When DrawGUI returns true the dialog closes and the next use fades in
/// again.
/// </summary>
public abstract class FadeDialog : IGUIDialog
{
	private float alpha = 0;
	private float fadeTime = 0.5f;

	public abstract bool DrawGUI();

	public bool UpdateGUI()
	{
		alpha = Mathf.Min(1, alpha + Time.deltaTime / fadeTime);

		Color color = GUI.color;
		GUI.color = new Color(color.r, color.g, color.b, alpha);

		bool close = DrawGUI();

		GUI.color = color;

		if (close)
		{
			alpha = 0;
		}

		return close;
	}
}
