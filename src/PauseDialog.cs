/*
 * Draws the in-game pause popup, sliding it in from the left while it fades in, then sliding it
 * out to the right while it fades out once Quit or Continue is pressed. When that exit animation
 * ends, it either opens a QuitYesNoDialog or sets the game state back to gameStateToResetTo. It
 * then returns true so the caller can drop it. gameStateToResetTo is read only at that point.
 */
using UnityEngine;

class PauseDialog : IGUIDialog 
{
	#region Fields
    public StateManager.GameState   gameStateToResetTo;
    public QuitYesNoDialog          quitDialog;

    FloatAnimation	xAnimation;
	FloatAnimation	alphaAnimation;
	
	bool			closing;
	bool			returnToGame;
	float			animationDuration = 0.5f;
	bool			firstRun = true;
    #endregion
	
	#region IGUIDialog implementation
	
	/// <summary>
	/// Runs lazily on the first UpdateGUI pass. The panel starts 400 pixels left of centre and
	/// fully transparent, then eases to centred and opaque over half a second.
	/// </summary>
	void Initialise()
	{
		xAnimation = new FloatAnimation();
		alphaAnimation = new FloatAnimation();
		
		xAnimation.InitialiseEased(-400, 0, animationDuration);
		alphaAnimation.InitialiseEased(0, 1, animationDuration);
		
		firstRun = false;
		closing = false;
	}
	
	public bool UpdateGUI ()
	{
		if(firstRun == true)
		{
			Initialise();
		}
		
		xAnimation.Update();
		alphaAnimation.Update();
		
		bool closeWindow = false;
		
		GUISkin guiSkin = GUI.skin;
		Color guiColor = GUI.color;
		
		// The animated alpha tints everything drawn in this pass; the saved colour is restored at
		// the end.
		GUI.color = new Color(1, 1, 1, alphaAnimation.Value);
		GUI.skin = GameObjects.Instance.NewPauseSkin;

		//Add the popup window background.
		int halfWidth = GUI.skin.box.normal.background.width / 2;
		int halfHeight = GUI.skin.box.normal.background.height / 2;
		int width = GUI.skin.box.normal.background.width;
		int height = GUI.skin.box.normal.background.height;
		
		// xAnimation.Value shifts the centred panel: -400 at the start, 0 when open, and up to 400
		// while closing.
		Rect popupRect = new Rect(Screen.width / 2 - halfWidth + xAnimation.Value, Screen.height / 2 - halfHeight, width, height);
		GUI.Box(popupRect, "");
		
		// Help
		GUI.skin = GameObjects.Instance.OptionsControls;
		Rect helpRect = new Rect(popupRect.xMin + 10, popupRect.yMin + 40, 20, 20);
		if(GUI.Button(helpRect, "?"))
		{
            GUIManager.Instance.AddDialog(new OptionsDialog(), true);
		}
		
		GUI.skin = GameObjects.Instance.NewPauseSkin;
		
		//Add the text
		if(UserServices.Instance.ServiceType == UserServices.UserServiceTypes.Facebook)
		{
			Rect titleRect = new Rect(popupRect.x + 18, popupRect.y + 105, 400, 35);
			GUI.Label(titleRect, string.Format("Hi {0},", UserServices.Instance.UserName));
		}
		else
		{
			Rect titleRect = new Rect(popupRect.x + 18, popupRect.y + 105, 400, 35);
			GUI.Label(titleRect, string.Format("Hi,"));
		}
		
		Rect titleSubRect = new Rect(popupRect.x + 18, popupRect.y + 130, 488, 35);
		GUI.Label(titleSubRect, "You have currently provided:");
		
		Rect objectiveRect = new Rect(popupRect.x + 18, popupRect.y + 175, 492, 170);
		// Set on every pass while the popup is drawn.
		PauseScreen.Instance.CurrentMode = PauseScreen.PauseMode.Normal;
		GUI.Label(objectiveRect, GameManager.Instance.CurrentLevel.LevelData.RequiredBlockDataString, GUI.skin.customStyles[0]);
		// Quit button
		Rect quitButtonRect = new Rect(popupRect.x + 87, popupRect.y + 358, 99, 32);
		// Presses are ignored while the slide is running. Neither button can restart the animation
		// mid-slide or act before the panel has arrived.
		if(GUI.Button(quitButtonRect, "Quit") && xAnimation.Active == false)
		{
			closing = true;
			returnToGame = false;

			TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
			
			xAnimation.InitialiseEased(0, 400, animationDuration);
			alphaAnimation.InitialiseEased(1, 0, animationDuration);
		}
		
		// Play button
		Rect playButtonRect = new Rect(popupRect.x + 351, popupRect.y + 358, 99, 32);
		if(GUI.Button(playButtonRect, "Continue") && xAnimation.Active == false)
		{
			closing = true;
			returnToGame = true;
			Debug.Log("Here");
			
			TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
			
			xAnimation.InitialiseEased(0, 400, animationDuration);
			alphaAnimation.InitialiseEased(1, 0, animationDuration);
		}
        
        // Finished closing so add dialog
        if(closing == true && xAnimation.Active == false)
        {
            if(returnToGame == false)
			{
                QuitYesNoDialog dialog =  new QuitYesNoDialog();
                dialog.gameStateToResetTo = gameStateToResetTo;
                dialog.fromDesignMode = false;
                GUIManager.Instance.AddDialog(dialog);
				closeWindow = true;
			}
			else
			{
				GameManager.Instance.StateManager.CurrentGameState = gameStateToResetTo;
				closeWindow = true;
			}
        }
		
		GUI.skin = guiSkin;
		GUI.color = guiColor;
		
		return closeWindow;
	}
	#endregion
}
