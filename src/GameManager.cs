using System;
using UnityEngine;

/// <summary>
/// Joins the game's parts: signs the player in at the start, loads levels, answers the toolbar
/// buttons, shows the main menu whenever the state becomes MainMenu, and raises OnUpdateAction
/// once a frame for the animations.
/// </summary>
public class GameManager : MonoBehaviour
{
	public delegate void UpdateAction();
	/// <summary>
	/// Raised every frame; a handler may unsubscribe itself while it runs.
	/// </summary>
	public static event UpdateAction OnUpdateAction;

	private static GameManager instance;

	private StateManager stateManager = new StateManager();
	private Level currentLevel;
	private UserData userData;
	private MachineObjectFactory machineObjectFactory;
	private LevelManager levelManager;
	private PlayGrid playGrid;
	private bool toolbarsSubscribed;
	private FacebookUser facebookUser;
	private bool signInStarted;
	private bool savedOptionsApplied;

	/// <summary>
	/// 0 is the play toolbar, 1 the level designer's.
	/// </summary>
	public int CurrentToolbar;
	/// <summary>
	/// The level text a community level or a designer test is loaded from.
	/// </summary>
	public string testsave = "";
	public string CurrentUserLevelReference = "";
	/// <summary>
	/// The stock item of a part picked up off the grid, so placing it again takes no more stock.
	/// </summary>
	public InventoryItem ItemInHold;

	// Set by the game as the player acts; the tutorials wait on them and a new level clears them.
	public bool ObjectPlaced;
	public bool DisableRotation;
	public bool DisablePlacement;
	public bool DisableSelection;
	public bool StartButtonTurnedOn;
	public bool StartButtonTurnedOff;
	public bool GameStarted;
	public bool ConveyorRotatedTo180;
	public bool ObjectSelected;
	public bool ForceMachineObjectToSetStateAsPlaying;
	public bool PauseMenuDisableQuickEnabled;
	public bool ConveyorBeltSelected;
	public bool PauseMenuContinueClicked;
	public bool InventoryButtonClicked;
	public bool PauseMenuClicked;
	public bool LevelEditorMode;
	/// <summary>
	/// True while the level designer's level is being test played.
	/// </summary>
	public bool TestingMode;

	public static GameManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(GameManager)) as GameManager;
				if (instance == null)
				{
					DebugHelper.Log("Cannot find GameManager. There should be one in the scene");
				}
			}
			return instance;
		}
	}

	public StateManager StateManager
	{
		get { return stateManager; }
	}

	public Level CurrentLevel
	{
		get { return currentLevel; }
	}

	public UserData UserData
	{
		get { return userData; }
	}

	public MachineObjectFactory MachineObjectFactory
	{
		get { return machineObjectFactory; }
	}

	void Start()
	{
		userData = ScriptableObject.CreateInstance("UserData") as UserData;
		machineObjectFactory = ScriptableObject.CreateInstance("MachineObjectFactory") as MachineObjectFactory;
		levelManager = ScriptableObject.CreateInstance("LevelManager") as LevelManager;
		playGrid = FindObjectOfType(typeof(PlayGrid)) as PlayGrid;
		stateManager.OnGameStateChanged += GameStateChanged;

		// The Facebook build signs in from Update, once the canvas page has answered.
		if (UserServices.Instance.ServiceType == UserServices.UserServiceTypes.Standalone)
		{
			if (!UserServices.Instance.LocalApplicationData.DoesDataFileExist)
			{
				UserServices.Instance.LocalApplicationData.InitialiseFromUserName("Player");
			}
			UserServices.Instance.SignInFromLocalMachine();
			signInStarted = true;
		}

		ShowMainMenu();
	}

	void Update()
	{
		if (OnUpdateAction != null)
		{
			OnUpdateAction();
		}

		machineObjectFactory.CheckForDeletions();

		if (!signInStarted)
		{
			UpdateFacebookSignIn();
		}

		if (!savedOptionsApplied && UserServices.Instance.IsUserSignedIn)
		{
			ApplySavedOptions();
			savedOptionsApplied = true;
		}
	}

	/// <summary>
	/// Facebook: once the canvas parameters are read, loads the Facebook user and then signs in
	/// with the data server.
	/// </summary>
	void UpdateFacebookSignIn()
	{
		if (facebookUser == null)
		{
			if (FaceBookHelper.Instance.HaveAllParametersBeenChecked)
			{
				facebookUser = new FacebookUser();
				facebookUser.LoadUser(FaceBookHelper.Instance.UserID);
			}
		}
		else if (facebookUser.Status == FaceBookHelper.FacebookObjectStatus.Loaded)
		{
			UserServices.Instance.SignInWithFacebookSig(FaceBookHelper.Instance.UserID, facebookUser);
			signInStarted = true;
		}
	}

	/// <summary>
	/// Puts back the volumes, environment and music track the options dialog saved in the notes.
	/// </summary>
	void ApplySavedOptions()
	{
		UserNotes notes = UserServices.Instance.UserNotes;
		TuneHandler.Instance.MusicVolume = notes.GetValue("MusicVolume", TuneHandler.Instance.MusicVolume);
		TuneHandler.Instance.SfxVolume = notes.GetValue("SFXVolume", TuneHandler.Instance.SfxVolume);
		EnvironmentalSystem.Instance.BackgroundColor = (EnvironmentalSystem.EnvironmentalBackrounds)Enum.Parse(typeof(EnvironmentalSystem.EnvironmentalBackrounds), notes.GetValue("BackgroundColor", EnvironmentalSystem.Instance.BackgroundColor.ToString()));
		EnvironmentalSystem.Instance.BlockColor = (EnvironmentalSystem.EnvironmentalBlocks)Enum.Parse(typeof(EnvironmentalSystem.EnvironmentalBlocks), notes.GetValue("BlockColor", EnvironmentalSystem.Instance.BlockColor.ToString()));
		EnvironmentalSystem.Instance.Backdrop = (EnvironmentalSystem.EnvironmentalBackdrop)Enum.Parse(typeof(EnvironmentalSystem.EnvironmentalBackdrop), notes.GetValue("BackDrop", EnvironmentalSystem.Instance.Backdrop.ToString()));
		TuneHandler.Instance.SetCurrentTrack((TuneHandler.MainTracks)Enum.Parse(typeof(TuneHandler.MainTracks), notes.GetValue("MusicTrack", TuneHandler.MainTracks.InGameThemeOne.ToString())));
	}

	/// <summary>
	/// -1 free play, -2 level designer, -3 the community level in testsave, -4 testsave reopened in
	/// the designer, any other number that puzzle. Ends on the objectives panel.
	/// </summary>
	public void LoadLevel(int levelNumber)
	{
		// The toolbars have run their Start by the time a level is chosen.
		if (!toolbarsSubscribed)
		{
			Toolbar.Instance(0).SubscribeToButtonPresses(ToolbarClicked);
			Toolbar.Instance(1).SubscribeToButtonPresses(ToolbarClicked);
			toolbarsSubscribed = true;
		}

		if (currentLevel != null)
		{
			currentLevel.DestroyLevel();
		}
		Time.timeScale = 1.0f;
		TipArea.Instance.Hide();

		currentLevel = new Level(levelManager.LoadLevelData(levelNumber));
		LevelData levelData = currentLevel.LevelData;
		LevelEditorMode = levelData.ThisLevelType == LevelData.LevelType.LevelDesigner;
		StateManager.CurrentGameState = StateManager.GameState.Playing;

		playGrid.CreateGrid(levelData);
		Inventory.Instance.DisableCancelButton = false;
		Inventory.Instance.DisableSelections = false;
		Inventory.Instance.Initialize();
		PlaceLockedMachineObjects(levelData);

		ObjectPlaced = false;
		DisableRotation = false;
		DisablePlacement = false;
		DisableSelection = false;
		StartButtonTurnedOn = false;
		StartButtonTurnedOff = false;
		GameStarted = false;
		ConveyorRotatedTo180 = false;
		ObjectSelected = false;
		ForceMachineObjectToSetStateAsPlaying = false;
		PauseMenuDisableQuickEnabled = false;
		ConveyorBeltSelected = false;
		PauseMenuContinueClicked = false;
		InventoryButtonClicked = false;
		PauseMenuClicked = false;

		CurrentToolbar = (LevelEditorMode || TestingMode) ? 1 : 0;
		ShowToolbar(CurrentToolbar);

		if (levelData.TutorialLevel != 0)
		{
			TutorialSystem.Instance.StartTutorial(levelData.TutorialLevel);
		}

		// "Start !" hides the panel, and the panel then puts the state back to Playing.
		PauseScreen.Instance.CurrentMode = PauseScreen.PauseMode.ShowObjectives;
		PauseScreen.Instance.PreviousGameState = StateManager.GameState.Playing;
		StateManager.CurrentGameState = StateManager.GameState.Paused_ShowObjectives;
		PauseScreen.Instance.Visible = true;
	}

	/// <summary>
	/// Each "Type,rotation,x,y" of the level becomes a locked part on that tile.
	/// </summary>
	void PlaceLockedMachineObjects(LevelData levelData)
	{
		foreach (string machineItem in levelData.MachineItemStrings)
		{
			if (machineItem == "")
			{
				continue;
			}
			string[] parts = machineItem.Split(',');
			MachineObjectFactory.MachineObjectType type = (MachineObjectFactory.MachineObjectType)Enum.Parse(typeof(MachineObjectFactory.MachineObjectType), parts[0]);

			machineObjectFactory.CreateEditableMachineObject(type, null, Convert.ToInt32(parts[1]));
			MachineObject machineObject = machineObjectFactory.EditableMachineObject;
			machineObject.GrantPotentialPlacement(playGrid.GetGridSegmentForCoords(Convert.ToInt32(parts[2]), Convert.ToInt32(parts[3])));
			machineObject.PlaceAndLock();
		}
	}

	/// <summary>
	/// Shows one toolbar with every button clickable and no toggle on, and hides the other.
	/// </summary>
	void ShowToolbar(int toolbarId)
	{
		Toolbar toolbar = Toolbar.Instance(toolbarId);
		toolbar.ResetAllToggleButtons();
		foreach (ToolbarButton button in toolbar.Buttons)
		{
			button.Clickable = true;
		}
		toolbar.Visible = true;
		Toolbar.Instance(1 - toolbarId).Visible = false;
	}

	/// <summary>
	/// Subscribed to both toolbars. Runs before the pressed button flips its toggle, so
	/// ToggleState still tells what the button showed before this press.
	/// </summary>
	public void ToolbarClicked(ToolbarButton button)
	{
		switch (button.buttonType)
		{
			case Toolbar.ButtonTypes.AddNewButton:
				InventoryButtonClicked = true;
				LeaveModes();
				StateManager.CurrentGameState = StateManager.GameState.Playing;
				Inventory.Instance.Visible = true;
				break;

			case Toolbar.ButtonTypes.EditButton:
				ToggleMode(button, StateManager.GameState.Playing_SelectObject);
				break;

			case Toolbar.ButtonTypes.DeleteButton:
				ToggleMode(button, StateManager.GameState.Playing_DeleteObject);
				break;

			case Toolbar.ButtonTypes.LockButton:
				ToggleMode(button, StateManager.GameState.Playing_LockObjects);
				break;

			case Toolbar.ButtonTypes.RaiseBlocksButton:
				ToggleMode(button, StateManager.GameState.Playing_RaiseBlocks);
				break;

			case Toolbar.ButtonTypes.LowerBlocksButton:
				ToggleMode(button, StateManager.GameState.Playing_LowerBlocks);
				break;

			case Toolbar.ButtonTypes.PlayButton:
				if (!button.ToggleState)
				{
					LeaveModes();
					currentLevel.ResetRequiredBlocks();
					StartButtonTurnedOn = true;
					StateManager.CurrentGameState = StateManager.GameState.Playing_Running;
				}
				else
				{
					StopMachine();
					StateManager.CurrentGameState = StateManager.GameState.Playing;
				}
				break;

			case Toolbar.ButtonTypes.PauseButton:
				PauseMenuClicked = true;
				if (currentLevel.LevelData.ThisLevelType == LevelData.LevelType.LevelDesigner)
				{
					PauseDialogLevelDesignMode designPauseDialog = new PauseDialogLevelDesignMode();
					designPauseDialog.gameStateToResetTo = StateManager.CurrentGameState;
					GUIManager.Instance.AddDialog(designPauseDialog);
				}
				else
				{
					PauseDialog pauseDialog = new PauseDialog();
					pauseDialog.gameStateToResetTo = StateManager.CurrentGameState;
					GUIManager.Instance.AddDialog(pauseDialog);
				}
				StateManager.CurrentGameState = StateManager.GameState.Paused;
				break;

			case Toolbar.ButtonTypes.FastForwardButton:
				Time.timeScale = button.ToggleState ? 1.0f : 2.0f;
				break;

			case Toolbar.ButtonTypes.TestLevelButton:
				if (!TestingMode)
				{
					// The designed level is played as a community level would be.
					currentLevel.DropHeldPart();
					testsave = currentLevel.SaveString(playGrid);
					TestingMode = true;
					LoadLevel(-3);
				}
				else
				{
					// Back to the designer with the level as it was tested.
					TestingMode = false;
					LoadLevel(-4);
					button.CancelToggle = true;
				}
				break;
		}
	}

	/// <summary>
	/// A mode button turns its mode on (and every other toggle off), or back to Playing.
	/// </summary>
	void ToggleMode(ToolbarButton button, StateManager.GameState mode)
	{
		if (!button.ToggleState)
		{
			LeaveModes();
			StateManager.CurrentGameState = mode;
		}
		else
		{
			currentLevel.DropHeldPart();
			StateManager.CurrentGameState = StateManager.GameState.Playing;
		}
	}

	/// <summary>
	/// Stops a running machine, drops the held part and turns every toggle of the toolbar off.
	/// </summary>
	void LeaveModes()
	{
		if (StateManager.CurrentGameState == StateManager.GameState.Playing_Running)
		{
			StopMachine();
		}
		currentLevel.DropHeldPart();
		Toolbar.Instance(CurrentToolbar).ResetAllToggleButtons();
	}

	/// <summary>
	/// Clears the blocks and the counts of blocks delivered, at normal speed.
	/// </summary>
	void StopMachine()
	{
		StartButtonTurnedOff = true;
		currentLevel.DestroyBlockItems();
		currentLevel.ResetRequiredBlocks();
		Time.timeScale = 1.0f;
		ToolbarButton fastForwardButton = Toolbar.Instance(CurrentToolbar).Button(Toolbar.ButtonTypes.FastForwardButton);
		if (fastForwardButton != null)
		{
			fastForwardButton.ResetToggle();
		}
	}

	void GameStateChanged(StateManager.GameState newState)
	{
		if (newState == StateManager.GameState.MainMenu)
		{
			ShowMainMenu();
		}

		if (newState == StateManager.GameState.GameComplete && currentLevel.LevelData.BossatronActive)
		{
			if (currentLevel.LevelData.BossatronDefeated)
			{
				GUIManager.Instance.AddDialog(new BeatBossatronDialog());
			}
			else
			{
				GUIManager.Instance.AddDialog(new BossATronWinsDialog());
			}
		}
	}

	/// <summary>
	/// Leaves the level: destroys it, hides the toolbars, inventory, tips and pause screen, and
	/// opens the main menu.
	/// </summary>
	void ShowMainMenu()
	{
		if (Inventory.Instance.Visible)
		{
			// Closing the inventory sets its own closing state, so MainMenu is entered again unless that state was it.
			Inventory.Instance.Visible = false;
			if (StateManager.CurrentGameState != StateManager.GameState.MainMenu)
			{
				StateManager.CurrentGameState = StateManager.GameState.MainMenu;
				return;
			}
		}

		if (currentLevel != null)
		{
			currentLevel.DestroyLevel();
		}
		TestingMode = false;
		Time.timeScale = 1.0f;
		Toolbar.Instance(0).Visible = false;
		Toolbar.Instance(1).Visible = false;
		TipArea.Instance.Hide();
		if (PauseScreen.Instance.Visible)
		{
			// The panel restores its previous state when it has slid away; that must stay MainMenu.
			PauseScreen.Instance.PreviousGameState = StateManager.GameState.MainMenu;
			PauseScreen.Instance.Visible = false;
		}
		MainMenu.Instance.ShowMenu();
	}
}
