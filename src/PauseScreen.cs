/*
 * Draws the pause panel as an immediate-mode GUI whose content depends on a static mode:
 * objectives before play, the normal pause menu, a quit confirmation, or the end-of-level screen.
 * An owner calls UpdateGUI each GUI pass, and it paints nothing unless the panel is visible.
 * Showing and hiding through Visible play intro and outro animations, and the outro's animation
 * event clears the visible flag and restores the saved game state. Buttons that set the private
 * flag directly hide the panel at once and set the game state themselves. In the level designer
 * the panel also edits the level's required blocks.
 */
using UnityEngine;

public class PauseScreen : MonoBehaviour, IGUIScreen 
{
	public GUISkin skin;
	public GUISkin starButtonSkin;
	public Texture2D paperTexture;
	public Texture2D logoTexture;
	public Texture2D manTexture;
	
	public enum PauseMode{ShowObjectives, Normal, AreYouSureYouWantToQuit, GameOver};
	
	/// <summary>
	/// Static, like the saved game state below, so the mode keeps its value between showings and is
	/// shared by every PauseScreen.
	/// </summary>
	static PauseMode currentMode = PauseMode.Normal;
	static PauseScreen instance;
	static StateManager.GameState originalGameState;
	
	bool animating = false;
	bool visible = false;
	bool penabled = false;

	public float calcx;
	public float calcy;
	/// <summary>
	/// Top-left corner of the 552 by 390 panel. Every rectangle in this class is offset from these
	/// two values, so changing them moves the whole panel.
	/// </summary>
	public float yPos = 20;
	public float xPos = 40;
	
	/// <summary>
	/// Bound to the save-name text field on the testing-complete screen, and cleared each time the
	/// panel is shown.
	/// </summary>
	private string LevelSaveName = "";
	public bool Enabled { get{return penabled;} set{penabled = value;}}
		
	public PauseMode  CurrentMode {get{return currentMode;} set{currentMode = value;}}
	public StateManager.GameState PreviousGameState { get{return originalGameState;} set{originalGameState = value;}}
		
	public bool Visible
	{
		get{ return visible;}
		set
		{
			visible = value;
			if(visible)
			{
				LevelSaveName = "";
				animating = true;
				animation.Play("PauseIntro");
			}
			else
			{
				// Hiding does not clear the flag, so the panel keeps drawing while PauseOutro
				// plays. OutroAnimationComplete clears it when the animation's event fires.
				visible = true;
				animating = true;
				animation.Play("PauseOutro");
			}
		}
	}
	//Called from the animation with an event
	public void IntroAnimationComplete()
	{
		animating = false;
		
		
	}
	
	/// <summary>
	/// Animation event at the end of PauseOutro. It stops drawing the panel and puts back the game
	/// state saved in PreviousGameState, writing it only when it differs from the current one.
	/// </summary>
	public void OutroAnimationComplete()
	{
		animating = false;
		
		visible = false;
		if(GameManager.Instance.StateManager.CurrentGameState != PreviousGameState)
			GameManager.Instance.StateManager.CurrentGameState = PreviousGameState;
	}
	
	public static PauseScreen Instance
	{
			get
			{
					// Looked up once in the scene and cached. If no PauseScreen exists it logs and
					// returns null, and the next call searches again.
					if (instance == null) 
					{
						instance = FindObjectOfType(typeof (PauseScreen)) as PauseScreen;
					
						if (instance == null)
								DebugHelper.Log ("Cannot find PauseScreen - there should be one in the scene");
					}
					
					return instance;
			}
	}

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!visible && penabled)
		{
		}
	}
		
	
	/// <summary>
	/// Draws one editable row per required block of the current level, 30 pixels apart starting at
	/// y 150: count buttons, block-type buttons, colour buttons and a remove button, with value
	/// labels between them. For example, with three blocks the rows sit at yPos plus 150, 180 and
	/// 210, y ends at 240, and the add button is drawn there.
	/// </summary>
	void DrawBlockSelector()
	{
		float y = 150;
		int i;
		for(i = 0;i < GameManager.Instance.CurrentLevel.LevelData.NumberOfBlocksRequired; i++)
		{
			// Arrow and remove buttons use the default skin. The panel skin is restored before the
			// labels are drawn.
			GUI.skin = null;
			Rect buttonLeftRect = new Rect(xPos + 10, y + yPos, 20,20);
			if(GUI.Button(buttonLeftRect,"<"))
			{
				GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(i).NumberRequired -= 1;
				TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);	
			}
			
			Rect buttonRightRect = new Rect(xPos + 65, y + yPos, 20,20);
			if(GUI.Button(buttonRightRect,">"))
			{
				GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(i).NumberRequired += 1;
				TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);	
			}
			
			Rect buttonLeftTypeRect = new Rect(xPos + 100, y+  yPos, 20,20);
			if(GUI.Button(buttonLeftTypeRect,"<"))
			{
				GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(i).DecrementBlockType();
				TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
			}
			
			Rect buttonRightTypeRect = new Rect(xPos + 300, y+  yPos, 20,20);
			if(GUI.Button(buttonRightTypeRect,">"))
			{
				GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(i).IncrementBlockType();
				TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);	
			}
			
			Rect buttonLeftColorRect = new Rect(xPos + 350, y+  yPos, 20,20);
			if(GUI.Button(buttonLeftColorRect,"<"))
			{
				GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(i).DecrementColor();
				TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);	
			}
			
			Rect buttonRightColorRect = new Rect(xPos + 450, y+  yPos, 20,20);
			if(GUI.Button(buttonRightColorRect,">"))
			{
				GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(i).IncrementColor();
				TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);	
			}
				
			Rect buttonRemoveRect = new Rect(xPos + 490, y+ yPos, 20,20);
			if(GUI.Button(buttonRemoveRect,"X"))
			{
				// Removing shortens the list while the loop is running, so this pass stops here
				// (its labels would read the removed row); the remaining rows are drawn again on
				// the next GUI pass.
				GameManager.Instance.CurrentLevel.LevelData.RemoveRequiredBlock(i);
				TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
				GUI.skin = skin;
				break;
			}
		
			GUI.skin = skin;
			
			// Each label sits between its button pair (count between 10 and 65, type between 100
			// and 300, colour between 350 and 450) and is drawn 7 pixels higher than the buttons.
			Rect restricedRect = new Rect(xPos + 35,yPos + y -7, 300,30);
			GUI.Label(restricedRect, GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(i).NumberRequired.ToString());
			
			Rect blockTypeRect = new Rect(xPos + 125,yPos + y -7, 300,30);
			GUI.Label(blockTypeRect, GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(i).BlockTypeAsString);
			
			Rect colorRectType = new Rect(xPos + 375,yPos + y -7, 300,30);	
			GUI.Label(colorRectType, GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(i).ColorAsString);
			
			y += 30;
		}
		// At most five required blocks can be added; i equals the current count after the loop
		// (or the removed row's index on the pass that removed one).
		if(i < 5)
		{
			Rect addNewItemRect = new Rect(xPos + 100,yPos + y,300,30);

			if(GUI.Button(addNewItemRect,"Add a new item"))
			{
				// New rows start as a medium white cube with a count of 10.
				GameManager.Instance.CurrentLevel.LevelData.AddRequiredBlockData(ShapeCreator.ShapeTypes.MediumCube, Color.white, 10);
				TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);	
			}	
		}
	}
	
	/// <summary>
	/// End screen after a test play in the designer. It offers to save the tested level under a
	/// name, to go back to editing, or to quit to the main menu. All three buttons hide the panel
	/// at once rather than through the outro, and all pass the toolbar's test-level button to
	/// ToolbarClicked.
	/// </summary>
	void DrawTestingCompleteScreen()
	{
		Rect testingComplete = new Rect(xPos + 105, yPos + 72, 300, 71);
		GUI.Label(testingComplete,"Testing Complete!",GUI.skin.customStyles[2]);
		
		Rect shareWithWorld = new Rect(xPos + 105, yPos + 130, 300, 71);
		GUI.Label(shareWithWorld, "Share your level with the world!\nEnter a name below and click Save",GUI.skin.customStyles[1]);
		Rect orClickCancel = new Rect(xPos + 105, yPos + 255, 300, 71);
		GUI.Label(orClickCancel, "Or click cancel and carry on editing your level\n(or quit to go to the menu)",GUI.skin.customStyles[1]);
		
		// The text field and buttons draw in the default skin, and the panel skin is put back at
		// the end.
		GUI.skin = null;
		Rect nameFieldRect = new Rect(xPos + 105, yPos + 200, 300, 20);
		// Input is capped at 20 characters.
		LevelSaveName = GUI.TextField(nameFieldRect, LevelSaveName, 20);
		
		Rect buttonRect = new Rect(xPos + 210, yPos + 230, 100, 25);
		if(GUI.Button(buttonRect,"Save"))
		{
			TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);	
			visible = false;
			// Saves GameManager.testsave under the typed name, then leaves testing and returns to
			// the main menu, as Quit does without saving.
			UserServices.Instance.UserLevelsService.SaveLevel(LevelSaveName, GameManager.Instance.testsave, null);
			GameManager.Instance.ToolbarClicked(Toolbar.Instance(1).Button(Toolbar.ButtonTypes.TestLevelButton));
			GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
		}
		
		Rect cancelButton = new Rect(xPos + 265, yPos + 330, 100, 25);
		if(GUI.Button(cancelButton,"Cancel"))
		{
			TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);	
			// Cancel only leaves testing and does not change the game state here.
			visible = false;
			GameManager.Instance.ToolbarClicked(Toolbar.Instance(1).Button(Toolbar.ButtonTypes.TestLevelButton));
		}
		
		Rect quitButton = new Rect(xPos + 155, yPos + 330, 100, 25);
		if(GUI.Button(quitButton,"Quit"))
		{
			TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);	
			visible = false;
			GameManager.Instance.ToolbarClicked(Toolbar.Instance(1).Button(Toolbar.ButtonTypes.TestLevelButton));
			GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
		}
		GUI.skin = skin;
	}
	
	/// <summary>
	/// The mode blocks below are separate ifs, not else-ifs, so a button that changes currentMode
	/// takes effect within the same pass. Pressing Quit in Normal mode switches to the
	/// confirmation, and the Yes and No buttons further down are drawn in that same pass.
	/// </summary>
	public void UpdateGUI()
	{
		if(visible)
		{
			// The paper background, the character art overhanging the top right, and the logo are
			// drawn in every mode.
			Rect backRect = new Rect(xPos, yPos,  552, 390);
			GUI.DrawTexture(backRect, paperTexture, ScaleMode.ScaleAndCrop, true);
			
			Rect manRect = new Rect(xPos + 430, yPos -10, 108, 136);
			GUI.DrawTexture(manRect, manTexture, ScaleMode.ScaleAndCrop, true);
			
			Rect logoRect = new Rect(xPos + 150, yPos + 10, 221, 71);
			GUI.DrawTexture(logoRect, logoTexture, ScaleMode.ScaleAndCrop, true);
			
			GUI.skin = skin;
			
			// At level end, a normal level records completion, a community level asks for a
			// rating, and a test play in the designer shows the testing-complete screen.
			if(currentMode == PauseMode.GameOver)
			{
				if(!GameManager.Instance.TestingMode)
				{
					if(GameManager.Instance.CurrentLevel.LevelData.ThisLevelType != LevelData.LevelType.CommunityLevel)
					{
						Rect completeLabelRect = new Rect(xPos + 105, yPos + 72, 300, 71);
						GUI.Label(completeLabelRect,"Level Complete!",GUI.skin.customStyles[2]);
						
						Rect continueButtonRect = new Rect(xPos + 50, yPos + 330, 200, 30);
						
						
						if(GUI.Button(continueButtonRect,"Continue"))
						{
							TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);	
							// Records the level as completed with the total cash used, spent plus
							// wasted. For instance, 40 spent and 10 wasted records 50.
							GameManager.Instance.UserData.CompletedLevel(GameManager.Instance.CurrentLevel.LevelData.LevelNumber, GameManager.Instance.CurrentLevel.LevelData.CashSpent + GameManager.Instance.CurrentLevel.LevelData.CashWasted);
							visible = false;
							GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
						}
						
						// Save & Continue is greyed out for users who are not signed in. It does
						// the same as Continue and also saves the user's notes.
						if(!UserServices.Instance.IsUserSignedIn)
							GUI.enabled = false;
						
						Rect saveAndContinueButtonRect = new Rect(xPos + 280, yPos + 330, 200, 30);
						if(GUI.Button(saveAndContinueButtonRect,"Save & Continue"))
						{
							TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);	
							GameManager.Instance.UserData.CompletedLevel(GameManager.Instance.CurrentLevel.LevelData.LevelNumber, GameManager.Instance.CurrentLevel.LevelData.CashSpent + GameManager.Instance.CurrentLevel.LevelData.CashWasted);							
							visible = false;
							GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
							UserServices.Instance.UserNotes.SaveNotes();
						}
						
						// Restores the global enabled state from GUIManager rather than forcing
						// true, so a GUI disabled there stays disabled.
						GUI.enabled = GUIManager.Instance.GUIScreensEnabled;
					}
					else
					{
						// Any star or Continue sets clicked. A single block after the buttons then
						// hides the panel, sends the rating and returns to the main menu.
						bool clicked = false;
						int rating = -1;
						
						Rect completeLabelRect = new Rect(xPos + 105, yPos + 72, 300, 71);
						GUI.Label(completeLabelRect,"Level Complete!",GUI.skin.customStyles[2]);
						// Star buttons use their own skin and carry no text. Hovering one fills
						// GUI.tooltip, which the label below them shows.
						GUI.skin = starButtonSkin;
						
						Rect rect1 = new Rect(xPos + 110, yPos + 210, 50, 50);
						if(GUI.Button(rect1, new GUIContent("","1 Star (Poor)")))
						{
							clicked = true;
							rating = 1;
						}
						Rect rect2 = new Rect(xPos + 170, yPos + 210, 50, 50);
						if(GUI.Button(rect2, new GUIContent("","2 Star (OK)")))
						{
							clicked = true;
							rating = 2;
						}
						Rect rect3 = new Rect(xPos + 230, yPos + 210, 50, 50);
						if(GUI.Button(rect3, new GUIContent("","3 Star (Average)")))
						{
							clicked = true;
							rating = 3;
						}
						Rect rect4 = new Rect(xPos + 290, yPos + 210, 50, 50);
						if(GUI.Button(rect4, new GUIContent("","4 Star (Good)")))
						{
							clicked = true;
							rating = 4;
						}
						Rect rect5 = new Rect(xPos + 350, yPos + 210, 50, 50);
						if(GUI.Button(rect5, new GUIContent("","5 Star (Excellent)")))
						{
							clicked = true;
							rating = 5;
						}
						
						Rect label1 = new Rect(xPos + 80, yPos + 250, 350, 50);
						GUI.Label(label1, GUI.tooltip);
						
						Rect label2 = new Rect(xPos + 80, yPos + 140, 350, 60);
						GUI.Label(label2, "To help other players find great levels please rate this level");
						
						GUI.skin = skin;
						Rect continueButtonRect = new Rect(xPos + 160, yPos + 330, 200, 30);
						if(GUI.Button(continueButtonRect,"Continue"))
						{
							clicked = true;
							// Continue sends a rating of -1 rather than a star count.
							rating = -1;
							TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
						}
						
						if(clicked)
						{
							visible = false;
							UserServices.Instance.UserLevelsService.RateLevel(GameManager.Instance.CurrentUserLevelReference, rating);
							GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
						}
					}
				}
				else
				{
					DrawTestingCompleteScreen();
				}
			}
			
			// Greeting and heading for the two in-play modes. The designer heading takes priority
			// over the objectives one.
			if(currentMode ==  PauseMode.Normal || currentMode == PauseMode.ShowObjectives)
			{
				Rect nameRect = new Rect(xPos + 25, yPos + 80, 221, 71);
				GUI.Label(nameRect, string.Format("Hi {0},",GameManager.Instance.UserData.UserName));
				
				if(GameManager.Instance.CurrentLevel.LevelData.ThisLevelType == LevelData.LevelType.LevelDesigner)
				{
					Rect objectiveRect = new Rect(xPos + 25, yPos + 105, 300, 71);
					GUI.Label(objectiveRect,"Select the blocks you want provided;");
				}
				else if(CurrentMode == PauseMode.ShowObjectives)
				{
					Rect objectiveRect = new Rect(xPos + 25, yPos + 105, 300, 71);
					GUI.Label(objectiveRect,"Could you please provide us with;");
				}
				else
				{
					Rect objectiveRect = new Rect(xPos + 25, yPos + 105, 300, 71);
					GUI.Label(objectiveRect,"You've currently provided;");
				}
			}
			
			
			if(currentMode == PauseMode.Normal)
			{
				// In the designer, outside a test play, the player edits the required blocks.
				// Otherwise the level's required-block summary is shown.
				if(GameManager.Instance.CurrentLevel.LevelData.ThisLevelType == LevelData.LevelType.LevelDesigner && !GameManager.Instance.TestingMode)
				{
					DrawBlockSelector();	
				}
				else
				{
					Rect objectiveRectLabel = new Rect(xPos + 110, yPos + 210, 300, 71);
					GUI.Label(objectiveRectLabel,GameManager.Instance.CurrentLevel.LevelData.RequiredBlockDataString,GUI.skin.customStyles[0]);
				}
			}
			
			if(currentMode == PauseMode.ShowObjectives)
			{
				// Same choice as in Normal mode.
				if(GameManager.Instance.CurrentLevel.LevelData.ThisLevelType == LevelData.LevelType.LevelDesigner && !GameManager.Instance.TestingMode)
				{
					DrawBlockSelector();	
				}
				else
				{
					Rect objectiveRectLabel = new Rect(xPos + 110, yPos + 210, 300, 71);
					GUI.Label(objectiveRectLabel,GameManager.Instance.CurrentLevel.LevelData.RequiredBlockDataString,GUI.skin.customStyles[0]);
				}
			}
			
			if(currentMode == PauseMode.AreYouSureYouWantToQuit)
			{
				Rect objectiveRectLabel = new Rect(xPos + 110, yPos + 140, 300, 71);
				GUI.Label(objectiveRectLabel,"Are you sure you want to quit?", GUI.skin.customStyles[0]);
			}
			
	
			if(currentMode ==  PauseMode.ShowObjectives)
			{	
				Rect startButtonRect = new Rect(xPos + 160, yPos + 330, 200, 30);
				// Hides through Visible, so the outro plays and its event restores the saved game
				// state.
				if(GUI.Button(startButtonRect,"Start !"))
					{
					GameManager.Instance.GameStarted = true;
					Visible = false;
					TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);	
				}
				
			}
			
			
				
			if(currentMode ==  PauseMode.Normal)
			{
				// This flag disables only Quit, because the enabled state is restored before
				// Continue is drawn.
				if(GameManager.Instance.PauseMenuDisableQuickEnabled)
					GUI.enabled = false;
				
				Rect quitButtonRect = new Rect(xPos + 50, yPos + 330, 200, 30);
				if(GUI.Button(quitButtonRect,"Quit"))
				{
					currentMode = PauseMode.AreYouSureYouWantToQuit;
					TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);	
				}
				
				GUI.enabled = GUIManager.Instance.GUIScreensEnabled;
				Rect continueButtonRect = new Rect(xPos + 280, yPos + 330, 200, 30);
				if(GUI.Button(continueButtonRect,"Continue"))
					{
					// Hides through the outro like Start does, and flags the click on GameManager.
					Visible = false;
					GameManager.Instance.PauseMenuContinueClicked = true;
					TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);	
				}
			}
			
			if(currentMode == PauseMode.AreYouSureYouWantToQuit)
			{
				Rect quitButtonRect = new Rect(xPos + 50, yPos + 330, 200, 30);
				if(GUI.Button(quitButtonRect,"Yes"))
				{
					// Hides at once without the outro and sends the game to the main menu.
					visible = false;
					GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
					TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);	
				}
				
				Rect continueButtonRect = new Rect(xPos + 280, yPos + 330, 200, 30);
				if(GUI.Button(continueButtonRect,"No"))
					{
						// Returns to the normal pause menu while the panel stays visible.
						currentMode = PauseMode.Normal;
						TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);	
					}
			}

			// Clears the skin so GUI drawn after this panel does not inherit it.
			GUI.skin = null;
		}
	}
}
