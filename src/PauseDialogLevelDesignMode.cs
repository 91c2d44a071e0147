/*
 * Runs a level-design pause panel that UpdateGUI draws once per frame. The panel edits the current
 * level's list of required blocks and closes through Quit or Continue. The first call sets up a
 * slide-in from the left and a fade-in. Each frame then steps both animations and draws the whole
 * panel at the animated x offset. Row arrows and remove buttons change LevelData directly, so
 * edits apply at once. Either closing button starts a slide-out, and only when it ends does the
 * method return true, after restoring the game state or queuing a quit confirmation.
 */
using UnityEngine;

internal class PauseDialogLevelDesignMode : IGUIDialog
{
    /// <summary>
    /// Not set in this class; it is applied on Continue and copied into the quit dialog on Quit.
    /// </summary>
    public StateManager.GameState gameStateToResetTo;
    public QuitYesNoDialog quitDialog;

    private FloatAnimation xAnimation;
    private FloatAnimation alphaAnimation;

    /// <summary>
    /// Seconds for each slide and fade, used both when opening and when closing.
    /// </summary>
    private float animationDuration = 0.5f;

    /// <summary>
    /// closing is set by the first click on Quit or Continue and blocks the other button for the
    /// rest of the slide-out; returnToGame records which button was clicked.
    /// </summary>
    private bool closing = false;
    private bool returnToGame = false;

    /// <summary>
    /// Makes the first UpdateGUI call build the animations; Initialise clears it, so the slide-in
    /// runs once per instance.
    /// </summary>
    private bool firstRun = true;

    private void Initialise()
    {
        xAnimation = new FloatAnimation();
        alphaAnimation = new FloatAnimation();


        // The panel starts 400 pixels left of centre and eases to centre while fading in; these
        // values feed mainBoxRect and GUI.color each frame.
        xAnimation.InitialiseEased(-400, 0, animationDuration);
        alphaAnimation.InitialiseEased(0, 1, animationDuration);

        firstRun = false;
        closing = false;
    }

    public bool UpdateGUI()
    {
        if (firstRun)
        {
            Initialise();
        }

        //Update Animations;
        xAnimation.Update();
        alphaAnimation.Update();

        bool retVal = false;

        // Skin and colour are global GUI state, so they are saved here and restored before
        // returning, leaving other dialogs drawn unchanged.
        GUISkin tempSkin = GUI.skin;
        Color tempColor = GUI.color;

        GUI.skin = GameObjects.Instance.NewPauseSkin;
        // The fade works through the alpha of GUI.color, so every control below fades together.
        Color animColor = new Color(1, 1, 1, alphaAnimation.Value);
        GUI.color = animColor;

        // Panel size comes from the skin's box background texture, and every offset below is in
        // that texture's pixels. Example: a 600-wide texture on a 1024-wide screen puts the box at
        // x 212 plus the slide offset.
        int boxHalfWidth = GUI.skin.box.normal.background.width/2;
        int boxHalfHeight = GUI.skin.box.normal.background.height/2;
        int boxWidth = GUI.skin.box.normal.background.width;
        int boxHeight = GUI.skin.box.normal.background.height;

        Rect mainBoxRect = new Rect(Screen.width / 2 - boxHalfWidth + xAnimation.Value, Screen.height /2 - boxHalfHeight, boxWidth, boxHeight);
        GUI.Box(mainBoxRect, "");

        Rect headingRect = new Rect(mainBoxRect.x + 180, mainBoxRect.y + 101, 485, 35);
        GUI.Label(headingRect, "Select required blocks");

        // Rows start 142 pixels below the panel top and step 35 pixels each. Six rows reach 142 +
        // 5 × 35 = 317 and end at 349, just above the Quit and Continue buttons at 358.
        int yIndex = 142;

        int itemNo = 0;

        // The count is read again on every pass, so removing a row with the x button shortens the
        // loop within the same frame.
        while (itemNo < GameManager.Instance.CurrentLevel.LevelData.NumberOfBlocksRequired)
        {
            
            // Arrow buttons are 20 pixels tall and sit 6 pixels lower, which centres them on the
            // 32-pixel labels: (32 − 20) / 2 = 6.
            Rect caratRect1 = new Rect(mainBoxRect.x + 20, mainBoxRect.y + yIndex + 6, 20, 20);
            if (GUI.Button(caratRect1, "<", GUI.skin.customStyles[1]))
            {
                TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
                // No limit is applied here; the changed value goes straight to the required-block
                // object.
                GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(itemNo).NumberRequired--;
            }

            Rect caratRect2 = new Rect(mainBoxRect.x + 84, mainBoxRect.y + yIndex + 6, 20, 20);
            if (GUI.Button(caratRect2, ">", GUI.skin.customStyles[1]))
            {
                TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
                GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(itemNo).NumberRequired++;
            }

            Rect labelRect1 = new Rect(mainBoxRect.x + 42, mainBoxRect.y + yIndex, 40, 32);
            GUI.Label(labelRect1, GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(itemNo).NumberRequired.ToString(), GUI.skin.customStyles[0]);


            // Colour controls: the two arrows step the colour, and the label between them shows
            // its short name.
            Rect caratRect3 = new Rect(mainBoxRect.x + 360, mainBoxRect.y + yIndex + 6, 20, 20);
            if (GUI.Button(caratRect3, "<", GUI.skin.customStyles[1]))
            {
                TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
                GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(itemNo).DecrementColor();
            }

            Rect caratRect4 = new Rect(mainBoxRect.x + 468, mainBoxRect.y + yIndex + 6, 20, 20);
            if (GUI.Button(caratRect4, ">", GUI.skin.customStyles[1]))
            {
                TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
                GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(itemNo).IncrementColor();
            }

            Rect labelRect2 = new Rect(mainBoxRect.x + 372, mainBoxRect.y + yIndex, 101, 32);
            GUI.Label(labelRect2, GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(itemNo).ColorAsShortString, GUI.skin.customStyles[0]);


            // Block-type controls span the wide middle of the row, from 118 to 356, with the long
            // type name between the arrows.
            Rect caratRect5 = new Rect(mainBoxRect.x + 118, mainBoxRect.y + yIndex + 6, 20, 20);
            if (GUI.Button(caratRect5, "<", GUI.skin.customStyles[1]))
            {
                TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
                GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(itemNo).DecrementBlockType();
            }

            Rect caratRect6 = new Rect(mainBoxRect.x + 336, mainBoxRect.y + yIndex + 6, 20, 20);
            if (GUI.Button(caratRect6, ">", GUI.skin.customStyles[1]))
            {
                TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
                GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(itemNo).IncrementBlockType();
            }

            Rect labelRect3 = new Rect(mainBoxRect.x + 142, mainBoxRect.y + yIndex + 0, 190, 32);
            GUI.Label(labelRect3, GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(itemNo).BlockTypeAsLongString, GUI.skin.customStyles[0]);

            Rect caratRect7 = new Rect(mainBoxRect.x + 495, mainBoxRect.y + yIndex + 6, 20, 20);
            // Removes this row's entry from the level data at once.
            if (GUI.Button(caratRect7, "x", GUI.skin.customStyles[1]))
            {
                GameManager.Instance.CurrentLevel.LevelData.RemoveRequiredBlock(itemNo);
                TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);

            }

            yIndex += 35;
            itemNo++;
        }

        // After the loop, itemNo equals the row count. Add New therefore shows only while there
        // are fewer than six rows, just below the last one. Example: with three rows it sits at
        // 142 + 3 × 35 = 247.
        if (itemNo < 6)
        {
            Rect addNewRect = new Rect(mainBoxRect.x + 231, mainBoxRect.y + yIndex, 99, 32);
            if (GUI.Button(addNewRect, "Add New"))
            {
                // New rows default to a medium cube, white, with a count of 10.
                GameManager.Instance.CurrentLevel.LevelData.AddRequiredBlockData(ShapeCreator.ShapeTypes.MediumCube, Color.white, 10);
                TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
            }

        }

        Rect quitRect = new Rect(mainBoxRect.x + 87, mainBoxRect.y + 358, 99, 32);
        // GUI.Button is evaluated first, so a click is consumed even when closing is already set
        // and the click is ignored.
        if (GUI.Button(quitRect, "Quit") && !closing)
        {
            closing = true;
            returnToGame = false;
            TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
            // Both buttons start the same slide-out to +400 and fade-out, once; the action runs
            // only when it finishes.
            xAnimation.InitialiseEased(0, 400, animationDuration);
            alphaAnimation.InitialiseEased(1, 0, animationDuration);
        }

        Rect continueRect = new Rect(mainBoxRect.x + 351, mainBoxRect.y + 358, 99, 32);
        if (GUI.Button(continueRect, "Continue") && !closing)
        {
            closing = true;
            returnToGame = true;
            TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
            xAnimation.InitialiseEased(0, 400, animationDuration);
            alphaAnimation.InitialiseEased(1, 0, animationDuration);
        }

        //if the animations are closing and the x animations has finished
        if (closing)
        {
            // Active turns false once the slide-out has ended; both branches then return true on
            // this frame.
            if (!xAnimation.Active)
            {
                if (returnToGame)
                {
                    retVal = true;
                    // Continue hands the game back to the saved state.
                    GameManager.Instance.StateManager.CurrentGameState = gameStateToResetTo;
                }
                else
                {
                    // Quit changes no state here; it hands off to a confirmation dialog that
                    // carries the same reset state and is marked as coming from design mode.
                    QuitYesNoDialog dialog = new QuitYesNoDialog();
                    dialog.gameStateToResetTo = gameStateToResetTo;
                    dialog.fromDesignMode = true;
                    GUIManager.Instance.AddDialog(dialog);
                    retVal = true;
                }

            }
        }


        GUI.skin = tempSkin;
        GUI.color = tempColor;
        return retVal;
    }
}
