/*
 * Shows the end-of-puzzle-mode panel with a scrolling credits line and, after a delay, a Main Menu
 * button that records the completed level and leaves. DrawGUI is called each frame. Its first call
 * starts a TickerTape notification, and Complete ends that notification when the panel closes. The
 * timer drives both the start of scrolling and the button's appearance. An achievement set through
 * SetAcievement decides whether an achievement dialog follows.
 */
using UnityEngine;

public partial class PuzzleModeCompleteDialog : FadeDialog {

    //scrollPos = starts at 0,0 and ends at 5650,0

    private TickerTape ttDialog;

    /// <summary>
    /// Horizontal scroll offset of the credits line; UpdateScroll advances it and caps it at 5650.
    /// </summary>
    private Vector2 scrollPos;

    /// <summary>
    /// None means no achievement dialog is shown on leaving.
    /// </summary>
    private AchievementDialog.Achievements achievement;

    /// <summary>
    /// Set again on close, so a reused instance creates a fresh ticker tape on its next draw.
    /// </summary>
    private bool needsInitialising = true;
    private float timer = 0;

    /// <summary>
    /// Seconds on the timer: scrolling starts at 5, the Main Menu button shows at 7, and the timer
    /// stops counting at 50.
    /// </summary>
    private float startScrollingAfter = 5.0f;
    private float showButtonAfter = 7.0f;
    private float stopTimerAfter = 50.0f;

    private Rect CalcRect(int left, int top, int width, int height)
    {
        return new Rect(left, top, width, height);
    }

    public void SetAcievement(AchievementDialog.Achievements achievement)
    {
        this.achievement = achievement;
    }

    public void Initialise()
    {
        ttDialog = new TickerTape();
        ttDialog.Initialise();
        GUIManager.Instance.AddNotificationDialog(ttDialog);
        needsInitialising = false;
    }

    public override bool DrawGUI()
    {


        bool close = false;

        if (needsInitialising)
        {
            Initialise();
        }

        GUISkin tempSkin = GUI.skin;
        GUI.skin = GameObjects.Instance.GameCompleteSkin;

        Rect rctBox = new Rect(Screen.width / 2 -248, Screen.height/2 - 151, 496, 303);
        GUI.Box(rctBox, "");
         
        Rect rctText = new Rect(rctBox.x + 110, rctBox.y + 161, 299, 60);

        // The label is 10000 pixels wide inside a 299-wide view, so only a slice of it shows;
        // scrollPos picks the slice.
        GUI.BeginScrollView(rctText, scrollPos, new Rect(0, 0, 10000, 34), false, false);
        Rect recLabel = new Rect(0, 0, 10000, 34);
        GUI.Label(recLabel, "  Thanks for playing    The Machine was written and designed by Sam with Music and additional levels by Alex.  Big thanks to the families of the whole studio team for all their support.  Thanks to the following folks for their support - Pat Example, Jordan Sample, Casey Demo, Taylor Test, Morgan Placeholder, Captain Q, Robin, Jamie Doe, Chris Roe and anyone else who has given us any feedback - we loves you all xxx                 For FB.");
        GUI.EndScrollView();


        if (timer > showButtonAfter)
        {
            Rect rctButton = new Rect(rctBox.x + 214, rctBox.y + 255, 96, 22);
            

            if (GUI.Button(rctButton, "Main Menu"))
            {
                // The level is recorded before choosing where to go, so the sign-in prompt from
                // UpdateNotes is queued before any achievement dialog.
                UpdateNotes();
                // With an achievement, Facebook users go on to AchievementDialog, which returns
                // them to the menu; other users go straight to the menu.
                if (achievement != AchievementDialog.Achievements.None)
                {
                    if (UserServices.Instance.ServiceType == UserServices.UserServiceTypes.Facebook)
                    {
                        AchievementDialog achievementDialog = new AchievementDialog();
                        achievementDialog.CurrentAchievment = achievement;
                        achievementDialog.NextDialog = null;
                        GUIManager.Instance.AddDialog(achievementDialog);
                    }
                    else
                    {
                        GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
                    }
                }
                else
                {
                    GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
                }
                close = true;
            }
        }

        GUI.skin = tempSkin;

        if(close)
        {
            needsInitialising = true;
            ttDialog.Complete();
        }

        // Runs after drawing, including on the closing frame.
        UpdateScroll();

        return close;
    }

    private void UpdateScroll()
    {
        // The timer stops just past 50 s but stays above 5, so scrolling continues. At 20 pixels
        // per second, the 5650 cap is reached 5650 / 20 = 282.5 s after scrolling starts.
        if (timer < stopTimerAfter)
        {
            timer += Time.deltaTime;
        }

        if(timer >startScrollingAfter)
        {
            scrollPos.x += 20.0f * Time.deltaTime;

            //Stop it from scrolling forever
            if (scrollPos.x > 5650)
            {
                scrollPos.x = 5650;
            }

        }

        Debug.Log(scrollPos);
    }

    private void UpdateNotes()
    {
        // Completion is stored with the level's total cost, CashSpent plus CashWasted. Signed-in
        // users have their notes saved; other users get a sign-in prompt instead.
        GameManager.Instance.UserData.CompletedLevel(GameManager.Instance.CurrentLevel.LevelData.LevelNumber, GameManager.Instance.CurrentLevel.LevelData.CashSpent + GameManager.Instance.CurrentLevel.LevelData.CashWasted);
        if (UserServices.Instance.IsUserSignedIn)
        {
            UserServices.Instance.UserNotes.SaveNotes();
        }
        else
        {
            QuickOKDialog ok = new QuickOKDialog();
            ok.DialogText = "If you sign in your progress will be saved as you play.";
            ok.Header = "Sign in to Facebook";
            GUIManager.Instance.AddDialog(ok);

        }
    }
}
