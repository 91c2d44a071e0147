using UnityEngine;

/// <summary>
/// Message box for errors from the data services: a header, the information and one button that
/// closes it. Callers keep one and set its texts before each use.
/// </summary>
public class DataErrorDialog : ScriptableObject, IGUIDialog
{
	//-------------------------------------------------------------------------------------------
	// Public member data
	//-------------------------------------------------------------------------------------------
	public string Header = "";
	public string Information = "";
	public string ButtonCaption = "OK";

	//-------------------------------------------------------------------------------------------
	// IGUIDialog implementation
	//-------------------------------------------------------------------------------------------
	public bool UpdateGUI()
	{
		bool close = false;

		Rect border = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 125, 400, 250);

		GUI.Box(border, "");
		GUI.Box(border, "");
		GUI.Box(border, Header);

		Rect textArea = new Rect(border.x + 15, border.y + 25, border.width - 30, border.height - 70);
		GUI.Label(textArea, Information, GUI.skin.customStyles[0]);

		Rect button = new Rect(border.x + 30, border.y + border.height - 35, border.width - 60, 30);
		if (GUI.Button(button, ButtonCaption))
		{
			close = true;
		}

		return close;
	}
}
