/*
 * Draws a centred inventory panel with Unity's immediate-mode GUI, with one button per shown item,
 * and turns an item click into a new editable machine object followed by a change of game state.
 * Showing the panel starts two short eased animations, one sliding YPos from the bottom of the
 * screen to the vertical centre and one fading Alpha from 0 to 1, and UpdateGUI reads both values
 * on every call. Closing through Cancel or an item click first stores the target state, then fades
 * out. When the fade completes, the panel is hidden and that state is applied. The animating flag
 * ignores further clicks while a transition runs, and SaveString counts the machine objects placed
 * in the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour, IGUIScreen 
{
    /// <summary>
    /// Items are laid out in array order; until Initialize runs, each item's stock stays 0, so it
    /// would be drawn disabled.
    /// </summary>
    public InventoryItem[] invectoryItems;

	public Texture2D backgroundImage;
    public Texture2D lineTexture;
    public GUISkin skin;
    public GUISkin tooltipSkin;
    public bool DisableCancelButton = false;
    public bool DisableSelections = false;

    private float yPos = 40;

	/// <summary>
	/// Same rectangle UpdateGUI draws the background in: centred horizontally, top edge at the
	/// animated YPos, sized to the background image.
	/// </summary>
	public Rect GetPosition() {
		return new Rect(Screen.width/2 - backgroundImage.width/2, YPos, backgroundImage.width, backgroundImage.height);

	}

    /// <summary>
    /// Exposed as a property because its name is handed to the slide-in animation as the string
    /// "YPos".
    /// </summary>
    public float YPos
    {
        get { return yPos; }
        set { yPos = value; }
    }

    public float Alpha
    {
        get { return alpha; }
        set { alpha = value; }
    }


	// should be a singleton
	private static Inventory instance; 
	/// <summary>
	/// Found lazily by searching the scene and then cached; if none exists it logs and returns
	/// null, and the next access searches again.
	/// </summary>
	public static Inventory Instance {
		get 
        {
			if(instance == null)
            {
				instance = FindObjectOfType(typeof(Inventory)) as Inventory;
				if(instance == null)
                {
					DebugHelper.Log("Cannot find an instance of Inventory in the scene.  The scene should contain one instance of inventory");
				}

			}
			return instance;
		}
	}


    private float alpha;
    private bool visible;

  
    /// <summary>
    /// Each item reads its starting stock from the current level's data, so that data must be
    /// loaded before this is called.
    /// </summary>
    public void Initialize()
    {
        foreach (InventoryItem invItem in invectoryItems)
        {
            invItem.Initialize();
        }

    }

	// Use this for initialization
	private void Start () 
    {
	}

    /// <summary>
    /// Set by whichever control closes the panel, and applied only once closing finishes.
    /// </summary>
    private StateManager.GameState stateToSetWhenClosing;

    private bool animating;

    private FloatEaseInOutAnimation alphaAnimation;
    private FloatEaseInOutAnimation inAnination;
    private FloatEaseInOutAnimation outAnimation;

    /// <summary>
    /// The fade-out is built once and reused; its completion handler is subscribed only at
    /// creation, so repeated closes do not stack handlers.
    /// </summary>
    private void ActivateOutAnimation()
    {
        if (outAnimation == null)
        {
            outAnimation = new FloatEaseInOutAnimation(0, 0.2f, 1, 0, "Alpha", this);
            outAnimation.OnAnimationCompleted += outAnimation_OnAnimationCompleted;
        }
        outAnimation.Start();
    }

    /// <summary>
    /// The panel stays drawn while it fades and is hidden only here, after which the pending game
    /// state takes effect.
    /// </summary>
    void outAnimation_OnAnimationCompleted()
    {
        visible = false;

        animating = false;

        GameManager.Instance.StateManager.CurrentGameState = stateToSetWhenClosing;
    }

    public bool Visible
    {
        get { 
            return visible; 
        }
        // Setting true restarts both show animations, which are created on the first show using
        // the screen and image sizes of that moment. For example, a screen height of 768 and an
        // image height of 400 slide YPos from 768 to 184. Setting false hides the panel at once,
        // with no animation, and applies the stored closing state.
        set 
        {
            visible = value;
            
            if (visible == true)
            {
                animating = true;
                if (inAnination == null)
                {
                    inAnination = new FloatEaseInOutAnimation(0, 0.2f, Screen.height, Screen.height / 2 - backgroundImage.height / 2, "YPos", this);
                    inAnination.OnAnimationCompleted += inAnination_OnAnimationCompleted;
                }

                if (alphaAnimation == null)
                {
                    alphaAnimation = new FloatEaseInOutAnimation(0, 0.2f, 0, 1, "Alpha", this);
                }
           
                inAnination.Start();



                alphaAnimation.Start();
            }
            else
            {
                GameManager.Instance.StateManager.CurrentGameState = stateToSetWhenClosing;
            }

        }
    }

    void alphaAnimation_OnAnimationCompleted()
    {
        
    }

    /// <summary>
    /// Only the slide-in clears animating, because the fade-in has no completion handler attached.
    /// </summary>
    void inAnination_OnAnimationCompleted()
    {
        animating = false;
    }

	// Update is called once per frame
	void Update () 
    {

	}

	/// <summary>
	/// GUI calls need an OnGUI context. GUI.color and GUI.skin are saved first and restored at the
	/// end so this screen's changes do not leak into others drawn in the same pass.
	/// </summary>
	public void UpdateGUI()
    {
        Color oldColor = GUI.color;
        GUISkin skinTemp = GUI.skin;


        if (visible)
        {
            GUI.skin = skin;

            // Alpha tints everything drawn after this point, so buttons and labels fade together
            // with the background.
            GUI.color = new Color(1f, 1f, 1f, Alpha);

            Rect mainRect = new Rect(Screen.width / 2 - backgroundImage.width / 2, YPos, backgroundImage.width, backgroundImage.height);
            GUI.DrawTexture(mainRect, backgroundImage);

            Rect inventoryLabel = new Rect(mainRect.xMin + 190, mainRect.yMin + 15, 400, 50);
            GUI.Label(inventoryLabel, "Inventory");

            Rect lineRect = new Rect(mainRect.xMin + 130, mainRect.yMin + 46, 258, 7);
            GUI.DrawTexture(lineRect, lineTexture);

                Rect cancelButton = new Rect(mainRect.xMin + 170, mainRect.yMin + 410, 200, 30);

                // GUI.Button still reports clicks during a transition; the animating check drops
                // them. Cancel returns the game to normal play.
                if (GUI.Button(cancelButton, "Cancel") && !animating)
                {

                    ActivateOutAnimation();

                    animating = true;
                    stateToSetWhenClosing = StateManager.GameState.Playing;
                    TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);

                }

            // Grid origin inside the panel. Each item advances x by 80, and a new row starts 90
            // lower (80 plus 10).
            int xItem = 30;
            int yItem = 69;

            int offsetAmount = 80;
            int offsetAmountBottom = 10;

            foreach (InventoryItem ii in invectoryItems)
            {
                GUI.skin = ii.skin;

                bool itemAvailable = ii.IsAvalable;

                // Items with zero stock are still shown but drawn disabled.
                GUI.enabled = itemAvailable;

                if (ii.ShowInInventory)
                {
                    if (DisableSelections)
                    {
                        GUI.enabled = false;
                    }

                    Rect inventoryButton = new Rect(mainRect.xMin + xItem, mainRect.yMin + yItem, (int)ii.Size.x, (int)ii.Size.y);

                    // Item buttons have empty text and carry Description as their tooltip, which
                    // the tooltip label further down displays through GUI.tooltip.
                    if (GUI.Button(inventoryButton, ii.Content))
                    {
                        if (!animating)
                        {
                            TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);

                            ButtonClicked(ii);

                            animating = true;
                            // ButtonClicked has already created the object, so the panel closes
                            // into placing mode.
                            stateToSetWhenClosing = StateManager.GameState.Playing_PlacingObject;

                            ActivateOutAnimation();
                        }
                    }

                    GUI.enabled = GUIManager.Instance.GUIScreensEnabled;
                    GUI.skin = skin;
                    Rect labelRect = new Rect(mainRect.xMin + xItem, mainRect.yMin + yItem + ii.Size.y, (int)ii.Size.x, 25);

                    // Shows the stock count, or "--" for unlimited stock, using the panel skin's
                    // second custom style, so that skin needs at least two custom styles.
                    GUI.Label(labelRect, ii.NumberInStockString, GUI.skin.customStyles[1]);
                    GUI.skin = null;


                    if (GameManager.Instance.LevelEditorMode)
                    {
                            GUI.enabled = GUIManager.Instance.GUIScreensEnabled;
                    }

                    GUI.enabled = ii.IsAvalable;
                    GUI.skin = skin;

                    xItem += offsetAmount;

                    // Columns land at x = 30, 110, 190, 270, 350 and 430; stepping past 430 gives
                    // 510, which wraps back to 30 on the next row. Hidden items do not advance the
                    // position.
                    if (xItem >= 432)
                    {
                        xItem = 30;
                        yItem += offsetAmount + offsetAmountBottom;
                    }
                }

                Rect lineRect2 = new Rect(mainRect.xMin + 130, mainRect.yMin + 320, 258, 7);
                GUI.DrawTexture(lineRect2, lineTexture);

                if (GameManager.Instance.CurrentLevel.LevelData.ThisLevelType == LevelData.LevelType.LevelDesigner)
                {
                    GUI.skin = skin;
                }

                GUI.skin = tooltipSkin;

                Rect tooltipLabelRect = new Rect(mainRect.xMin + 10, mainRect.yMin + 345, backgroundImage.width - 20, 50);
                GUI.Label(tooltipLabelRect, GUI.tooltip );

                GUI.enabled = GUIManager.Instance.GUIScreensEnabled;
            }

        }
        GUI.color = oldColor;
        GUI.skin = skinTemp;
	}

    /// <summary>
    /// Counts every MachineObject in the scene by type, skipping those locked for editing, and
    /// joins the results as "Type,count" pairs separated by semicolons; two conveyors alone give
    /// "Conveyor,2". Pair order follows the dictionary's enumeration.
    /// </summary>
    public string SaveString
    {
        get
        {
            string saveString = "";
            Dictionary<MachineObjectFactory.MachineObjectType, int> objectCountDictionary = new Dictionary<MachineObjectFactory.MachineObjectType, int>();
            foreach (MachineObject mo in FindObjectsOfType(typeof(MachineObject)))
            {
                if (mo.LockedForEditing == true)
                {
                    continue;
                }

                if (objectCountDictionary.ContainsKey(mo.MachineObjectType))
                {
                    objectCountDictionary[mo.MachineObjectType]++;
                }
                else
                {
                    objectCountDictionary.Add(mo.MachineObjectType, 1);
                }
            }

            foreach (MachineObjectFactory.MachineObjectType objectType in objectCountDictionary.Keys)
            {
                saveString += objectType.ToString() + "," + objectCountDictionary[objectType].ToString() + ";";
            }

            // Drops the trailing semicolon; when no objects were counted, the result stays empty.
            if (saveString.Length > 0)
            {
                saveString = saveString.Substring(0, saveString.Length - 1);
            }
            return saveString;
        }
    }

    /// <summary>
    /// Builds the save text from item stock instead; items with empty SaveString text, meaning zero
    /// or unlimited stock, contribute nothing.
    /// </summary>
    public string SaveStringOld
    {
        get 
        {
            string saveString = "";

            foreach (InventoryItem ii in invectoryItems)
            {
                if (ii.SaveString != "")
                {
                    saveString += ii.SaveString + ";";
                }
            }

            // With nothing appended, Substring(0, -1) throws, and the catch turns that case into
            // an empty result.
            try
            {
                // get rid of the last ";"
                return saveString.Substring(0, saveString.Length - 1);
            }
            catch
            {

            }
            return "";
        }

    }

	/// <summary>
	/// The conveyor flag is set on GameManager before the object is created, and the item itself is
	/// passed to the factory along with its type.
	/// </summary>
	void ButtonClicked( InventoryItem ii) 
    {
        if (ii.Item == MachineObjectFactory.MachineObjectType.Conveyor)
        {
            GameManager.Instance.ConveyorBeltSelected = true;
        }

        GameManager.Instance.MachineObjectFactory.CreateEditableMachineObject(ii.Item, ii, 0);
	}

    /// <summary>
    /// True when at least one item has positive stock; unlimited items (-1) do not count.
    /// </summary>
    public bool AreThereInventoryItemsLeft
    {
        get 
        {
            bool itemsLeft = false;

            foreach (InventoryItem inventoryItem in invectoryItems)
            {
                if (inventoryItem.NumberInStock > 0)
                {
                    itemsLeft = true;
                }
            }
            return itemsLeft;
        }
    
    }
}
