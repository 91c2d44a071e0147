// Stands in for the engine's scene files: builds the two scenes the game names, "Loader" and
// "MainScene", with the game's own components and the values their inspectors held. Art is blank
// placeholder textures of a plausible size; skins are plain GUISkins with custom styles.
using UnityEngine;

/// <summary>
/// Builders for the two scenes GamePlayer registers: BuildLoader for "Loader" and BuildMainScene
/// for "MainScene". Each call creates fresh objects.
/// </summary>
public static class Scenes
{
	public static void BuildLoader()
	{
		GameObject loader = new GameObject("Loader");
		// The loader scene holds a single object whose Loader component gets a blank 256 by 128
		// logo.
		loader.AddComponent<Loader>().logo = new Texture2D(256, 128);
	}

	/// <summary>
	/// Builds the managers, the GameObjects prefab holder, the menus, two toolbars, the tutorial
	/// and tip overlays and the PlayGrid, with the camera last. facebook is passed on to
	/// BuildUserServices only.
	/// </summary>
	public static void BuildMainScene(bool facebook)
	{
		new GameObject("GameManager").AddComponent<GameManager>();
		// The 400 by 250 box matches the border that DataErrorDialog draws.
		new GameObject("GUIManager").AddComponent<GUIManager>().skin = Skin(400, 250);
		new GameObject("FadeController").AddComponent<FadeController>();
		BuildTuneHandler();
		new GameObject("EnvironmentalSystem").AddComponent<EnvironmentalSystem>();
		BuildGameObjects();
		BuildUserServices(facebook);
		new GameObject("WebServiceCaller").AddComponent<WebServiceCaller>();
		new GameObject("FaceBookHelper").AddComponent<FaceBookHelper>();
		BuildMainMenu();
		BuildPauseScreen();
		BuildInventory();
		// Toolbar 0 gets six buttons, including Fast Forward. Toolbar 1 drops Fast Forward and
		// adds Lock, Raise Blocks, Lower Blocks and Test Level, nine in all. Array order is the
		// order the buttons are built in.
		BuildToolbar(0, new Toolbar.ButtonTypes[] { Toolbar.ButtonTypes.AddNewButton, Toolbar.ButtonTypes.EditButton, Toolbar.ButtonTypes.DeleteButton, Toolbar.ButtonTypes.PlayButton, Toolbar.ButtonTypes.FastForwardButton, Toolbar.ButtonTypes.PauseButton });
		BuildToolbar(1, new Toolbar.ButtonTypes[] { Toolbar.ButtonTypes.AddNewButton, Toolbar.ButtonTypes.EditButton, Toolbar.ButtonTypes.DeleteButton, Toolbar.ButtonTypes.LockButton, Toolbar.ButtonTypes.RaiseBlocksButton, Toolbar.ButtonTypes.LowerBlocksButton, Toolbar.ButtonTypes.PlayButton, Toolbar.ButtonTypes.TestLevelButton, Toolbar.ButtonTypes.PauseButton });
		new GameObject("TutorialSystem").AddComponent<TutorialSystem>().circleTexture = new Texture2D(85, 63);
		BuildTipArea();
		new GameObject("PlayGrid").AddComponent<PlayGrid>();
		BuildCamera();
	}

	static void BuildTuneHandler()
	{
		// Music and sound each get their own AudioSource on a separate child, so they are two
		// independent sources.
		TuneHandler tuneHandler = new GameObject("TuneHandler").AddComponent<TuneHandler>();
		GameObject music = new GameObject("Music");
		music.transform.parent = tuneHandler.transform;
		tuneHandler.musicSource = music.AddComponent<AudioSource>();
		GameObject sound = new GameObject("Sound");
		sound.transform.parent = tuneHandler.transform;
		tuneHandler.soundSource = sound.AddComponent<AudioSource>();
	}

	static void BuildGameObjects()
	{
		// GameObjects collects the skins, textures and prefabs that the game's scripts take from
		// it. Every prefab below is built afresh by Prefabs and kept inactive.
		GameObjects gameObjects = new GameObject("GameObjects").AddComponent<GameObjects>();

		gameObjects.AchievementSkin = Skin(530, 420);
		gameObjects.LevelCompleteSkin = Skin(530, 420);
		gameObjects.BuyNowSkin = Skin(530, 420);
		gameObjects.BuyNowMenuSkin = Skin(530, 420);
		gameObjects.ImpulseSkin = Skin(530, 420);
		gameObjects.CommunityLevelCompleteSkin = Skin(530, 420);
		gameObjects.OptionsSkin = Skin(464, 480);
		// OptionsControls uses a 20 by 20 box, unlike the larger screen skins.
		gameObjects.OptionsControls = Skin(20, 20);
		gameObjects.NewPauseSkin = Skin(530, 420);
		gameObjects.GameCompleteSkin = Skin(530, 420);

		gameObjects.endOfLevelTexture = new Texture2D(530, 420);
		gameObjects.bossatronWinsTexture = new Texture2D(530, 420);
		gameObjects.WhiteBack = new Texture2D(8, 8);
		gameObjects.StandaloneBorder = new Texture2D(1024, 768);

		gameObjects.BaseObject = Prefabs.GridTile();

		// Block edges grow by a quarter unit per size (0.25, 0.5 and 0.75), and the wrapped
		// prefabs repeat the same three sizes.
		gameObjects.SmallBlock = Prefabs.Block("SmallBlock", 0.25f);
		gameObjects.MediumBlock = Prefabs.Block("MediumBlock", 0.5f);
		gameObjects.LargeBlock = Prefabs.Block("LargeBlock", 0.75f);
		gameObjects.SmallBlockWrapped = Prefabs.Block("SmallBlockWrapped", 0.25f);
		gameObjects.MediumBlockWrapped = Prefabs.Block("MediumBlockWrapped", 0.5f);
		gameObjects.LargeBlockWrapped = Prefabs.Block("LargeBlockWrapped", 0.75f);

		gameObjects.Dispensor = Prefabs.Dispensor();
		gameObjects.StraightConveyorBelt = Prefabs.Conveyor();
		gameObjects.Dumper = Prefabs.Dumper();
		gameObjects.TwoWaySplitter = Prefabs.TwoWaySplitter();
		// The three sprayers share one build and differ only in name and SprayColor.
		gameObjects.RedSprayer = Prefabs.Sprayer("RedSprayer", Color.red);
		gameObjects.GreenSprayer = Prefabs.Sprayer("GreenSprayer", Color.green);
		gameObjects.BlueSprayer = Prefabs.Sprayer("BlueSprayer", Color.blue);
		gameObjects.Combiner = Prefabs.Combiner();
		gameObjects.Lift = Prefabs.Lift();
		gameObjects.TwoWayConveyor = Prefabs.TwoWayConveyor();
		gameObjects.Trampolene = Prefabs.Trampolene();
		gameObjects.Cannon = Prefabs.Cannon();
		gameObjects.Wrapper = Prefabs.Wrapper();
		gameObjects.Teleport = Prefabs.Teleport();
		gameObjects.BossatronPath = Prefabs.BossatronPath();
		// Bossatron is not built as a grid machine; its prefab carries its own fixed route of move
		// targets.
		gameObjects.Bossatron = Prefabs.Bossatron();

		gameObjects.BlockBurster = Prefabs.BlockBurster();
		// These effect prefabs are bare named objects with no components.
		gameObjects.GlitterEmitter = Prefabs.Effect("GlitterEmitter");
		gameObjects.BlockTeleported = Prefabs.Effect("BlockTeleported");
		gameObjects.Explosion1 = Prefabs.Effect("Explosion1");
		gameObjects.WaterSplashEffect = Prefabs.Effect("WaterSplashEffect");
		gameObjects.SmallSplashEffect = Prefabs.Effect("SmallSplashEffect");
		gameObjects.LargeSplashEffect = Prefabs.Effect("LargeSplashEffect");
	}

	/// <summary>
	/// The Standalone start is the demo build; on Facebook membership comes from the data server.
	/// </summary>
	static void BuildUserServices(bool facebook)
	{
		UserServices userServices = new GameObject("UserServices").AddComponent<UserServices>();
		// The --facebook switch picks the service type and, with it, the demo flag: Facebook is
		// not the demo, and Standalone is.
		if (facebook)
		{
			userServices.ServiceType = UserServices.UserServiceTypes.Facebook;
			userServices.DemoVersion = false;
		}
		else
		{
			userServices.ServiceType = UserServices.UserServiceTypes.Standalone;
			userServices.DemoVersion = true;
		}
	}

	/// <summary>
	/// Rects are in the menu's 600x450 layout space: the whiteboard holds the screens drawn from x 290.
	/// </summary>
	static void BuildMainMenu()
	{
		GameObject go = new GameObject("MainMenu");
		MainMenu mainMenu = go.AddComponent<MainMenu>();
		// Textures are blank at the sizes of the rects below; for example, the whiteboard's 320 by
		// 440 matches whiteboardPosition.
		mainMenu.backgroundTexture = new Texture2D(1024, 768);
		mainMenu.floorTexture = new Texture2D(600, 150);
		mainMenu.manTexture = new Texture2D(250, 330);
		mainMenu.whiteboardTexture = new Texture2D(320, 440);
		mainMenu.logoTexture = new Texture2D(256, 128);
		mainMenu.horizontalLineTexture = new Texture2D(258, 7);
		mainMenu.tickTexture = new Texture2D(20, 20);
		mainMenu.crossTexture = new Texture2D(20, 20);
		mainMenu.progressFront = new Texture2D(258, 20);
		mainMenu.progressBack = new Texture2D(258, 20);
		mainMenu.progressSkin = Skin(258, 20);
		mainMenu.backgroundTextureTransparency = Color.white;
		mainMenu.floorPosition = new Rect(0, 300, 600, 150);
		mainMenu.manPosition = new Rect(20, 120, 250, 330);
		// The whiteboard rect runs from x 280 to 600, which is the right edge of the 600 wide
		// layout.
		mainMenu.whiteboardPosition = new Rect(280, 5, 320, 440);
		mainMenu.logoPosition = new Rect(10, 10, 256, 128);
		mainMenu.mainMenuSkin = Skin(320, 440);
		mainMenu.puzzleSelectSkin = Skin(320, 440);
		mainMenu.registerSkin = Skin(320, 440);
		// One clip named MenuOpening, one second long, with AnimationComplete as its end event.
		go.AddComponent<Animation>().AddClip(new AnimationClip { length = 1f, endEvent = "AnimationComplete" }, "MenuOpening");
	}

	static void BuildPauseScreen()
	{
		GameObject go = new GameObject("PauseScreen");
		PauseScreen pauseScreen = go.AddComponent<PauseScreen>();
		pauseScreen.skin = Skin(530, 420);
		pauseScreen.starButtonSkin = Skin(40, 40);
		pauseScreen.paperTexture = new Texture2D(530, 420);
		pauseScreen.logoTexture = new Texture2D(256, 128);
		pauseScreen.manTexture = new Texture2D(250, 330);
		Animation animation = go.AddComponent<Animation>();
		// Two half-second clips, each with its own end event, one for the pause screen coming in
		// and one for it going out.
		animation.AddClip(new AnimationClip { length = 0.5f, endEvent = "IntroAnimationComplete" }, "PauseIntro");
		animation.AddClip(new AnimationClip { length = 0.5f, endEvent = "OutroAnimationComplete" }, "PauseOutro");
	}

	/// <summary>
	/// One item per machine type; an item shows only in levels whose data stocks it. The item's
	/// Description is its button's tooltip.
	/// </summary>
	static void BuildInventory()
	{
		GameObject go = new GameObject("Inventory");
		Inventory inventory = go.AddComponent<Inventory>();
		inventory.backgroundImage = new Texture2D(520, 450);
		inventory.lineTexture = new Texture2D(258, 7);
		inventory.skin = Skin(520, 450);
		inventory.tooltipSkin = Skin(500, 50);

		// Items follow the enum's declared order, and descriptions pair with it by index. The enum
		// must therefore list its types in this order and have no more than the 17 entries named
		// here, or descriptions[i] runs past the end.
		MachineObjectFactory.MachineObjectType[] types = (MachineObjectFactory.MachineObjectType[])System.Enum.GetValues(typeof(MachineObjectFactory.MachineObjectType));
		string[] descriptions = { "Dispenser", "Conveyor", "Conveyor Left", "Conveyor Right", "Dumper", "Splitter", "Red Sprayer", "Green Sprayer", "Blue Sprayer", "Combiner", "Lift", "Two Way Conveyor", "Trampoline", "Cannon", "Wrapper", "Teleporter", "Bossatron Path" };
		inventory.invectoryItems = new InventoryItem[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			// Each item lives on a child object named after its type, under the Inventory object.
			GameObject itemObject = new GameObject(types[i].ToString());
			itemObject.transform.parent = go.transform;
			InventoryItem item = itemObject.AddComponent<InventoryItem>();
			item.Item = types[i];
			item.skin = Skin(65, 65);
			item.Description = descriptions[i];
			// Every item costs 10 and is 65 by 65, the same size as its skin's box.
			item.Cost = 10;
			item.Size = new Vector2(65, 65);
			inventory.invectoryItems[i] = item;
		}
	}

	static void BuildToolbar(int instanceId, Toolbar.ButtonTypes[] buttonTypes)
	{
		GameObject go = new GameObject("Toolbar " + instanceId);
		Toolbar toolbar = go.AddComponent<Toolbar>();
		toolbar.instanceId = instanceId;
		toolbar.TooltipSkin = Skin(540, 25);
		// Buttons keep the order of buttonTypes, each on a child object named after its type.
		toolbar.Buttons = new ToolbarButton[buttonTypes.Length];
		for (int i = 0; i < buttonTypes.Length; i++)
		{
			GameObject buttonObject = new GameObject(buttonTypes[i].ToString());
			buttonObject.transform.parent = go.transform;
			ToolbarButton button = buttonObject.AddComponent<ToolbarButton>();
			button.buttonType = buttonTypes[i];
			button.ToolTip = ButtonToolTip(buttonTypes[i]);
			button.size = new Vector2(48, 48);
			button.skin = Skin(48, 48);
			button.toggleSkin = Skin(48, 48);
			button.toggle = IsToggle(buttonTypes[i]);
			toolbar.Buttons[i] = button;
		}
	}

	static string ButtonToolTip(Toolbar.ButtonTypes type)
	{
		switch (type)
		{
			case Toolbar.ButtonTypes.AddNewButton: return "Add New";
			case Toolbar.ButtonTypes.EditButton: return "Edit";
			case Toolbar.ButtonTypes.DeleteButton: return "Delete";
			case Toolbar.ButtonTypes.PlayButton: return "Play";
			case Toolbar.ButtonTypes.RaiseBlocksButton: return "Raise Blocks";
			case Toolbar.ButtonTypes.LowerBlocksButton: return "Lower Blocks";
			case Toolbar.ButtonTypes.TestLevelButton: return "Test Level";
			case Toolbar.ButtonTypes.PauseButton: return "Pause";
			case Toolbar.ButtonTypes.FastForwardButton: return "Fast Forward";
			// Lock is the default, so LockButton and any type not listed above get the caption
			// Lock.
			default: return "Lock";
		}
	}

	/// <summary>
	/// The buttons that stay on until pressed again: the modes and the running machine.
	/// </summary>
	static bool IsToggle(Toolbar.ButtonTypes type)
	{
		// AddNewButton, PauseButton and TestLevelButton are left out, so their toggle flag is
		// false.
		return type == Toolbar.ButtonTypes.EditButton || type == Toolbar.ButtonTypes.DeleteButton
			|| type == Toolbar.ButtonTypes.PlayButton || type == Toolbar.ButtonTypes.RaiseBlocksButton
			|| type == Toolbar.ButtonTypes.LowerBlocksButton || type == Toolbar.ButtonTypes.FastForwardButton
			|| type == Toolbar.ButtonTypes.LockButton;
	}

	static void BuildTipArea()
	{
		GameObject go = new GameObject("TipArea");
		TipArea tipArea = go.AddComponent<TipArea>();
		tipArea.skin = Skin(600, 50);
		tipArea.background = new Texture2D(600, 50);
		// The fade helper, the typewriter and an AudioSource all sit on the TipArea object itself.
		tipArea.fadeHelper = go.AddComponent<FadeHelper>();
		tipArea.typewriter = go.AddComponent<Typewriter>();
		go.AddComponent<AudioSource>();
	}

	/// <summary>
	/// The camera orbits a target at the grid's centre.
	/// </summary>
	static void BuildCamera()
	{
		// The target stays where a new GameObject starts, at the world origin.
		GameObject target = new GameObject("CameraTarget");
		GameObject camera = new GameObject("Main Camera");
		// The MainCamera tag is what Camera.main looks up, and GamePlayer.Show reads Camera.main
		// for its camera line.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraOrbit>().Target = target.transform;
	}

	/// <summary>
	/// A skin with three custom styles (the most any screen reads) and a box background of the size
	/// the screen lays itself out by.
	/// </summary>
	static GUISkin Skin(int boxWidth, int boxHeight)
	{
		GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();
		// Index 0 is the style that DataErrorDialog draws its text with.
		skin.customStyles = new GUIStyle[] { new GUIStyle(), new GUIStyle(), new GUIStyle() };
		// The box background's size is the only thing that differs between the skins made here.
		skin.box.normal.background = new Texture2D(boxWidth, boxHeight);
		return skin;
	}
}
