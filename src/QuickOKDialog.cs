/*
 * Shows a fixed 400 by 250 box centred on the screen, with a header, a message and one OK button.
 * UpdateGUI returns true only on the pass in which OK is clicked.
 */
using UnityEngine;

public class QuickOKDialog : IGUIDialog
{
	public string Header = "";
	public string DialogText = "";
	
	public bool UpdateGUI()
	{
		bool clicked = false;
		
		Rect boxRect = new Rect(Screen.width/2 - 200, Screen.height/2 - 125, 400, 250);
		
		GUI.Box(boxRect, "");
		GUI.Box(boxRect, "");
		GUI.Box(boxRect, "");
		GUI.Box(boxRect, Header);
		
		Rect textArea = new Rect(boxRect.x + 15, boxRect.y + 15, boxRect.width - 30, boxRect.height - 60);
		GUI.Label(textArea, DialogText, GUI.skin.customStyles[0]);
		
		Rect okBtn = new Rect(boxRect.x + 30, boxRect.y + boxRect.height - 35, boxRect.width - 60, 30);
		if(GUI.Button(okBtn, "OK"))
		{
			clicked = true;
		}
		
		return clicked;
	}
}
