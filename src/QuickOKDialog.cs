using UnityEngine;

/// <summary>
/// Centred 400 by 250 box; UpdateGUI returns true only in the frame OK is clicked.
/// </summary>
public class QuickOKDialog : IGUIDialog
{
	public string Header = "";
	public string DialogText = "";
	
	public bool UpdateGUI()
	{
		bool clicked = false;
		
		Rect button = new Rect(Screen.width/2 - 200, Screen.height/2 - 125, 400, 250);
		
		// The same box is drawn four times so it stacks darker; the header goes on the last one.
		GUI.Box(button, "");
		GUI.Box(button, "");
		GUI.Box(button, "");
		GUI.Box(button, Header);
		
		Rect textArea = new Rect(button.x + 15, button.y + 15, button.width - 30, button.height - 60);
		GUI.Label(textArea, DialogText, GUI.skin.customStyles[0]);
		
		Rect okBtn = new Rect(button.x + 30, button.y + button.height - 35, button.width - 60, 30);
		if(GUI.Button(okBtn, "OK"))
		{
			clicked = true;
		}
		
		return clicked;
	}
}
