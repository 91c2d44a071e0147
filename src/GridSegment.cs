/*
 * One cell of a PlayGrid. It stores its X, Y and Z coordinates and whether it is occupied, colors
 * itself as hover feedback, and turns clicks into raise or lower requests on its parent PlayGrid
 * depending on the game state. While a machine object is held, its mouse events go to
 * PlayGrid.MouseOver and MouseExit so the grid can preview placement, and MachineObject reports
 * back through MachineObjectPlaced, Removed and Deleted. A Z of -1 marks a faux-invisible cell
 * drawn grey. Start and ResetColor both run Initialize, which fetches the renderer and base color.
 */
using UnityEngine;

public class GridSegment : MonoBehaviour
{
    private bool playable=true;
    private Renderer myRenderer;
    private Color baseColor;
    private int x;
    private int y;
    private int z;
    PlayGrid parentPlayGrid;

    private bool inUse;
    private bool highlighted;
	
    /// <summary>
    /// MakeFauxInvisible sets this together with Z = -1, and only a raise click clears it. While it
    /// is set, ResetColor keeps the cell grey, and both lower mode and placement previews ignore
    /// the cell.
    /// </summary>
    private bool fauxInvisible;

    private bool initialized;

    public Texture2D StandardTexture;
    public Texture2D UpTexture;


    public Color BaseColor
    {
        get { return baseColor; }
        set { baseColor = value; }
    }

    //Keeps track of any segements that have a machineObject that is occupying it
    public bool InUse
    {
        get
        {
            return inUse;
        }
        set
        {
            inUse = value;

            //make sure its raycastable when we are not using it
            if (inUse)
            {
                // Layer 2 is Unity's built-in Ignore Raycast layer, so an occupied cell stops
                // receiving OnMouse events.
                gameObject.layer = 2;
            }
            else
            {
                gameObject.layer = 0;
            }
        }
    }
    public bool Playable
    {
        get
        {
            return playable;
        }
        set
        {
            playable = value;
        }
    }
    public int X
    {
        get
        {
            return x;
        }
        set
        {
            x = value;
        }
    }
    public int Y
    {
        get
        {
            return y;
        }
        set
        {
            y = value;
        }
    }
    public int Z
    {
        get
        {
            return z;
        }
        set
        {
            z = value;
        }
    }
    
    public  PlayGrid ParentPlayGrid
    {
        get
        {
            return parentPlayGrid;
        }
        set
        {
            parentPlayGrid = value;
        }
    }


    void Start()
    {
        Initialize();
    }

    void Initialize()
    {
        // The guard makes the lazy call from ResetColor and the call from Start fetch the renderer
        // and base color only once.
        if (!initialized)
        {
            myRenderer = GetComponentInChildren(typeof(Renderer)) as Renderer;
            baseColor = myRenderer.material.color;
            myRenderer.material.color = baseColor;
            initialized = true;
        }
    }
    

    void Update()
    {
        // Only OnMouseEnter sets highlighted, so a click counts only on a cell under the cursor
        // that passed the state checks there.
        if (highlighted && Input.GetButtonDown("Fire1"))
        {

            if (GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_RaiseBlocks)
            {
                // Raising a faux-invisible cell just restores it to Z 0 without asking the
                // PlayGrid; a cell at any other height is passed to RaiseBlock.
                if (Z == -1)
                {
                    fauxInvisible = false;
                    Z = 0;
                }
                else
                {
                    parentPlayGrid.RaiseBlock(this);
                    ResetColor();
                    highlighted = false;
                }

            }
            if (GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_LowerBlocks)
            {
                // Lowering runs the other way: a cell at Z 0 becomes faux-invisible (Z -1, grey),
                // and higher cells go through PlayGrid.LowerBlock. A faux-invisible cell is never
                // lowered further, because OnMouseEnter won't highlight it in this state.
                if (Z == 0)
                {
                    MakeFauxInvisible();
                }
                else
                {
                    parentPlayGrid.LowerBlock(this);
                    highlighted = false;
                }

            }
        }
    }

    public void MakeFauxInvisible()
    {
        Z = -1;
        fauxInvisible = true;
        MarkAsInvisible();
        highlighted = false;
    }

    void OnMouseEnter()
    {
        // The placement preview applies only while a machine object is held; OnMouseOver repeats
        // the call each frame the cursor stays.
        if(GameManager.Instance.MachineObjectFactory.EditableMachineObject!=null && Playable && !fauxInvisible)
        {
            parentPlayGrid.MouseOver(this,true);
        }

        // In raise mode faux-invisible cells can still be highlighted, which is how a click can
        // restore them; lower mode leaves them out.
        if (!inUse && playable && GameManager.Instance.StateManager.CurrentGameState==StateManager.GameState.Playing_RaiseBlocks)
        {
            MarkAsChangable();
            highlighted = true;
        }
        
        if (!inUse && playable &&!fauxInvisible && GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_LowerBlocks)
        {
            MarkAsChangable();
            highlighted = true;
        }
    }

    void OnMouseOver()
    {
        if (GameManager.Instance.MachineObjectFactory.EditableMachineObject != null && Playable && !fauxInvisible)
        {
            parentPlayGrid.MouseOver(this,true);
        }
    }

    void OnMouseExit()
    {

        // Unlike enter and over, exit is forwarded even for faux-invisible cells.
        if (GameManager.Instance.MachineObjectFactory.EditableMachineObject != null && Playable)
        {
            parentPlayGrid.MouseExit(this);
        }

        if (!inUse && playable && GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_RaiseBlocks)
        {
            ResetColor();
            highlighted = false;
        }

        if (!inUse && playable && !fauxInvisible && GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_LowerBlocks)
        {
            ResetColor();
            highlighted = false;
        }
    }

    /// <summary>
    /// Always returns 0. A faux-invisible cell is repainted grey instead of its base color, and the
    /// standard texture replaces any mask image set by MarkAsSelected.
    /// </summary>
    public int ResetColor()
    {
        if (!initialized)
        {
            Initialize();
        }
        if (fauxInvisible)
        {
            MarkAsInvisible();
            return 0;
        }

        if (myRenderer == null)
        {
            myRenderer = GetComponentInChildren(typeof(Renderer)) as Renderer;
        }

        myRenderer.material.color = baseColor;

        if(StandardTexture!=null)
              myRenderer.material.mainTexture = StandardTexture;

        return 0;
    }

    public void MarkAsChangable()
    {
        myRenderer.material.color = Color.green;
    }

    public void MarkAsInvisible()
    {
        myRenderer.material.color = Color.grey;
    }

    public void MarkAsSelected(GridSegment selectedSegment)
    {
        // Offset of this cell from the hovered one, with x negated for the mask lookup. For
        // example, this cell at (3,5) and the hovered cell at (2,5) give x 1 and y 0, so the image
        // for mask entry (-1,0) is used. A null image leaves the current texture in place.
        int x =  X - selectedSegment.X;
        int y = Y - selectedSegment.Y;
        if (GameManager.Instance.MachineObjectFactory.EditableMachineObject != null)
        {
            Texture2D tempTexture = GameManager.Instance.MachineObjectFactory.EditableMachineObject.GetImageFromCoordinates(-x, y);

            myRenderer.material.color = Color.green;
            
            if(tempTexture != null)
                myRenderer.material.mainTexture = tempTexture;

            // Turns the cell to the held object's display rotation so the image lines up with the
            // object.
            transform.rotation = GameManager.Instance.MachineObjectFactory.EditableMachineObject.DisplayRotation;
        }
    }

    public void MarkAsCannotPlaceObject()
    {
        myRenderer.material.color = Color.red;
        myRenderer.material.mainTexture = StandardTexture;
    }

    //Whenever the machine object is spun the gridSegment has to think
    //to determin what that means, if the segment is currently being highlighted.
    public void MachineObjectRotated()
    {
        parentPlayGrid.MouseOver(this,true);
    }

    public void MachineObjectPlaced()
    {
        parentPlayGrid.MachineObjectPlaced(this);
    }

    /// <summary>
    /// Removed and Deleted differ only in the flag passed to PlayGrid.MachineObjectRemoved.
    /// MachineObject sends Removed when an object is picked up for editing, and Deleted from its
    /// DestroyMe.
    /// </summary>
    public void MachineObjectRemoved()
    {
        parentPlayGrid.MachineObjectRemoved(this,true);
    }

    public void MachineObjectDeleted()
    {
        parentPlayGrid.MachineObjectRemoved(this,false);
    }

    public void DestroyMe()
    {
        Destroy(this.gameObject);
    }

    public int Layer
    {
        get
        {
            return this.gameObject.layer;
        }
        set
        {
            this.gameObject.layer = value;
        }
    }

    /// <summary>
    /// Also updates baseColor, so later ResetColor calls keep this color.
    /// </summary>
    public void SetColor(Color col)
    {
        myRenderer.material.color = col;
        baseColor = col;
    }
}
