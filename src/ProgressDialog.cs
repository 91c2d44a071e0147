/*
 * Draws a small status box 6 pixels in from the bottom-right corner showing Information. UpdateGUI
 * returns Remove, so the owner sets that flag to have the dialog host drop the box once its work
 * ends.
 */
using UnityEngine;

public class ProgressDialog : ScriptableObject,IGUIDialog
{
	//-------------------------------------------------------------------------------------------
	// Private member data
	//-------------------------------------------------------------------------------------------
	private int widthMargin = 130;
	private int heightMargin = 150;

	//-------------------------------------------------------------------------------------------
	// Public member data
	//-------------------------------------------------------------------------------------------
	public string Header = "";
	public string Information = "";
	public bool Remove = false;


	//-------------------------------------------------------------------------------------------
	// Public Methods
	//-------------------------------------------------------------------------------------------
	public bool UpdateGUI()
	{
		Rect border = new Rect(Screen.width - 125,Screen.height - 35,119,29);
		
		GUI.Box(border,"");
		// Uses the skin's first custom style, so the active skin must define at least one.
		GUI.Label(border,Information,GUI.skin.customStyles[0]);
		
		return Remove;
	}
}
