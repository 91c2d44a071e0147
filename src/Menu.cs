/*
 * Draws a main menu with Unity's immediate-mode GUI: Free Play loads level -1, Puzzle Mode
 * switches the game state to PuzzleSelect, and the puzzle list loads level 1. The single Menu in
 * the scene is found lazily through Instance.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    public Texture2D BackdropTexture;
    public Texture2D LogoTexture;
    public Vector2 manPosition;
    private Rect backdropRect;
    private Rect logoRect;   

    // should be a singleton
    private static Menu instance;

    /// <summary>
    /// Searches the scene only while nothing is cached; if no Menu is found it logs and returns
    /// null.
    /// </summary>
    public static Menu Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(Menu)) as Menu;

                if (instance == null)
                {
                    DebugHelper.Log("Menu.Instance(get) - cannot find instance of menu. You should have one menu in the scene");
                }
            }

            return instance;
        }

    }

    public void ShowMenu()
    {
        
    }

    public void ShowLoading()
    {
        
    }

    public void ShowPuzzleSelect()
    {
      
    }
    public void HideAll()
    {
      
    }
  

    private void Update()
    {
      

    }

    private void OnGUI()
    {
    }


    void DrawMenuButtons()
    {
        // Buttons are 200 wide and centred by subtracting half that width from the screen's
        // midpoint; Puzzle Mode sits above Free Play, at y 150.
        Rect menuButton = new Rect(Screen.width/2 - 100, 200, 200, 20);

        if (GUI.Button(menuButton, "Free Play"))
        {
            GameManager.Instance.LoadLevel(-1);

        }

        Rect puzzleButton = new Rect(Screen.width/2-100, 150, 200,20);

        if (GUI.Button(puzzleButton, "Puzzle Mode"))
        {
            GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.PuzzleSelect; 
           
        }
        

    }

    void DrawPuzzleSelectButtons()
    {
        // Occupies the same spot as the Puzzle Mode button.
        Rect puzzleLevelButton = new Rect(Screen.width / 2 - 100, 150, 200, 20);

        if (GUI.Button(puzzleLevelButton, "1. Puzzle one"))
        {
           GameManager.Instance.LoadLevel(1); 
        }

     

    }

    void DrawBackground()
    {
        // Stretches the backdrop over backdropRect without alpha blending.
        GUI.DrawTexture(backdropRect, BackdropTexture, ScaleMode.StretchToFill, false, 0);
    }

    void DrawLogo()
    {
        // Scales and crops the logo to fill logoRect, with alpha blending.
        GUI.DrawTexture(logoRect, LogoTexture, ScaleMode.ScaleAndCrop, true, 0);
    }



}
