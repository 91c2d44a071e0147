/*
 * Runs four scripted, step-by-step tutorials on top of the game's toolbar, inventory and tip
 * panel. StartTutorial picks a tutorial and resets its step. Update then polls only while step is
 * 0, waiting for GameManager.Instance.GameStarted before it shows the first tip. After that, each
 * step method sets step, adjusts GameManager, Inventory and toolbar flags, and hands TipArea the
 * text plus the next step method, either as a button callback or with a bool predicate that reads
 * a GameManager flag. The shared tutorial and step fields drive ToolbarButtonOverride, which locks
 * the toolbar except for the button a step needs, and UpdateGUI, which circles that button while
 * drawCircle is set.
 */
using UnityEngine;

public class TutorialSystem : MonoBehaviour, IGUIScreen {

	/// <summary>
	/// Stretched over an 85 by 63 rectangle in UpdateGUI to mark the button or slot a step asks the
	/// player to use; it must be assigned for the circles to appear.
	/// </summary>
	public Texture2D 	circleTexture;
	public float 		x = 0;
	public float 		y = 0;

	/// <summary>
	/// Which tutorial is running. At 0, Update, UpdateGUI and ToolbarButtonOverride do nothing.
	/// StartTutorial sets 1 to 4. Tutorial two sets -1 after its single tip, and -1 matches no
	/// branch in those methods.
	/// </summary>
	private int 		tutorial = 0;
	/// <summary>
	/// Position within the current tutorial. Update only polls while it is 0; every later value
	/// comes from the step methods, and UpdateGUI and ToolbarButtonOverride switch on it, so
	/// renumbering a step means changing those checks too.
	/// </summary>
	private int 		step = 0;
	/// <summary>
	/// Becomes true only in the *TypeComplete handlers and is cleared when a step that circles a
	/// button begins, so a step's circle appears only after its handler has run.
	/// </summary>
	private bool 		drawCircle = false;
	/// <summary>
	/// Makes tutorial three re-enable the toolbar once after step reaches 3, rather than on every
	/// later ToolbarButtonOverride call; StartTutorial(3) clears it.
	/// </summary>
	private bool		t3overrideTriggered = false;

	private static TutorialSystem tutorialSystem;

	/// <summary>
	/// Looks the component up in the scene on first use and caches it. Unity's overloaded null
	/// check makes a destroyed instance compare equal to null, so the search runs again then.
	/// Returns null when the scene holds no TutorialSystem.
	/// </summary>
	public static TutorialSystem Instance {
		get {
			if(tutorialSystem == null)
				tutorialSystem = FindObjectOfType(typeof(TutorialSystem)) as TutorialSystem;
			return tutorialSystem;
		}
	}

	/// <summary>
	/// Set when the player declines tutorial one. StepOne and StepEight check it to undo what the
	/// player built in the meantime before resuming, and then clear it.
	/// </summary>
	private	bool	tutorialSkipped 			= false;
	private	bool	inventorySectionSkipped		= false;
	
	/// <summary>
	/// Becomes true once the dispenser and dumper have been explained, so a later Help click
	/// resumes at the inventory part (StepEight) instead of from StepOne.
	/// </summary>
	public bool		StageOneExplained			= false;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Numbers other than 1 to 4 leave everything unchanged. Tutorials 1 to 3 clear
	/// GameManager.Instance.GameStarted, so their first tip waits for the game to start again.
	/// Tutorial 4 keeps it, so if a game is already running its tip shows on the next frame.
	/// </summary>
	public void StartTutorial(int tutorialNumber) {

		// Tutorial number 1
		// The tutorial for the game in general. This is for total beginners.
		if(tutorialNumber == 1) {
			// StartTutorialOne resets step to 0, GameStarted, tutorialSkipped and
			// StageOneExplained before tutorial is set to 1.
			StartTutorialOne();
			tutorial = 1;
		}

		if(tutorialNumber == 2) {
			drawCircle = false;
			GameManager.Instance.GameStarted = false;
			tutorial = 2;
			step = 0;
		}

		if(tutorialNumber == 3) {
			// Cleared so the one-time toolbar re-enable in ToolbarButtonOverride can run again for
			// this run of tutorial three.
			t3overrideTriggered = false;
			drawCircle = false;
			GameManager.Instance.GameStarted = false;
			tutorial = 3;
			step = 0;
		}

		if(tutorialNumber == 4) {
			DebugHelper.Log("Here");
			tutorial = 4;
			step = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {

		// Because of the step == 0 checks, each Update method only waits for the game to start.
		// Once it moves step on, progress passes to the TipArea callbacks and this method stops
		// calling it.
		if(tutorial != 0) {
		
			if(tutorial == 1 && step == 0)
				UpdateTutorialOne();

			if(tutorial == 2 && step == 0)
				UpdateTutorialTwo();

			if(tutorial == 3 && step == 0)
				UpdateTutorialThree();

			if(tutorial == 4 && step == 0)
				UpdateTutorialFour();
		}
	}

	void UpdateTutorialFour() {

		// Shows one inventory reminder once the game starts. Step becomes 1 and nothing follows,
		// so tutorial stays 4 but no method acts on it again.
		if(step == 0 && GameManager.Instance.GameStarted) {

			string tipText;

			// Facebook users are greeted by the name in GameManager.Instance.UserData; everyone
			// else gets the same text without a name.
			if(UserServices.Instance.ServiceType == UserServices.UserServiceTypes.Facebook)
				tipText = string.Format("Hi {0},\nRemember to check what items you have in your inventory to help you build your machine.", GameManager.Instance.UserData.UserName);
			else
				tipText = string.Format("Hi,\nRemember to check what items you have in your inventory to help you build your machine.");
		
			TipArea.Instance.Show(tipText);
			step = 1;		
		}
	}

	void UpdateTutorialThree() {

		if(step == 0){

			// Called every frame while step is 0, so the toolbar stays locked from the start of
			// tutorial three until step reaches 3.
			ToolbarButtonOverride();

			if(GameManager.Instance.GameStarted) {
				
				// Setting step before showing the tip stops Update from running this block again
				// on the next frame.
				step = 1;
				string tipText;
				
				if(UserServices.Instance.ServiceType == UserServices.UserServiceTypes.Facebook) {
					// Unlike tutorials one, two and four, the name here comes from
					// UserServices.Instance rather than from GameManager's user data.
					tipText = string.Format("Hi {0},\nThat thing that looks like a telephone... that's a SPLITTER.\nIt takes MEDIUM BLOCKS and splits them into SMALL BLOCKS.", UserServices.Instance.UserName);
				} else {
					tipText = "Hi there,\nThat thing that looks like a telephone... that's a SPLITTER.\nIt takes MEDIUM BLOCKS and splits them into SMALL BLOCKS.";				
				}
				
				TipArea.Instance.Show(tipText, "Next", TutorialThreeStepTwo);
			}
		}
	}

	void TutorialThreeStepTwo() {

		// Step is still below 3 at this point, so the call keeps the toolbar locked while the
		// second tip is shown.
		ToolbarButtonOverride();

		step = 2;
		TipArea.Instance.Show("WARNING!\nIt will not split SMALL BLOCKS.  It will just ignore them.", "Next", TutorialThreeStepThree);		
	}

	void TutorialThreeStepThree() {

		TipArea.Instance.Hide();
		// Step 3 moves ToolbarButtonOverride into its re-enable branch, which turns every toolbar
		// button back on once. The step must be set before that call, or the buttons would be
		// disabled again.
		step = 3;
		ToolbarButtonOverride();
	}


	void UpdateTutorialTwo() {

		// Shows a single tip, then sets tutorial to -1 and the game state to Playing, which ends
		// tutorial two. TutorialTwoStepOne is not called from here.
		if(step == 0 && GameManager.Instance.GameStarted) {

			step = 1;

			string tipText;

			if(UserServices.Instance.ServiceType == UserServices.UserServiceTypes.Facebook)
				tipText = string.Format("Hi {0}, I have a tip for you.\nThis machine requires some larger objects. You may need to experiment with the positioning\nas some objects are not square.", GameManager.Instance.UserData.UserName);
			else
				tipText = string.Format("Hi, I have a tip for you.\nThis machine requires some larger objects. You may need to experiment with the positioning\nas some objects are not square.");

			TipArea.Instance.Show(tipText);

			// -1 is nonzero, so UpdateGUI still enters its outer block, but no branch there, in
			// Update or in ToolbarButtonOverride matches it.
			tutorial = -1;
			GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.Playing;
		}
	}

	void TutorialTwoStepOne() {
		// At step 2, ToolbarButtonOverride leaves only Pause clickable and UpdateGUI circles the
		// fixed spot at (416, 4). TipArea gets a predicate reading PauseMenuClicked,
		// TutorialTwoStepTwo as the next step, and the handler that turns the circle on.
		step = 2;
		TipArea.Instance.Show("If you want to check on what kind of blocks are required take a look at the pause menu", TutorialTwoStepOneCallBack, TutorialTwoStepTwo, TutorialTwoStepOneTypeComplete);
	}

	void TutorialTwoStepOneTypeComplete() {
		// Turns the circle on and reapplies the step 2 toolbar lock.
		drawCircle = true;
		ToolbarButtonOverride();
	}

	bool TutorialTwoStepOneCallBack() {
		return GameManager.Instance.PauseMenuClicked;
	}

	void TutorialTwoStepTwo() {
		step = 3;
		ToolbarButtonOverride();
		// Stays set while the player looks at the required blocks and is cleared again in
		// TutorialTwoStepThree.
		GameManager.Instance.PauseMenuDisableQuickEnabled = true;
		TipArea.Instance.Show("You can see here that RED blocks are required", TutorialTwoStepTwoCheckBack, TutorialTwoStepThree);
	}

	bool TutorialTwoStepTwoCheckBack() {
		return GameManager.Instance.PauseMenuContinueClicked;
	}

	void TutorialTwoStepThree() {
		// Step 4 lies outside tutorial two's step < 4 range in ToolbarButtonOverride, so later
		// calls no longer lock the toolbar, and the game state returns to Playing.
		step = 4;
		GameManager.Instance.PauseMenuDisableQuickEnabled = false;
		TipArea.Instance.Hide();
		GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.Playing;
	}

	void StartTutorialOne() {

		// Clearing GameStarted makes UpdateTutorialOne wait for a fresh game start before its
		// first tip.
		GameManager.Instance.GameStarted = false;
		tutorialSkipped 		= false;
		StageOneExplained		= false;
		step 					= 0;		
	}

	void UpdateTutorialOne() {

		if(step == 0 && GameManager.Instance.GameStarted) {

			step = 1;
			string tipText;

			if(UserServices.Instance.ServiceType == UserServices.UserServiceTypes.Facebook)
				tipText = string.Format("Hi {0},\nI'm Bob.  Would you like me to show you how to make a machine?", GameManager.Instance.UserData.UserName);
			else
				tipText = string.Format("Hi there,\nI'm Bob.  Would you like me to show you how to make a machine?");

			// No goes to TutorialOneStepTwentyThree, which skips the tutorial; Yes goes to
			// TutorialOneStepOne.
			TipArea.Instance.Show(tipText, "No", "Yes", TutorialOneStepTwentyThree, TutorialOneStepOne);
		}
	}

	void TutorialOneStepOne() {

		step = 2;

		// After a skip, the player may have placed objects or started the machine. These lines
		// reset the level, the toolbar toggles and the start flags so the tutorial resumes from a
		// clean state. Clearing the flag limits the reset to once per skip.
		if(tutorialSkipped) {
			GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.Playing;
			GameManager.Instance.CurrentLevel.DeleteAllUnlockedMachineObjects();
			GameManager.Instance.CurrentLevel.DestroyBlockItems();
			GameManager.Instance.ObjectPlaced = false;
			Toolbar.Instance(0).ResetAllToggleButtons();
			GameManager.Instance.StartButtonTurnedOff = false;
			GameManager.Instance.StartButtonTurnedOn = false;
			tutorialSkipped = false;
		}

		TipArea.Instance.Show("Firstly let's get used to your work area.\nUse the Arrow keys or WASD to take a look around.", "Next", TutorialOneStepTwo);
	}

	void TutorialOneStepTwo() {
		step = 3;
		TipArea.Instance.Show("You can also use the Q and E keys to zoom in and out to get an even better view\n\noh, and P and L do the same job too.", "Next", TutorialOneStepThree);
	}

	void TutorialOneStepThree() {

		step = 4;
		// Each step that will circle a button first clears drawCircle, so the previous circle
		// disappears until this step's TypeComplete handler sets it again.
		drawCircle = false;

		// The predicate passed here reads StartButtonTurnedOn, and TutorialOneStepFour is passed
		// as the step after it.
		TipArea.Instance.Show("Right. Let's see what this thing does.\nClick the Start Button (I've circled it for you above)", TutorialOneStepThreeCallBack, TutorialOneStepFour, TutorialOneStepThreeTypeComplete);
	}

	void TutorialOneStepThreeTypeComplete() {
		drawCircle = true;
		ToolbarButtonOverride();
	}

	bool TutorialOneStepThreeCallBack() {
		return GameManager.Instance.StartButtonTurnedOn;
	}

	void TutorialOneStepFour() {		
		step = 5;
		TipArea.Instance.Show("Well done! Your machine is now running\nYou can still use the arrow keys or WASD to move around and QE or PL to zoom.", "Next", TutorialOneStepFive);
		// Called after step becomes 5. No enable rule matches 5, so the play button is locked
		// again.
		ToolbarButtonOverride();
	}

	bool TutorialOneStepFiveCallBack() {
		return GameManager.Instance.StartButtonTurnedOff;
	}

	void TutorialOneStepFive() {

		step = 6;
		// At step 6, UpdateGUI circles the play button and ToolbarButtonOverride re-enables it.
		// The predicate waits for StartButtonTurnedOff.
		drawCircle = false;

		TipArea.Instance.Show("OK. Those blocks, they are MEDIUM WHITE BLOCKS and they are coming from a DISPENSER.\n\nStop the machine (by clicking the off button) and I'll explain what you need to do with them.", TutorialOneStepFiveCallBack, TutorialOneStepSix, TutorialOneStepFiveTypeComplete);
	}

	void TutorialOneStepFiveTypeComplete() {
		drawCircle = true;
		ToolbarButtonOverride();
	}

	void TutorialOneStepSix() {

		step = 7;
		TipArea.Instance.Show("Excellent!\nNow it's your job to get those blocks from the DISPENSER to a DUMPER (the green box).", "Next", TutorialOneStepSixTwo);
		ToolbarButtonOverride();
	}

	void TutorialOneStepSixTwo() {

		// Keeps step at 7, the same value TutorialOneStepSix set, so the toolbar and circle rules
		// do not change. StageOneExplained is set here, so a No answer makes Help lead back to
		// StepEight.
		step = 7;
		TipArea.Instance.Show("Would you like me to continue?", "No", "Yes", TutorialOneStepTwentyThree, TutorialOneStepEight);
		ToolbarButtonOverride();
		StageOneExplained = true;
	}

	void TutorialOneStepEight() {

		// Undoes everything the player may have changed after declining the second question:
		// placed objects, blocks, the selection, rotation and placement flags, and the toolbar
		// toggles.
		if(tutorialSkipped) {

			GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.Playing;
			GameManager.Instance.CurrentLevel.DeleteAllUnlockedMachineObjects();
			GameManager.Instance.InventoryButtonClicked = false;
			GameManager.Instance.ConveyorBeltSelected 	= false;
			GameManager.Instance.CurrentLevel.DestroyBlockItems();
			GameManager.Instance.ObjectSelected = false;
			Toolbar.Instance(0).ResetAllToggleButtons();
			GameManager.Instance.ConveyorRotatedTo180 = false;
			GameManager.Instance.ObjectPlaced = false;
			GameManager.Instance.ObjectSelected = false;
			tutorialSkipped = false;

		}

		// The inventory opens with selections and its cancel button disabled.
		// TutorialOneStepTenTypeComplete turns selections back on when the conveyor belt is to be
		// picked.
		Inventory.Instance.DisableCancelButton		= true;
		Inventory.Instance.DisableSelections		= true;

		// Jumps from 7 to 9. Step 9 circles the Add New button in UpdateGUI and makes it the only
		// clickable toolbar button.
		step = 9;
		drawCircle = false;
		// Waits for InventoryButtonClicked and then continues directly with TutorialOneStepTen.
		TipArea.Instance.Show("To add parts to the machine, you need to select your inventory.\n\nI've circled the button above", TutorialOneStepEightCallBack, TutorialOneStepTen, TutoralOneStepEightTypeComplete);
	}

	void TutoralOneStepEightTypeComplete() {
		drawCircle = true;
		ToolbarButtonOverride();
	}
	
	bool TutorialOneStepEightCallBack() {
		return GameManager.Instance.InventoryButtonClicked;
	}

	void TutorialOneStepNine() {
		// Step 10 has no circle and no toolbar exception, so every toolbar button stays locked
		// while this tip is shown.
		step = 10;
		TipArea.Instance.Show("This screen shows all the different machine parts you can select.\nIt looks a bit empty at the moment but that will all change soon.", "Next", TutorialOneStepTen);
		ToolbarButtonOverride();
	}

	void TutorialOneStepTen() {
		step = 11;
		drawCircle = false;
		// The predicate reads ConveyorBeltSelected. At step 11 the circle is drawn on the
		// inventory window rather than on the toolbar.
		TipArea.Instance.Show("The one item in your inventory at the moment is a CONVEYOR BELT.\nThe number 2 beneath it shows there are 2 in stock (available to use)\nClick the CONVEYOR BELT button to select it.", TutorialOneStepTenCheckBack, TutorialOneStepEleven, TutorialOneStepTenTypeComplete);
	}

	bool TutorialOneStepTenCheckBack() {
		return GameManager.Instance.ConveyorBeltSelected;
	}

	void TutorialOneStepTenTypeComplete() {

		drawCircle = true;
		ToolbarButtonOverride();
		Inventory.Instance.DisableSelections		= false;
	}

	void TutorialOneStepEleven() {
		
		// Placement and rotation start locked while the player only hovers over the grid. The
		// following steps unlock rotation first and then placement, so the belt is turned before
		// it can be placed.
		GameManager.Instance.DisablePlacement		= true;
		GameManager.Instance.DisableRotation		= true;
		step = 12;
		TipArea.Instance.Show("You are now in ready to place the conveyor belt.\nMove your mouse over the grid. When the grid turns green that shows you are able to place\nthe conveyor belt in that location", "Next", TutorialOneStepTwelve);
	}

	void TutorialOneStepTwelve() {

		step = 13;

		TipArea.Instance.Show("You see the arrow on the grid?  That shows you which way the block will travel.  You can rotate the conveyor belt by clicking the right mouse button (or R).  Rotate the conveyor so it faces from the DISPENSER to the DUMPER", TutorialOneStepTwelveCheckback, TutorialOneStepThirteen, TutorialOneStepTwelveTypeComplete);
	}

	void TutorialOneStepTwelveTypeComplete() {
		GameManager.Instance.DisableRotation = false;
	}

	bool TutorialOneStepTwelveCheckback() {
		return GameManager.Instance.ConveyorRotatedTo180;
	}

	void TutorialOneStepThirteen() {

		// Rotation is locked again once ConveyorRotatedTo180 holds, so the belt keeps the
		// direction just checked.
		GameManager.Instance.DisableRotation = true;
		step = 14;
		TipArea.Instance.Show("Brilliant!\nNow the conveyor belt is facing the right way you're ready to place it.\nDo this by clicking the left mouse button or pressing F", TutorialOneStepThirteenCallback, TutorialOneStepFourteen, TutorialOneStepThirteenTypeComplete);
	}

	void TutorialOneStepThirteenTypeComplete() {
		GameManager.Instance.DisablePlacement = false;
	}

	bool TutorialOneStepThirteenCallback() {
		return GameManager.Instance.ObjectPlaced;
	}

	void TutorialOneStepFourteen() {

		GameManager.Instance.DisablePlacement = true;
		// ObjectPlaced is still true from the first belt. Without this reset, the predicate for
		// the second belt would already hold.
		GameManager.Instance.ObjectPlaced = false;
		step = 15;
		TipArea.Instance.Show("Well done.  You've placed your first object!\nNow place the other conveyor next to this one to allow the blocks to reach the dumper.", TutorialOneStepFourteenCallback, TutorialOneStepFifteen, TuorialOneStepFourteenTypeComplete);
	}

	void TuorialOneStepFourteenTypeComplete() {
		GameManager.Instance.DisablePlacement = false;
	}

	bool TutorialOneStepFourteenCallback() {
		return GameManager.Instance.ObjectPlaced;
	}

	void TutorialOneStepFifteen() {

		// StartButtonTurnedOn may still be true from the earlier start at step 4, so it is cleared
		// before the predicate waits on it. The next step passed is TutorialOneStepTwentyTwo, so
		// starting the machine here ends the tutorial.
		GameManager.Instance.StartButtonTurnedOn = false;
		GameManager.Instance.DisablePlacement = true;
		GameManager.Instance.DisableRotation = true;
		step = 16;
		drawCircle = false;

		TipArea.Instance.Show("Brilliant!\nThis machine looks like it just might do the job.\nClick on the start button.", TutorialOneStepSixteenCheckback, TutorialOneStepTwentyTwo, TutorialOneStepSixteenTypeComplete);
		ToolbarButtonOverride();
	}

	void TutorialOneStepSixteen() {

		GameManager.Instance.StartButtonTurnedOn = false;
		GameManager.Instance.DisableSelection = true;
		// Step 17 circles the fixed spot at (151, 6) and makes Edit the only clickable toolbar
		// button.
		step = 17;
		drawCircle = false;
		TipArea.Instance.Show("Click on the edit button above.\nI've circled it.", TutorialOneStepSixteenCheckback, TutorialOneStepSeventeen, TutorialOneStepSixteenTypeComplete);
	}

	bool TutorialOneStepSixteenCheckback() {
		return GameManager.Instance.StartButtonTurnedOn;
	}

	void TutorialOneStepSixteenTypeComplete() {
		drawCircle = true;
		ToolbarButtonOverride();
	}

	void TutorialOneStepSeventeen() {

		step = 18;
		drawCircle = false;
		ToolbarButtonOverride();
		TipArea.Instance.Show("Now you are in edit mode.\nThe DISPENSER and DUMPER have become transparent as you cannot edit these", "Next", TutorialOneStepEighteen);
	}

	void TutorialOneStepEighteen() {
		step = 19;
		// Selection is unlocked only in TutorialOneStepEighteenTypeComplete; the predicate then
		// waits for ObjectSelected.
		TipArea.Instance.Show("If you move the mouse over a conveyor belt they will become red.\nThis means you can edit it. Edit a conveyor belt by moving your mouse over it and left clicking or pressing F.", TutorialOneStepEighteenCheckback, TutorialOneStepNineteen, TutorialOneStepEighteenTypeComplete);
	}

	void TutorialOneStepEighteenTypeComplete() {
		GameManager.Instance.DisableSelection = false;
	}


	bool TutorialOneStepEighteenCheckback() {
		return GameManager.Instance.ObjectSelected;
	}

	void TutorialOneStepNineteen() {

		step = 20;
		// Cleared so the player must rotate the selected belt again before the predicate holds.
		GameManager.Instance.ConveyorRotatedTo180 = false;
		TipArea.Instance.Show("You are now able to move the object or rotate it.\nRotate the object (by right clicking or pressing R) in a complete circle until it points to the dumper again.", TutorialOneStepNinteenCheckback, TutorialOneStepTwenty, TutorialOneStepNinteenTypeComplete);
	}

	void TutorialOneStepNinteenTypeComplete() {
		GameManager.Instance.DisableRotation = false;
	}

	bool TutorialOneStepNinteenCheckback() {
		return GameManager.Instance.ConveyorRotatedTo180;
	}

	void TutorialOneStepTwenty() {

		step = 21;
		// Stays set while the edited belt is placed back, and is cleared again in
		// TutorialOneStepTwentyOne and TutorialOneStepTwentyTwo. ObjectPlaced is reset so only the
		// new placement counts.
		GameManager.Instance.ForceMachineObjectToSetStateAsPlaying = true;
		GameManager.Instance.DisableRotation = true;
		GameManager.Instance.ObjectPlaced = false;
		TipArea.Instance.Show("Now the object all you need to do is place it (by left clicking or pressing F)", TutorialOneStepTwentyCallback, TutorialOneStepTwentyOne, TutorialOneStepTwentyTypeComplete);
	}

	void TutorialOneStepTwentyTypeComplete() {
		GameManager.Instance.DisablePlacement = false;
	}

	bool TutorialOneStepTwentyCallback() {
		return GameManager.Instance.ObjectPlaced;
	}

	void TutorialOneStepTwentyOne() {

		step = 22;
		GameManager.Instance.ForceMachineObjectToSetStateAsPlaying = false;
		// Cleared so the predicate waits for a new press of the start button, which step 22
		// circles and leaves clickable.
		GameManager.Instance.StartButtonTurnedOn = false;

		TipArea.Instance.Show("Now start the machine!", TutorialOneStepTwentyOneCheckBack, TutorialOneStepTwentyTwo, TutorialOneStepTwentyOneTypeComplete);
	}

	void TutorialOneStepTwentyOneTypeComplete() {
		drawCircle = true;
		ToolbarButtonOverride();
	}

	bool TutorialOneStepTwentyOneCheckBack() {
		return GameManager.Instance.StartButtonTurnedOn;
	}

	void TutorialOneStepTwentyTwo() {

		// Final step of tutorial one, reached from TutorialOneStepFifteen or
		// TutorialOneStepTwentyOne. It lifts every placement, rotation and selection lock and
		// re-enables the whole toolbar before the tutorial ends.
		step = 23;

		GameManager.Instance.DisablePlacement = false;
		GameManager.Instance.DisableRotation = false;
		GameManager.Instance.DisableSelection = false;
		GameManager.Instance.ForceMachineObjectToSetStateAsPlaying = false;

		ReenableToolbarButtons();

		TipArea.Instance.Show("Congratulations!  You have completed the tutorial.\nI'll be back to give you some more tips later.\nHave fun with the game.");
		// With tutorial at 0 no further circles are drawn and the toolbar is no longer overridden.
		tutorial = 0;

	}

	
	/// <summary>
	/// Runs when the player answers No. It lifts every lock, re-enables the toolbar, and leaves a
	/// Help button whose callback resumes at StepEight if StageOneExplained is set, otherwise at
	/// StepOne.
	/// </summary>
	void TutorialOneStepTwentyThree() {

		// Step 24 is outside the step < 24 range in ToolbarButtonOverride, which leaves the toolbar
		// alone until Help resumes the tutorial.
		step = 24;

		// The flag tells StepOne and StepEight to reset the level when Help is clicked. The state
		// switch to Playing happens only when the flag is not already set.
		if(!tutorialSkipped) {
			GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.Playing;
			tutorialSkipped = true;
		}

		GameManager.Instance.DisablePlacement = false;
		GameManager.Instance.DisableRotation = false;
		GameManager.Instance.DisableSelection = false;
		ReenableToolbarButtons();

		if(StageOneExplained) {
			Debug.Log("Says it's explained");
			TipArea.Instance.Show("No problem.\nJust click help if you need me.", "Help", TutorialOneStepEight);
		} else {
			Debug.Log("Herer");
			TipArea.Instance.Show("No problem.\nJust click help if you need me.", "Help", TutorialOneStepOne);
		}
	}	

	public void UpdateGUI() {

		// Draws the circle for the current step of tutorial one or two, and only while drawCircle
		// is set. Toolbar circles are offset from the button's on-screen rectangle: a play button
		// at (100, 10) gives an 85 by 63 circle at (85, 8). The Edit circle (step 17) and the
		// tutorial-two circle use fixed screen positions instead.
		if(tutorial != 0) {
			// GUI.depth is read on entry and written back at the end, so drawing here leaves it as
			// found.
			int depth = GUI.depth;

			if(tutorial == 1) {

				// Tutorial One Step 4 Draw Circle On Play Button
				if(step == 4 && drawCircle) {
					Rect oldPlayPos = Toolbar.Instance(0).GetButton(Toolbar.ButtonTypes.PlayButton).OnScreenPosition;
					Rect circle = new Rect(oldPlayPos.x - 15, oldPlayPos.y - 2, 85, 63f);
					GUI.DrawTexture(circle, circleTexture, ScaleMode.StretchToFill, true);
				}
				// Tutorial One Step 6 explain what's happening
				else if(step == 6 && drawCircle) {
					// Same rectangle as step 4. At this step the tip asks the player to stop the
					// machine.
					Rect oldPlayPos = Toolbar.Instance(0).GetButton(Toolbar.ButtonTypes.PlayButton).OnScreenPosition;
					Rect circle = new Rect(oldPlayPos.x - 15, oldPlayPos.y - 2, 85, 63f);
					GUI.DrawTexture(circle, circleTexture, ScaleMode.StretchToFill, true);
				}

				// Tutorial One Step 9 Circle Add New Button
				if(step == 9 && drawCircle) {
					Rect addNewPos = Toolbar.Instance(0).GetButton(Toolbar.ButtonTypes.AddNewButton).OnScreenPosition;
					Rect circle = new Rect(addNewPos.x - 15, addNewPos.y - 2, 85, 63f);
					GUI.DrawTexture(circle, circleTexture, ScaleMode.StretchToFill, true);
				}	

				// Tutorial One Step 11
				if(step == 11 && drawCircle) {
					Rect pos = Inventory.Instance.GetPosition();
					// Offset from the inventory window's rectangle: a window at (200, 100) puts
					// the 85 by 63 circle at (218, 164).
					Rect circle = new Rect(pos.x + 18, pos.y + 64, 85, 63);
					GUI.DrawTexture(circle, circleTexture);
				}

				// Tutorial One Start Button Draw Circle
				if(step == 16 && drawCircle) {
					Rect oldPlayPos = Toolbar.Instance(0).GetButton(Toolbar.ButtonTypes.PlayButton).OnScreenPosition;
					Rect circle = new Rect(oldPlayPos.x - 15, oldPlayPos.y - 2, 85, 63f);
					GUI.DrawTexture(circle, circleTexture, ScaleMode.StretchToFill, true);
				}

				// Tutorial One Step 17 Circle Edit Button
				if(step == 17 && drawCircle) {
					Rect circle = new Rect(151, 6, 85, 63);
					GUI.DrawTexture(circle, circleTexture);
				}

				// Tutorial One last step
				if(step == 22 && drawCircle) {
					Rect oldPlayPos = Toolbar.Instance(0).GetButton(Toolbar.ButtonTypes.PlayButton).OnScreenPosition;
					Rect circle = new Rect(oldPlayPos.x - 15, oldPlayPos.y - 2, 85, 63f);
					GUI.DrawTexture(circle, circleTexture, ScaleMode.StretchToFill, true);
				}
			}

			if(tutorial == 2) {

				if(step == 2 && drawCircle) {
					Rect circle = new Rect(416, 4, 85, 63);
					GUI.DrawTexture(circle, circleTexture, ScaleMode.StretchToFill, true);
				}

			}

			GUI.depth = depth;
		}
	}

	/// <summary>
	/// Applies the lock for the current tutorial and step to the toolbar chosen by
	/// GameManager.Instance.CurrentToolbar. For tutorials one and two, each call first disables all
	/// nine buttons and then re-enables only what the step needs, so the result depends only on
	/// step at the time of the call. Step methods therefore set step before calling it.
	/// </summary>
	public void ToolbarButtonOverride() {

		// Tutorial 1 (this tutorial covers all beginner sections)
		if(tutorial == 1 && step < 24 ) {

			// Disable toolbar buttons
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.AddNewButton, false);
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.DeleteButton, false);
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.EditButton, false);
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.LowerBlocksButton, false);
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.PauseButton, false);
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.PlayButton, false);
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.RaiseBlocksButton, false);
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.TestLevelButton, false);
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.FastForwardButton, false);

			// Play stays clickable while the tip asks the player to start the machine (steps 4 and
			// 22) or to stop it (step 6).
			if(step == 4 || step == 6 || step == 22)
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.PlayButton, true);

			if(step == 9)
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.AddNewButton, true);

			if(step == 16)
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.PlayButton, true);

			if(step == 17)
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.EditButton, true);
		}

		// Tutorial 2 (Used the first time a more difficult building is presented)
		if(tutorial == 2 && step < 4) {
			// Disable toolbar buttons
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.AddNewButton, false);
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.DeleteButton, false);
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.EditButton, false);
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.LowerBlocksButton, false);
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.PauseButton, false);
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.PlayButton, false);
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.RaiseBlocksButton, false);
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.TestLevelButton, false);
			Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.FastForwardButton, false);

			// Step 2 is when the tip points the player to the pause menu.
			if(step == 2)
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.PauseButton, true);
		}

		// Tutorial 3 (Used the first time splitters are presented to the player).
		if(tutorial == 3) {

			// Tutorial three locks every button while step is 0 to 2.
			if(step < 3) {
				// Disable toolbar buttons
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.AddNewButton, false);
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.DeleteButton, false);
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.EditButton, false);
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.LowerBlocksButton, false);
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.PauseButton, false);
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.PlayButton, false);
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.RaiseBlocksButton, false);
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.TestLevelButton, false);
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.FastForwardButton, false);
			} else if (!t3overrideTriggered) {
				// Runs once after step reaches 3: all nine buttons are re-enabled, and
				// t3overrideTriggered stops this from repeating.
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.AddNewButton, true);
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.DeleteButton, true);
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.EditButton, true);
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.LowerBlocksButton, true);
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.PauseButton, true);
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.PlayButton, true);
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.RaiseBlocksButton, true);
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.TestLevelButton, true);
				Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.FastForwardButton, true);
				t3overrideTriggered = true;
			}
		}
	}

	/// <summary>
	/// Turns on every toolbar button.
	/// </summary>
	void ReenableToolbarButtons() {

		// Called when tutorial one ends or is skipped, so no button stays locked by
		// ToolbarButtonOverride.
		Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.AddNewButton, true);
		Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.DeleteButton, true);
		Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.EditButton, true);
		Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.LowerBlocksButton, true);
		Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.PauseButton, true);
		Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.PlayButton, true);
		Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.RaiseBlocksButton, true);
		Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.TestLevelButton, true);
		Toolbar.Instance(GameManager.Instance.CurrentToolbar).ChangeButtonsClickability(Toolbar.ButtonTypes.FastForwardButton, true);
	}
	
}
