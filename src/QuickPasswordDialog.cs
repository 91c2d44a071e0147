/*
 * Shows a box inset 100 pixels from each screen edge, with a header, a message and a masked
 * password field. OK is enabled only while the typed text exactly matches Password, and UpdateGUI
 * returns true on the pass in which it is clicked. The caller's GUI.enabled state is restored
 * afterwards.
 */
using UnityEngine;

public class QuickPasswordDialog : IGUIDialog
{
	public string Header = "";
	public string DialogText = "";
	public string Password = "";
	public string passwordText = "";
	
	public bool UpdateGUI()
	{
		bool clicked = false;
		Rect boxRect = new Rect(100, 100, Screen.width - 200, Screen.height - 200);
		GUI.Box(boxRect, "");
		
		GUI.Box(boxRect, "");
		
		GUI.Box(boxRect, "");
		
		GUI.Box(boxRect, Header);
		
		Rect textArea = new Rect(100, 180, Screen.width - 200, 40);
		GUI.Label(textArea, DialogText, GUI.skin.customStyles[0]);
		
		Rect passwordRect = new Rect(200, 260, Screen.width - 400, 20);
		passwordText = GUI.PasswordField(passwordRect, passwordText, "*"[0]);
		
		bool defaultGUIEnable = GUI.enabled;
		GUI.enabled = false;
	
		if(Password == passwordText)
			GUI.enabled = true;
		
		Rect okBtn = new Rect(200, 310, Screen.width - 400, 25);
		if(GUI.Button(okBtn, "OK"))
		{
			clicked = true;
		}
		GUI.enabled = defaultGUIEnable;
		
		return clicked;
	}
}
