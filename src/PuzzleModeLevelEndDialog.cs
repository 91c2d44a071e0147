/*
 * Shows the level-complete panel with Next Level and Main Menu buttons, each of which records the
 * level first. Next Level either loads the following level or, from level 13 on, sends users
 * without a paid membership to a purchase dialog. UpdateGUI returns true on the frame either
 * button is clicked.
 */
using UnityEngine;

public class PuzzleModeLevelEndDialog : IGUIDialog {

    /// <summary>
    /// Maps panel coordinates, where the box corner is at (99, 99), onto a 600 × 450 area centred
    /// on screen. Example: on a 1024 × 768 screen the box lands at (212, 159) and Next Level at
    /// (350 − 99 + 212, 255 − 99 + 159) = (463, 315).
    /// </summary>
    private Rect CalcRect(int left, int top, int width, int height)
    {
        left -= 99;
        top -= 99;

        int halfWidth = Screen.width / 2;
        int halfHeight = Screen.height / 2;

       
        int boxHalfWidth = 300;
        int boxHalfHeight = 225;

        int boxY = halfHeight - boxHalfHeight;
        int boxX = halfWidth - boxHalfWidth;

        return new Rect(left + boxX, top + boxY, width, height);
    }
    public bool UpdateGUI()
    {
        
        GUISkin tempSkin = GUI.skin;
        bool close = false;
        bool showBuyNow = false;

        GUI.skin = GameObjects.Instance.LevelCompleteSkin;
       
        GUI.Box(CalcRect(99, 99, 403, 252), "");

        // The buttons are placed through CalcRect like the box, so they stay on it.
        Rect nextLevelRect = CalcRect(350, 255, 106, 77);

        if (GUI.Button(nextLevelRect, "Next Level"))
        {
            UpdateNotes();
            GameManager.Instance.CurrentLevel.DestroyLevel();
            // From level 13 on, going further needs a signed-in user with MemberLevel 1 or more.
            // Example: finishing level 12 loads 13 freely, while finishing 13 at MemberLevel 0
            // opens the purchase dialog instead of loading 14.
            if (GameManager.Instance.CurrentLevel.LevelData.LevelNumber >= 13)
            {
                //is it signed in?
                if (!UserServices.Instance.IsUserSignedIn)
                {
                    showBuyNow = true;
                }
                else
                {
                    //have they paid for this content?
                    if (UserServices.Instance.UserNotes.MemberLevel < 1)
                    {
                        showBuyNow = true;
                    }
                }
            }

            if (showBuyNow)
            {

                BuyNowDialog dlg = new BuyNowDialog();

                GUIManager.Instance.AddDialog(dlg);
            }
            else
            {
                GameManager.Instance.LoadLevel(GameManager.Instance.CurrentLevel.LevelData.LevelNumber + 1);
            }
            // The panel closes on either path.
            close = true;
        }
        Rect mainMenuRect = CalcRect(150, 255, 106, 77);

        if (GUI.Button(mainMenuRect, "Main Menu"))
        {
            UpdateNotes();
            GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
            close = true;
        }

        GUI.skin = tempSkin;
        return close;
    }

    private void UpdateNotes()
    {
        // Records the level and its total cost as the puzzle-mode completion panel does, then
        // saves the notes or queues a sign-in prompt.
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
