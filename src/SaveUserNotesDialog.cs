using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Notification dialog to show that the user's notes are being saved.
/// </summary>
public class SaveUserNotesDialog : IGUIDialog
{
	/// <summary>
	/// Returned from UpdateGUI each frame. Setting it to true closes the dialog.
	/// </summary>
	public bool Remove = false;
	public string Header = "";
	public string Information = "";
	
	public bool UpdateGUI()
	{	
		// A 90x30 box placed 10 px in from the right edge and 20 px up from the bottom of the
		// screen.
		Rect dialogArea = new Rect(Screen.width - 100, Screen.height - 50, 90.0f, 30.0f);
		
		GUI.Box(dialogArea, "");		
		// Assumes the active skin has at least one custom style.
		GUI.Label(dialogArea, this.Information, GUI.skin.customStyles[0]);
		
		return (this.Remove);
	}
}
