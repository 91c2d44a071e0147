/*
 * Draws the front-end menu with Unity's immediate-mode GUI and moves between its screens: the main
 * menu, a puzzle-set chooser with progress bars, two numbered puzzle grids and a paged community
 * level list. UpdateGUI draws in layers: background, the current screen's content, a whiteboard
 * overlay faded by transitionAlpha, the foreground figure and, for standalone builds, a letterbox.
 * Buttons call ChangeScreen to queue a screen. Update then raises transitionAlpha until the queued
 * screen replaces the current one, so the two share currentScreen, nextScreen and transitionAlpha.
 * Starting a level goes through FadeController with LoadLevel as the callback, which hides the
 * menu until ShowMenu restores the last screen and plays the opening animation.
 */
using UnityEngine;


/// <summary>
/// Screen state lives in the private fields at the end of the class. The public textures, rects and
/// skins are assigned outside this code, and every public Rect is in the centred 600x450 layout
/// space that FixRect converts to screen pixels.
/// </summary>
public class MainMenu : MonoBehaviour, IGUIScreen
{
    public Texture2D backgroundTexture;
    public Texture2D floorTexture;
    public Texture2D manTexture;
    public Texture2D whiteboardTexture;

    
    public Texture2D logoTexture;
    public Texture2D horizontalLineTexture;
    public Texture2D tickTexture;
    public Texture2D crossTexture;
    public Texture2D progressFront;
    public Texture2D progressBack;
    public GUISkin progressSkin;

    /// <summary>
    /// Used as GUI.color while the background image is drawn, so its alpha controls how strongly
    /// the image shows through.
    /// </summary>
    public Color backgroundTextureTransparency;

    /// <summary>
    /// Layout-space rects that pass through FixRect before drawing; AnimationComplete overwrites
    /// whiteboardPosition.y with 5.
    /// </summary>
    public Rect floorPosition;
    public Rect manPosition;
    public Rect whiteboardPosition;
    public Rect logoPosition;

    public GUISkin mainMenuSkin;
    public GUISkin puzzleSelectSkin;
    public GUISkin registerSkin;



    /// <summary>
    /// DrawMainMenuPuzzleSetDisplay reads this as the first progress bar's percentage. The public
    /// setter lets the animation created in Update write it, and its name is passed to that
    /// animation as a string, so the two must match.
    /// </summary>
    public float OriginalPuzzlePercentageDisplay
    {
        get { return originalPuzzlePercentageDisplay; }
        set { originalPuzzlePercentageDisplay = value; }
    }

    public float PuzzleSetTwoPercentageDisplay
    {
        get { return puzzleSetTwoPercentageDisplay; }
        set { puzzleSetTwoPercentageDisplay = value; }
    }
    
    private static MainMenu instance;

    /// <summary>
    /// Finds the scene's MainMenu on first access and caches it. If there is none it logs and
    /// returns null, and the search runs again on the next access.
    /// </summary>
    public static MainMenu Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof (MainMenu)) as MainMenu;
                if (instance == null)
                {
                    DebugHelper.Log("Cannot find MainMenu item. There should be one in the scene");
                }
            }
            return instance;
        }
    }

    

      /// <summary>
      /// Queues a screen instead of switching at once; Update finishes the switch. Resetting
      /// transitionAlpha starts the overlay fully transparent, so a call made mid-transition
      /// restarts the fade from zero.
      /// </summary>
      private void ChangeScreen(MenuScreen nextScreen)
    {
        this.nextScreen = nextScreen;
      
        transitionAlpha = 0;
    }

    /// <summary>
    /// Brings the menu back after a level by restoring the screen saved by LoadLevel. It sets
    /// animating, which keeps every screen's content hidden until AnimationComplete clears it.
    /// </summary>
    public void ShowMenu()
    {
        currentScreen = lastMenuScreen;
        animation.Play("MenuOpening");
        animating = true;
    }

    /// <summary>
    /// Pins whiteboardPosition.y at 5 and starts the menu music once the opening animation is done.
    /// </summary>
    public void AnimationComplete()
    {
        animating = false;
        whiteboardPosition.y = 5;
        TuneHandler.Instance.PlayMenuMusic();
    }

    
    /// <summary>
    /// Advances a queued transition at 2 per second, so a switch takes about half a second: at 60
    /// frames per second each frame adds about 0.033 and alpha reaches 1 after about 30 frames. At
    /// 1 it swaps screens and sets nextScreen back to None, which lets buttons that test nextScreen
    /// act again.
    /// </summary>
    private void Update()
      {
          if(nextScreen != MenuScreen.None)
          {
              transitionAlpha += Time.deltaTime * 2.0f;
              if (transitionAlpha >= 1.0f)
              {
                  if(nextScreen == MenuScreen.PuzzleSetSelect)
                  {
                      // Entering the set chooser restarts both progress animations from 0. Set one
                      // has 33 levels and 3.030303 times 33 is about 100, so 11 completed levels
                      // give about 33.3. Set two has 15 levels and 6.6666665 times 15 is 100.
                      var maxPercent = 3.030303f * GameManager.Instance.UserData.LevelsCompletedInSetOne;
                      originalPuzzlePercentatageAnimation = new FloatEaseInOutAnimation(0.0f, 1.0f, 0.0f, maxPercent, "OriginalPuzzlePercentageDisplay", this);
                      puzzleSetTwoPercentageAnimation = new FloatEaseInOutAnimation(0.0f, 1.0f, 0.0f, 6.6666665f * GameManager.Instance.UserData.LevelsCompletedInSetTwo, "PuzzleSetTwoPercentageDisplay", this);
                      originalPuzzlePercentatageAnimation.Start();
                      puzzleSetTwoPercentageAnimation.Start();
                  }

                  // Back to 0 so the overlay in UpdateGUI disappears and the new screen shows at
                  // once.
                  transitionAlpha = 0;
                  currentScreen = nextScreen;
                  nextScreen = MenuScreen.None;
              }
          }       
      
      }

   
   
      public void UpdateGUI()
      {
          if (currentScreen == MenuScreen.Invisible)
        {
            // we don't want to show the menu at all
            return;
        }

         // Order matters here. Content sits between the background whiteboard and the overlay
         // whiteboard drawn at transitionAlpha, so as alpha rises the old content fades behind a
         // blank board.
         DrawMenuBackground();

         if(currentScreen == MenuScreen.MainMenu)
         {
             DrawMainMenu();
         }

         if(currentScreen == MenuScreen.PuzzleSelect)
         {
             DrawPuzzleSelect();
         }
         if(currentScreen == MenuScreen.CommunityLevelSelect)
         {
             DrawCommunitySelect();
         }

        if (currentScreen == MenuScreen.PuzzleSetSelect)
        {
            DrawPuzzleSetSelect();
        }
        if (currentScreen == MenuScreen.PuzzleSelectTwo)
        {
            DrawPuzzleSelectTwo();
        }

         // With no transition pending, alpha is 0 and the overlay cannot be seen. GUI.color goes
         // back to white so later draws are not tinted.
         GUI.color = new Color(1, 1, 1, transitionAlpha);
         GUI.DrawTexture(FixRect(whiteboardPosition), whiteboardTexture, ScaleMode.ScaleAndCrop, true,0);
         GUI.color = Color.white;

         DrawMenuForeground();

         // Screen methods switch GUI.enabled off for gated buttons, so it is reset to the global
         // setting here.
         GUI.enabled = GUIManager.Instance.GUIScreensEnabled;

         DrawLetterBox();

      }

    /// <summary>
    /// Standalone builds only. It blacks out everything outside the 600x450 area used by FixRect by
    /// tinting the WhiteBack texture black, then draws a 1024x768 border centred on screen. On a
    /// 1024x768 screen filmLeft is 212 and filmTop is 159. The right bar then starts at 812 with
    /// width 212, and the bottom bar starts at 609 with height 159.
    /// </summary>
    private void DrawLetterBox()
    {
        if (UserServices.Instance.ServiceType == UserServices.UserServiceTypes.Standalone)
        {
            int filmTop = Screen.height / 2 - 225;
            int filmLeft = Screen.width / 2 - 300;
            int filmBottom = filmTop + 450;
            int filmRight = filmLeft + 600;

            // The caller's tint is saved and restored so the border is drawn with it rather than
            // with black.
            Color c = GUI.color;
            GUI.color = Color.black;

            Rect leftRect = new Rect(0, 0, filmLeft, Screen.height);
            GUI.DrawTexture(leftRect, GameObjects.Instance.WhiteBack, ScaleMode.StretchToFill, false);
            Rect rightRect = new Rect(filmRight, 0, filmLeft, Screen.height);
            GUI.DrawTexture(rightRect, GameObjects.Instance.WhiteBack, ScaleMode.StretchToFill, false);
            Rect topRect = new Rect(0, 0, Screen.width, filmTop);
            GUI.DrawTexture(topRect, GameObjects.Instance.WhiteBack, ScaleMode.StretchToFill, false);
            Rect bottomRect = new Rect(0, filmBottom, Screen.width, filmTop);
            GUI.DrawTexture(bottomRect, GameObjects.Instance.WhiteBack, ScaleMode.StretchToFill, false);

            GUI.color = c;

            Rect frameRect = new Rect(Screen.width / 2 - 512, Screen.height / 2 - 384, 1024, 768);
            GUI.DrawTexture(frameRect, GameObjects.Instance.StandaloneBorder, ScaleMode.StretchToFill);
        }
    }

       
    /// <summary>
    /// This and the other Draw wrappers below skip their content while the opening animation plays.
    /// </summary>
    private void DrawMainMenu()
    {
        if(!animating)
        {
            DrawMainMenuWhiteboardDisplay();        
        }
    }

   private void DrawPuzzleSelect()
    {
         if(!animating)
         {
             DrawMainMenuPuzzleSelectDisplay();
         }
    }

    private void DrawPuzzleSelectTwo()
    {
        if (!animating)
        {
            DrawMainMenuPuzzleSelectDisplayTwo();
        }
    }

    private void DrawPuzzleSetSelect()
    {
        if (!animating)
        {
            DrawMainMenuPuzzleSetDisplay();
        }
    }

    private void DrawCommunitySelect()
    {
        if(!animating)
        {
            DrawMainMenuCommunityPuzzleSelectDisplay();
        }
    }

    /// <summary>
    /// Background layer: the tinted image first, then floor, whiteboard and logo, each mapped
    /// through FixRect.
    /// </summary>
    private void DrawMenuBackground()
   {
       DrawBackgroundImage();
       GUI.DrawTexture(FixRect(floorPosition), floorTexture, ScaleMode.ScaleAndCrop, true, 0);
       GUI.DrawTexture(FixRect(whiteboardPosition), whiteboardTexture, ScaleMode.ScaleAndCrop, true, 0);
       GUI.DrawTexture(FixRect(logoPosition), logoTexture, ScaleMode.ScaleAndCrop, true, 0);
   }

   /// <summary>
   /// Layout rects are authored in a 600x450 space centred on the screen. On a 1024x768 screen, for
   /// example, x gains 212 and y gains 159.
   /// </summary>
   private Rect FixRect(Rect input)
   {
       var xOffset = Screen.width / 2;
       var yOffset = Screen.height / 2;

       var screenOffy = yOffset - 225;
       int screenOffx = xOffset - 300;

       Rect correctRect = new Rect(input.left + screenOffx, input.top + screenOffy, input.width, input.height);

       return correctRect;
   }
   
   /// <summary>
   /// Same centring as FixRect, taking integer layout coordinates. On a 1024x768 screen,
   /// CalcRect(305, 80, 270, 39) gives a rect at (517, 239) with the same size.
   /// </summary>
   private Rect CalcRect(int left, int top, int width, int height)
   {
       var xOffet = Screen.width / 2;
       var yOffset = Screen.height / 2;

       var screenOffy = yOffset - 225;
       int screenOffx = xOffet - 300;

       Rect correctRect = new Rect((left + screenOffx), (top + screenOffy), width, height);

       return correctRect;
   }

   /// <summary>
   /// Drawn after the content and the overlay so the figure stays in front of the whiteboard.
   /// </summary>
   private void DrawMenuForeground()
   {      
      GUI.DrawTexture(FixRect(manPosition), manTexture, ScaleMode.ScaleAndCrop, true, 0);
   }

   private void DrawBackgroundImage()
   {       
       // Resetting to white after the draw keeps the background tint from affecting the layers
       // drawn over it.
       GUI.color = backgroundTextureTransparency;
       GUI.DrawTexture(FixRect(screenSize), backgroundTexture, ScaleMode.ScaleAndCrop, true, 0);
       GUI.color = Color.white;
   }


   /// <summary>
   /// Name shown as the whiteboard's owner. Demo users, the Guest account and any name longer than
   /// 8 characters fall back to "Today", so a 10-character name produces "Today's Jobs".
   /// </summary>
   private string WhiteboardDisplayName
   {
       get
       {
            if (UserServices.Instance.DemoVersion)
            {
               return "Today";
           }
           if (UserServices.Instance.UserName == "Guest")
           {
               return "Today";
           }
           if (UserServices.Instance.UserName.Length > 8)
           {
               return "Today";
           }
           return UserServices.Instance.UserName;
       }
   }

    /// <summary>
    /// GUI.enabled is switched off for each gated button and reset to GUIManager's
    /// GUIScreensEnabled afterwards, so disabled buttons draw dimmed and ignore clicks. Buttons
    /// that change screen or start a level also need nextScreen to be None, so clicks during a
    /// transition do nothing.
    /// </summary>
    private void DrawMainMenuWhiteboardDisplay()
    {
        GUI.skin = mainMenuSkin;
        GUI.Label(CalcRect(290, 15, 300, 50), string.Format("{0}'s Jobs", WhiteboardDisplayName), GUI.skin.customStyles[1]);
        GUI.DrawTexture(CalcRect(315, 60, 258, 7), horizontalLineTexture, ScaleMode.ScaleAndCrop, true, 0);
        GUI.DrawTexture(CalcRect(315, 370, 258, 7), horizontalLineTexture, ScaleMode.ScaleAndCrop, true, 0);
        if (GUI.Button(CalcRect(305, 80, 270, 39), new GUIContent("Puzzle Mode", "Complete all the puzzles and become a master machinist.")) && nextScreen == MenuScreen.None)
        {
            ChangeScreen(MenuScreen.PuzzleSetSelect);
            TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
        }

        // Free Play needs a MemberLevel of at least 1 and starts level id -1 through the fade.
        if(UserServices.Instance.UserNotes.MemberLevel < 1)
        {
            GUI.enabled = false;
        }
        if (GUI.Button(CalcRect(305, 130, 270, 39), new GUIContent("Free Play", "No puzzles. No worries. Just play around with the machinery.")) && nextScreen == MenuScreen.None)
        {
            FadeController.Instance.FadeIn(LoadLevel, -1);
            TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
        }
        GUI.enabled = GUIManager.Instance.GUIScreensEnabled;

        
        // Options is only subject to the global GUIScreensEnabled setting and opens its dialog
        // through GUIManager.
        if (GUI.Button(CalcRect(305,180,270,39),new GUIContent("Options","Alter settings")))
        {
            TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
            var dialog = new OptionsDialog();
            GUIManager.Instance.AddDialog(dialog);
        }
        // The slot at y 330 holds Upgrade on Facebook and Quit everywhere else. Upgrade is
        // disabled for members and for Facebook users who are not signed in to Facebook, and is
        // only drawn while MemberLevel is below 1.
        if (UserServices.Instance.UserNotes.MemberLevel > 0)
        {
            GUI.enabled = false;
        }
        if (UserServices.Instance.ServiceType == UserServices.UserServiceTypes.Facebook && !FaceBookHelper.Instance.IsUserSignedInToFacebook)
        {
            GUI.enabled = false;
        }

        if (UserServices.Instance.ServiceType == UserServices.UserServiceTypes.Facebook)
        {
            if (UserServices.Instance.UserNotes.MemberLevel < 1 && GUI.Button(CalcRect(305, 330, 270, 39), new GUIContent("Upgrade", "Upgrade to the pro version of The Machine for only $5 and access the level designer and play community levels.")))
            {
                TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
                var d = new BuyNowDialog();
                GUIManager.Instance.AddDialog(d);
            }
        }
        else
        {
            // Quit restores GUI.enabled first, so the gating set just above does not apply to it.
            GUI.enabled = GUIManager.Instance.GUIScreensEnabled;
            if (GUI.Button(CalcRect(305, 330, 270, 39), new GUIContent("Quit", "Exit The Machine")))
            {
                TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
                Application.Quit();
            }
        }
        GUI.enabled = GUIManager.Instance.GUIScreensEnabled;

        // Level Designer and Community Levels both need a signed-in user with a MemberLevel of at
        // least 1, and MemberLevel is only read once the sign-in check passes. The designer starts
        // level id -2.
        if (!UserServices.Instance.IsUserSignedIn)
        {
            GUI.enabled = false;
        }
        else if (UserServices.Instance.UserNotes.MemberLevel < 1)
        {
            GUI.enabled = false;
        }
        if (GUI.Button(CalcRect(305, 230, 270, 39), new GUIContent("Level Designer","Create your own level to share with the world.")) && nextScreen == MenuScreen.None)
        {
            TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
            FadeController.Instance.FadeIn(LoadLevel, -2);
        }

        if (!UserServices.Instance.IsUserSignedIn)
        {
            GUI.enabled = false;
        }
        else if (UserServices.Instance.UserNotes.MemberLevel < 1)
        {
            GUI.enabled = false;
        }
        if (GUI.Button(CalcRect(305, 280, 270, 39), new GUIContent("Community Levels","Play levels designed by other machinists.")) && nextScreen == MenuScreen.None)
        {
            TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
            ChangeScreen(MenuScreen.CommunityLevelSelect);
        }

        GUI.enabled = GUIManager.Instance.GUIScreensEnabled;


        // Drawn after the buttons so GUI.tooltip holds the text of whichever of them the mouse is
        // over.
        GUI.Label(CalcRect(300,385,285,50), GUI.tooltip, mainMenuSkin.customStyles[0]);
        GUI.skin = null;
       
    }

    

    /// <summary>
    /// Passed to FadeController.FadeIn together with an id, and levelId is cast to int, so that id
    /// must be a boxed int. Positive ids are puzzle levels; -1 comes from Free Play, -2 from Level
    /// Designer and -3 from a community level. Saving currentScreen before switching to Invisible
    /// lets ShowMenu return the user to the screen they left.
    /// </summary>
    public void LoadLevel(object levelId)
    {
        TuneHandler.Instance.StopPlayingTunes();
        lastMenuScreen = currentScreen;
        currentScreen = MenuScreen.Invisible;
        GameManager.Instance.LoadLevel((int)levelId);
    }

    /// <summary>
    /// Builds two progress bars on every call from the animated percentages, placing the second 120
    /// pixels below the first. It then draws the set buttons: Original Puzzles leads to levels 1 to
    /// 33 and Overtime to levels 34 to 48.
    /// </summary>
    private void DrawMainMenuPuzzleSetDisplay()
    {
        var r = CalcRect(310, 130, 270, 39);
        var progress = new ProgressBar(progressFront, progressBack);
        progress.Skin = progressSkin;
        progress.PositionX = (int) r.xMin;
        progress.PositionY = (int) r.yMin;
        progress.Percentage = OriginalPuzzlePercentageDisplay;
        progress.Update();

        var progressTwo = new ProgressBar(progressFront, progressBack);
        progressTwo.Skin = progressSkin;
        progressTwo.PositionX = (int)r.xMin;
        progressTwo.PositionY = (int)r.yMin + 120;
        progressTwo.Percentage = PuzzleSetTwoPercentageDisplay;
        progressTwo.Update();
        
        GUI.skin = puzzleSelectSkin;
        GUI.Label(CalcRect(340, 15, 300, 50), "Puzzle Sets");
        GUI.DrawTexture(CalcRect(315, 60, 258, 7), horizontalLineTexture, ScaleMode.ScaleAndCrop, true, 0);
        GUI.DrawTexture(CalcRect(315, 380, 258, 7), horizontalLineTexture, ScaleMode.ScaleAndCrop, true, 0);
        GUI.skin = mainMenuSkin;

        if (GUI.Button(CalcRect(305, 80, 270, 39), "Original Puzzles") && nextScreen == MenuScreen.None)
        {
            ChangeScreen(MenuScreen.PuzzleSelect);
            TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
        }

         if (GUI.Button(CalcRect(305, 200, 270, 39), "Overtime") && nextScreen == MenuScreen.None)
        {
            ChangeScreen(MenuScreen.PuzzleSelectTwo);
            TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
        }

         if (GUI.Button(CalcRect(305, 390, 270, 39), "Main Menu") && nextScreen == MenuScreen.None)
         {
             ChangeScreen(MenuScreen.MainMenu);
             TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);

         }
        GUI.skin = null;
    }

    /// <summary>
    /// Grid for levels 34 to 48, labelled 1 to 15 by subtracting 33. Buttons step 80 pixels across
    /// and wrap once x passes 160, so each row holds three. The 15 levels make 5 rows; the last
    /// starts at y 325 and ends at 385, inside the 400-high scroll content.
    /// </summary>
    private void DrawMainMenuPuzzleSelectDisplayTwo()
    {
        GUI.skin = puzzleSelectSkin;
        GUI.Label(CalcRect(300, 15, 300, 50), "Select a Puzzle");
        GUI.DrawTexture(CalcRect(315, 60, 258, 7), horizontalLineTexture, ScaleMode.ScaleAndCrop, true, 0);
        GUI.DrawTexture(CalcRect(315, 310, 258, 7), horizontalLineTexture, ScaleMode.ScaleAndCrop, true, 0);
        GUI.DrawTexture(CalcRect(315, 380, 258, 7), horizontalLineTexture, ScaleMode.ScaleAndCrop, true, 0);

        puzzleSelectScrollbarPositionTwo = GUI.BeginScrollView(CalcRect(310, 75, 260, 225), puzzleSelectScrollbarPositionTwo, new Rect(0, 0, 244, 400));

        var level = 34;
        var x = 0;
        var y = 5;

        while (level < 49)
        {
            Rect levelRect = new Rect(x, y, 62, 60);
            // A click only loads the level when CanUserPlayLevel allows it; locked levels still
            // get a button, with a cross drawn over it.
            if (GUI.Button(levelRect, new GUIContent(string.Format("{0}", (level - 33)), GameManager.Instance.UserData.TooltipForLevel(level))) && GameManager.Instance.UserData.CanUserPlayLevel(level))
            {
                FadeController.Instance.FadeIn(LoadLevel, level);
                TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
            }

            if (GameManager.Instance.UserData.HasUserCompletedLevel(level))
            {
                // The tick and the cross share the same corner of the button.
                Rect tickRect = new Rect(x + 30, y + 23, 28, 29);
                GUI.DrawTexture(tickRect, tickTexture, ScaleMode.ScaleAndCrop, true);
            }

            if (!GameManager.Instance.UserData.CanUserPlayLevel(level))
            {
                Rect xRect = new Rect(x + 30, y + 23, 25, 24);
                GUI.DrawTexture(xRect, crossTexture, ScaleMode.ScaleAndCrop, true);
            }
            level++;
            x += 80;
            if (x > 160)
            {
                x = 0;
                y += 80;
            }
        }
        GUI.EndScrollView();

        // The skin is still puzzleSelectSkin here, so customStyles[0] comes from that skin.
        GUI.Label(CalcRect(290, 190, 300, 300), GUI.tooltip, GUI.skin.customStyles[0]);

        
        GUI.skin = mainMenuSkin;
         if (GUI.Button(CalcRect(305, 390, 270, 39), "Main Menu") && nextScreen == MenuScreen.None)
         {
             ChangeScreen(MenuScreen.MainMenu);
             TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
         }
        GUI.skin = null;
    }

    /// <summary>
    /// Levels 1 to 33 in the same three-column grid. The 11 rows put the last one at y 805, ending
    /// at 865, within the 880-high content.
    /// </summary>
    private void DrawMainMenuPuzzleSelectDisplay()
    {
        GUI.skin = puzzleSelectSkin;
        GUI.Label(CalcRect(300, 15, 300, 50), "Select a Puzzle");
        GUI.DrawTexture(CalcRect(315, 60, 258, 7), horizontalLineTexture, ScaleMode.ScaleAndCrop, true, 0);
        GUI.DrawTexture(CalcRect(315,310,258,7), horizontalLineTexture, ScaleMode.ScaleAndCrop, true, 0);
        GUI.DrawTexture(CalcRect(315,380,258,7), horizontalLineTexture, ScaleMode.ScaleAndCrop, true, 0);

        puzzleSelectScrollbarPosition = GUI.BeginScrollView(CalcRect(310,75,260,225), puzzleSelectScrollbarPosition, new Rect(0, 0, 244, 880));

        var level = 1;
        var x = 0;
        var y = 5;

        while (level < 34)
        {
            Rect levelRect = new Rect(x,y,62,60);
            if (GUI.Button(levelRect,new GUIContent(string.Format("{0}", level),GameManager.Instance.UserData.TooltipForLevel(level))) && GameManager.Instance.UserData.CanUserPlayLevel(level))
            {
                // Non-members may play levels 1 to 12. A playable level of 13 or above opens the
                // purchase dialog instead of loading.
                if (UserServices.Instance.UserNotes.MemberLevel < 1)
                {
                    if (level >= 13)
                    {
                        var d = new BuyNowDialog();
                        GUIManager.Instance.AddDialog(d);
                    }
                    else
                    {
                        FadeController.Instance.FadeIn(LoadLevel, level);
                        TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
                    }
                }
                else
                {
                    FadeController.Instance.FadeIn(LoadLevel, level);
                    TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
                }
            }

            if (GameManager.Instance.UserData.HasUserCompletedLevel(level))
            {
                Rect tickRect = new Rect(x+30,y+23,28,29);
                GUI.DrawTexture(tickRect, tickTexture, ScaleMode.ScaleAndCrop, true);
            }

            if(!GameManager.Instance.UserData.CanUserPlayLevel(level))
            {
                Rect xRect = new Rect(x+30, y+23, 25, 24);
                GUI.DrawTexture(xRect, crossTexture, ScaleMode.ScaleAndCrop, true);
            }
            level++;
            x += 80;
            if(x > 160)
            {
                x = 0;
                y += 80;
            }
        }
        GUI.EndScrollView();

        GUI.Label(CalcRect(290,190,300,300), GUI.tooltip, GUI.skin.customStyles[0]);

        GUI.skin = mainMenuSkin;
         if (GUI.Button(CalcRect(305, 390, 270, 39), "Main Menu") && nextScreen == MenuScreen.None)
         {
             ChangeScreen(MenuScreen.MainMenu);
             TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
         }
        GUI.skin = null;
    }

   
   /// <summary>
   /// Starts a load whenever the current page is neither loaded nor loading. Clearing
   /// HaveCommunityLevelsBeenLoaded, as the filter and page buttons do, therefore fetches that page
   /// on the next draw. showFriendsLevels selects the friends-only request.
   /// </summary>
   private void DrawMainMenuCommunityPuzzleSelectDisplay()
   {
       if(!UserServices.Instance.UserLevelsService.HaveCommunityLevelsBeenLoaded && !UserServices.Instance.UserLevelsService.LoadingCommunityLevels)
       {
           if(!showFriendsLevels)
           {
               UserServices.Instance.UserLevelsService.LoadCommunityLevels(levelsCurrentPage, recordsPerPage);
           }
           else
           {
               UserServices.Instance.UserLevelsService.LoadCommunityLevelsForFriends(levelsCurrentPage, recordsPerPage);
           }
       }

       GUI.skin = puzzleSelectSkin;
       GUI.Label(CalcRect(300, 15, 300, 50), "Select a Puzzle");

       GUI.DrawTexture(CalcRect(315, 60, 258, 7), horizontalLineTexture, ScaleMode.ScaleAndCrop, true, 0);
       GUI.DrawTexture(CalcRect(315, 90, 258, 7), horizontalLineTexture, ScaleMode.ScaleAndCrop, true, 0);
       GUI.DrawTexture(CalcRect(315, 380, 258, 7), horizontalLineTexture, ScaleMode.ScaleAndCrop, true, 0);
       GUI.DrawTexture(CalcRect(315, 350, 258, 7), horizontalLineTexture, ScaleMode.ScaleAndCrop, true, 0);

       if(UserServices.Instance.UserLevelsService.LoadingCommunityLevels)
       {
            GUI.Label(CalcRect(290, 150, 300, 300), "Loading..", GUI.skin.customStyles[0]);
       }
       else
       {
            // The filter toggle and the level list use the default skin.
            GUI.skin = null;
            // The friends filter exists only for Facebook users. Toggling it returns to page 1 and
            // forces a reload.
            if(UserServices.Instance.ServiceType == UserServices.UserServiceTypes.Facebook)
            {
                if(!showFriendsLevels)
                {
                    
                    Rect friendsOnlyRect = CalcRect(315, 67, 170, 23);
                    if(GUI.Button(friendsOnlyRect, "Show Friends Levels Only"))
                    {
                        showFriendsLevels = true;
                        UserServices.Instance.UserLevelsService.HaveCommunityLevelsBeenLoaded = false;
                        levelsCurrentPage = 1;
                    }
                }
                else
                {
                   
                    Rect showAllRect = CalcRect(315, 67, 170, 23);
                    if (GUI.Button(showAllRect, "Show All Levels"))
                    {
                        showFriendsLevels = false;
                        UserServices.Instance.UserLevelsService.HaveCommunityLevelsBeenLoaded = false;
                        levelsCurrentPage = 1;
                    }
                }
            }
           DrawCommunityLevels(showFriendsLevels);
         }

       GUI.skin = mainMenuSkin;
         if (GUI.Button(CalcRect(305, 390, 270, 39), "Main Menu") && nextScreen == MenuScreen.None)
       {
           ChangeScreen(MenuScreen.MainMenu);
       }

        GUI.skin = null;

   }

   /// <summary>
   /// Lists the loaded page in a scroll view whose content height is the level count times the row
   /// height. ShowNames adds a creator line, so rows grow from 40 to 45 pixels and buttons from 35
   /// to 40 high; 5 levels with names need 225 pixels of content.
   /// </summary>
   private void DrawCommunityLevels(bool ShowNames)
   {
       var y = 0;
       var height = 40;
       var showHeight = 35;
       if (ShowNames)
       {
           showHeight = 40;
           height = 45;
       }
       communityPuzzleSelectScrollbarPosition = GUI.BeginScrollView(CalcRect(310, 100, 260, 245), communityPuzzleSelectScrollbarPosition, new Rect(0, 0, 244, UserServices.Instance.UserLevelsService.UserLevels.Count * height));

       string levelRating = "";
       
       foreach(var level in UserServices.Instance.UserLevelsService.UserLevels)
       {
           Rect loadLevelRect = new Rect(0, y, 235, showHeight);
           // The empty-label button covers the row and the labels are drawn over it. A click
           // stores the level's data and reference on GameManager before the fade loads id -3.
           if (GUI.Button(loadLevelRect, "") && nextScreen == MenuScreen.None)
           {
               GameManager.Instance.testsave = level.Data;
               GameManager.Instance.CurrentUserLevelReference = level.Reference;
               FadeController.Instance.FadeIn(LoadLevel, -3);
           }
           
           // Rating -1 reads "(not rated)", 1 reads "(1 Star)" and, for example, 4 reads "(4
           // Stars)".
           if(level.Rating == -1)
           {
               levelRating = "(not rated)";
           }
           if(level.Rating == 1)
           {
               levelRating = "(1 Star)";
           }
           if(level.Rating > 1)
           {
               levelRating = string.Format("({0} Stars)", level.Rating);
           }
           
           Rect labelRect = new Rect(5, y+5, 200, 50);
           GUI.Label(labelRect, string.Format("{0} - {1}", level.LevelName, levelRating));

           if(ShowNames)
           {
               Rect nameRect = new Rect(5, y+20, 200, 50);
               GUI.Label(nameRect, string.Format("Created by {0}", level.UserName));
           }

           if (level.HasUserPlayed)
           {
               Rect tickRect = new Rect(200, y + 3, tickTexture.width, tickTexture.height);
               GUI.DrawTexture(tickRect, tickTexture, ScaleMode.ScaleToFit, true);
           }

           y += height;

       }
       GUI.EndScrollView();

       // Next Page appears only when the page is full, meaning 5 levels with recordsPerPage at 5.
       // Both page buttons clear the loaded flag, so DrawMainMenuCommunityPuzzleSelectDisplay
       // requests the new page on its next call.
       if(UserServices.Instance.UserLevelsService.UserLevels.Count == recordsPerPage)
       {
           Rect nextPageRect = CalcRect(470, 357, 100, 23);
           if(GUI.Button(nextPageRect, "Next Page"))
           {
               levelsCurrentPage++;
               UserServices.Instance.UserLevelsService.HaveCommunityLevelsBeenLoaded = false;
           }
       }

       if(levelsCurrentPage > 1)
       {
           Rect prevPageRect = CalcRect(315, 357, 100, 23);
           if(GUI.Button(prevPageRect, "Previous Page"))
           {
               levelsCurrentPage--;
               UserServices.Instance.UserLevelsService.HaveCommunityLevelsBeenLoaded = false;  
           }
       }
   }


    /// <summary>
    /// None only means "no pending transition" in nextScreen. Invisible makes UpdateGUI draw
    /// nothing while a level runs.
    /// </summary>
    private enum MenuScreen
      {
          MainMenu,
          PuzzleSelect,
          None,
          Invisible,
          CommunityLevelSelect,
          PuzzleSetSelect,
          PuzzleSelectTwo
      }

      private MenuScreen currentScreen;
      /// <summary>
      /// Both fields start at MainMenu, the enum's zero value. nextScreen is therefore not None at
      /// startup, and Update runs one transition before buttons that test nextScreen respond.
      /// </summary>
      private MenuScreen nextScreen;

    /// <summary>
    /// Screen saved by LoadLevel and restored by ShowMenu.
    /// </summary>
    private MenuScreen lastMenuScreen;
      private float transitionAlpha;
      /// <summary>
      /// Scroll offsets are kept between frames because GUI.BeginScrollView returns the updated
      /// offset on each call.
      /// </summary>
      private Vector2 puzzleSelectScrollbarPosition;
    private Vector2 puzzleSelectScrollbarPositionTwo;
    private Vector2 communityPuzzleSelectScrollbarPosition;

    private bool showFriendsLevels;

    /// <summary>
    /// One-based page number, sent with recordsPerPage in the community level requests.
    /// </summary>
    private int levelsCurrentPage = 1;
    private int recordsPerPage = 5;
    private float originalPuzzlePercentageDisplay;
    private FloatEaseInOutAnimation originalPuzzlePercentatageAnimation;

    private float puzzleSetTwoPercentageDisplay;
    private FloatEaseInOutAnimation puzzleSetTwoPercentageAnimation;

    /// <summary>
    /// True from ShowMenu until AnimationComplete; while it is set, screen content is hidden.
    /// </summary>
    private bool animating;

      Rect screenSize;

}
