/*
 * Draws the centered puzzle-mode level-complete box with Next Level and Main Menu buttons, and
 * returns true on the frame either one is pressed. Both buttons first record completion through
 * UpdateNotes. Next Level then tears down the level and either loads the following one or opens a
 * purchase dialog. A ticker tape notification is created on the first draw after each close and
 * completed when the dialog closes.
 */
using UnityEngine;

public class PuzzleModeLevelEndDialogFadeable : FadeDialog
{
    private TickerTape ttDialog;
    /// <summary>
    /// True until the next DrawGUI builds a fresh ticker tape; set back to true on close so a
    /// reopened dialog gets a new one.
    /// </summary>
    private bool needsInitialising = true;

    public PuzzleModeLevelEndDialogFadeable()
    {
    }

    public void Initialise()
    {
        this.ttDialog = new TickerTape();
        this.ttDialog.Initialise();
        GUIManager.Instance.AddNotificationDialog(this.ttDialog);
        this.needsInitialising = false;
    }

    public override bool DrawGUI()
    {
        if (this.needsInitialising)
        {
            this.Initialise();
        }
        GUISkin oldSkin = GUI.skin;
        bool closeDialog = false;
        bool showBuyNow = false;
        GUI.skin = GameObjects.Instance.LevelCompleteSkin;
        // A 403 by 252 box centered on screen; the 201 and 126 offsets are half of each size
        // rounded down.
        Rect boxRect = new Rect(Screen.width / 2 - 201, Screen.height / 2 - 126, 403f, 252f);
        GUI.Box(boxRect, "");
        Rect nextLevelRect = new Rect(boxRect.x + 251f, boxRect.y + 156f, 106f, 77f);
        if (GUI.Button(nextLevelRect, "Next Level"))
        {
            this.UpdateNotes();
            GameManager.Instance.CurrentLevel.DestroyLevel();
            // Example: finishing level 12 while signed out, or with member level 0, opens
            // BuyNowDialog and level 13 is not loaded; finishing level 11 loads level 12
            // regardless of sign-in.
            if (GameManager.Instance.CurrentLevel.LevelData.LevelNumber >= 12)
            {
                if (!UserServices.Instance.IsUserSignedIn)
                {
                    showBuyNow = true;
                }
                else if (UserServices.Instance.UserNotes.MemberLevel < 1)
                {
                    showBuyNow = true;
                }
            }
            if (showBuyNow)
            {
                BuyNowDialog buyNowDialog = new BuyNowDialog();
                GUIManager.Instance.AddDialog(buyNowDialog);
            }
            else
            {
                GameManager.Instance.LoadLevel(GameManager.Instance.CurrentLevel.LevelData.LevelNumber + 1);
            }
            closeDialog = true;
        }
        Rect mainMenuRect = new Rect(boxRect.x + 51f, boxRect.y + 156f, 106f, 77f);
        if (GUI.Button(mainMenuRect, "Main Menu"))
        {
            this.UpdateNotes();
            GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
            closeDialog = true;
        }
        GUI.skin = oldSkin;
        if (closeDialog)
        {
            this.needsInitialising = true;
            this.ttDialog.Complete();
        }
        return closeDialog;
    }

    private void UpdateNotes()
    {
        // The cost passed to CompletedLevel is spent plus wasted cash, e.g. 30 spent and 5 wasted
        // records 35. Signed-in users get their notes saved; others only see a sign-in prompt.
        GameManager.Instance.UserData.CompletedLevel(GameManager.Instance.CurrentLevel.LevelData.LevelNumber, GameManager.Instance.CurrentLevel.LevelData.CashSpent + GameManager.Instance.CurrentLevel.LevelData.CashWasted);
        if (UserServices.Instance.IsUserSignedIn)
        {
            UserServices.Instance.UserNotes.SaveNotes();
        }
        else
        {
            QuickOKDialog quickOKDialog = new QuickOKDialog();
            quickOKDialog.DialogText = "If you sign in your progress will be saved as you play.";
            quickOKDialog.Header = "Sign in to Facebook";
            GUIManager.Instance.AddDialog(quickOKDialog);
        }
    }
}
