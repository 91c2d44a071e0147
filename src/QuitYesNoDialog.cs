/*
 * Quit confirmation that slides in from the left while fading in, then slides out to the right
 * while fading out once Yes or No is pressed. UpdateGUI runs each frame and returns true only once
 * the exit slide has finished. Yes switches the game to the main menu; No reopens the pause
 * dialog, choosing the level-design variant when fromDesignMode is set and handing on
 * gameStateToResetTo, so callers set both public fields before adding the dialog.
 */
using UnityEngine;

internal class QuitYesNoDialog : IGUIDialog
{
    public bool fromDesignMode;

    /// <summary>
    /// Passed through unchanged to whichever pause dialog No reopens.
    /// </summary>
    public StateManager.GameState gameStateToResetTo;

    private FloatAnimation xAnimation;

    private FloatAnimation alphaAnimation;

    private bool closing;

    private bool returnToPause;

    private float animationDuration = 0.5f;

    /// <summary>
    /// Makes the first UpdateGUI call build the animations; Initialise clears it and nothing sets
    /// it again.
    /// </summary>
    private bool firstRun = true;

    public QuitYesNoDialog()
    {
    }

    private void Initialise()
    {
        this.xAnimation = new FloatAnimation();
        this.alphaAnimation = new FloatAnimation();
        // Slides from 400 pixels left of center to center and fades from transparent to opaque
        // over animationDuration seconds.
        this.xAnimation.InitialiseEased(-400f, 0f, this.animationDuration);
        this.alphaAnimation.InitialiseEased(0f, 1f, this.animationDuration);
        this.firstRun = false;
        this.closing = false;
    }

    public bool UpdateGUI()
    {
        if (this.firstRun)
        {
            this.Initialise();
        }
        this.xAnimation.Update();
        this.alphaAnimation.Update();
        Color oldColor = GUI.color;
        GUI.color = new Color(1f, 1f, 1f, this.alphaAnimation.Value);
        bool closeDialog = false;
        GUISkin oldSkin = GUI.skin;
        GUI.skin = GameObjects.Instance.NewPauseSkin;
        // Popup size comes from the skin's box background texture; e.g. a 528-wide texture on a
        // 1024-wide screen puts the left edge at 512 - 264 + xAnimation.Value.
        int halfWidth = GUI.skin.box.normal.background.width / 2;
        int halfHeight = GUI.skin.box.normal.background.height / 2;
        int width = GUI.skin.box.normal.background.width;
        int height = GUI.skin.box.normal.background.height;
        Rect popupRect = new Rect(Screen.width / 2 - halfWidth + this.xAnimation.Value, Screen.height / 2 - halfHeight, width, height);
        GUI.Box(popupRect, "");
        Rect questionRect = new Rect(popupRect.x + 18f, popupRect.y + 100f, 492f, 170f);
        GUI.Label(questionRect, "Are you sure you want to quit?", GUI.skin.customStyles[0]);
        Rect yesButtonRect = new Rect(popupRect.x + 87f, popupRect.y + 300f, 99f, 32f);
        // Clicks are ignored while the slide is running, so a press during the entrance or exit
        // animation does nothing.
        if (GUI.Button(yesButtonRect, "Yes") && !this.xAnimation.Active)
        {
            this.closing = true;
            this.returnToPause = false;
            TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
            this.xAnimation.InitialiseEased(0f, 400f, this.animationDuration);
            this.alphaAnimation.InitialiseEased(1f, 0f, this.animationDuration);
        }
        Rect noButtonRect = new Rect(popupRect.x + 351f, popupRect.y + 300f, 99f, 32f);
        if (GUI.Button(noButtonRect, "No") && !this.xAnimation.Active)
        {
            this.closing = true;
            this.returnToPause = true;
            TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
            this.xAnimation.InitialiseEased(0f, 400f, this.animationDuration);
            this.alphaAnimation.InitialiseEased(1f, 0f, this.animationDuration);
        }
        // The close action waits for the exit slide to finish, so the pause dialog or main menu
        // appears only after the popup has left.
        if (this.closing && !this.xAnimation.Active)
        {
            if (this.returnToPause)
            {
                closeDialog = true;
                if (!this.fromDesignMode)
                {
                    PauseDialog pauseDialog = new PauseDialog();
                    pauseDialog.gameStateToResetTo = this.gameStateToResetTo;
                    GUIManager.Instance.AddDialog(pauseDialog);
                }
                else
                {
                    PauseDialogLevelDesignMode pauseDialogLevelDesignMode = new PauseDialogLevelDesignMode();
                    pauseDialogLevelDesignMode.gameStateToResetTo = this.gameStateToResetTo;
                    GUIManager.Instance.AddDialog(pauseDialogLevelDesignMode);
                }
            }
            else
            {
                closeDialog = true;
                GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
            }
        }
        GUI.skin = oldSkin;
        return closeDialog;
    }
}
