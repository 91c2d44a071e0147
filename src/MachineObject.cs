using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// A placeable part that can be held, previewed on grid tiles, rotated, placed, selected, deleted
/// and locked.
/// </summary>
public class MachineObject : MonoBehaviour
{
    public enum MachineObjectState
    {
        Placed,
        Editing
    }
    
    public Vector3 OffSet;
    //The relative position of the  legal gridsectons
    public Vector2[] Mask;
    public float DisplayRotationOffset;

    /// <summary>
    /// The images are matched to Mask by index, so both arrays must be the same length and in the
    /// same order.
    /// </summary>
    public Texture2D[] GridImages;

    private bool placed;
    
    private ArrayList machineObjectRenderers;
    
    private bool hasPotentialPlacement;
    private GridSegment placementSegment;

    private MachineObjectState machineObjectState;

    private bool hightlightedForSelection;

    private MachineObjectFactory.MachineObjectType type;

    private InventoryItem inventoryItem;

    private int rotation;

    private bool locked;
    private bool lockedForLevelEditing;
    
    private bool simpleRotate;
    
    public bool Placed
    {
        get
        {
            return placed;
        }
    }

    public bool LockedForEditing
    {
        get
        {
            return lockedForLevelEditing;
        }
    }

    public bool Locked
    {
        get
        {
            return locked;
        }
        set
        {
            // Changing the lock always resets the look to normal first, whatever the new value.
            RenderNormal();
            locked = value;
        }
    }

    public InventoryItem InventoryItem
    {
        get
        {
            return inventoryItem;
        }
        set
        {
            inventoryItem = value;
        }
    }

    public MachineObjectFactory.MachineObjectType MachineObjectType
    {
        get
        {
            return type;
        }
        set
        {
            type = value;
        }
    }

    //Return the image (if any) for the x and y coordinates
    public Texture2D GetImageFromCoordinates(int x, int y)
    {
        int counter = 0;
        foreach (Vector2 v in Mask)
        {

            if (v.x == x && v.y == y)
            {
                // An image is returned only when a mask entry matches exactly, and null otherwise.
                return GridImages[counter];
            }
            counter++;
        }
        return null;
    }
    /// <summary>
    /// When we are rendering the shape in the machine object creator,
    /// displayed rotation does not match newly added rotation
    /// </summary>
    public Quaternion DisplayRotation
    {
        get
        {
            // The transform is rotated and restored, so the object's own rotation stays the same
            // after the read.
            transform.Rotate(0, DisplayRotationOffset, 0);//we undo the offset later
            Quaternion returnedRotation = transform.rotation;
            transform.Rotate(0, -DisplayRotationOffset, 0);
            return returnedRotation;
        }
    }

    void Start()
    {
        // Every object starts out being edited, so it follows the mouse until it is placed.
        machineObjectState = MachineObjectState.Editing;
        InitializeMeshRenderers();
    }

    private void InitializeMeshRenderers()
    {
        machineObjectRenderers = new ArrayList();

        foreach (MachineObjectRenderer mr in GetComponentsInChildren(typeof(MachineObjectRenderer)))
        {
            // Locked objects keep their visible look when renderers are gathered, while others
            // start invisible until they have a placement.
            if (!locked)
            {
                mr.RenderClear();
            }

            machineObjectRenderers.Add(mr);
        }
    }

    /// <summary>
    /// When the object is in the editing state this method
    /// checks whether left or right have been clicked by the user,
    /// when left clicked it becomes placed in the scene
    /// </summary>
    void Update()
    {
        // Cleared every frame, so a rotate request only applies within the frame in which it was
        // set.
        simpleRotate = false;
        if (machineObjectState == MachineObjectState.Editing && !locked)
        {
            UpdateEditable();
        }
        if (hightlightedForSelection && !GameManager.Instance.DisableSelection)
        {
            UpdateSelectable();
        }
    }


    /// <summary>
    /// Checks the mouse inputs, if a machine object is highlighted and it is clicked
    /// in select mode then the object is picked for editing
    /// </summary>
    private void UpdateSelectable()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            if (this.InventoryItem != null)
                Debug.Log(this.InventoryItem.NumberInStock);
            if(GameManager.Instance.StateManager.CurrentGameState== StateManager.GameState.Playing_LockObjects)
            {
               TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.RemoveMachineObjectSound); 
            }else
            {
                TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.RemoveMachineObjectSound);
            }
            GameManager.Instance.ObjectSelected = true;
            //If we are actually selecting an object
            if (GameManager.Instance.StateManager.CurrentGameState==StateManager.GameState.Playing_SelectObject)
            {

                // The object leaves its segment and becomes the held object, and what it held is
                // kept so that placing it again does not take more stock.
                machineObjectState = MachineObjectState.Editing;
                GameManager.Instance.MachineObjectFactory.CreateEditableMachineObjectFromObject(this);
                GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.Playing_EditingObject;

                hightlightedForSelection = false;
                placementSegment.MachineObjectRemoved();
                RenderTransparent();
                    BroadcastMessage("ObjectSelectedForEditing");

                //if the level is limited in machine parts then 
                //we set the editable objects inventory item
                //so that we can add this machine object back to stock
                //on completion.
                if(this.InventoryItem!=null)
                    GameManager.Instance.ItemInHold = this.InventoryItem;

            }
            if (GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_DeleteObject)
            {
                machineObjectState = MachineObjectState.Editing;
                GameManager.Instance.MachineObjectFactory.CreateEditableMachineObjectFromObject(this);

                hightlightedForSelection = false;
                placementSegment.MachineObjectRemoved();
                RenderTransparent();
                BroadcastMessage("ObjectSelectedForEditing");

                // Deleting reuses the edit path and marks the factory to remove the held object on
                // its next pass.
                GameManager.Instance.MachineObjectFactory.DeleteOnNextPass = true;
                TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.RemoveMachineObjectSound);
            }
            if(GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_LockObjects)
            {
                // Toggles the level-editing lock and shows the new state.
                if(lockedForLevelEditing)
                {
                    RenderNormal();
                    lockedForLevelEditing = false;
                }else
                {
                    RenderLocked();
                    lockedForLevelEditing = true;
                }
            }
        }
    }

    /// <summary>
    /// Checks whether the right mouse button has been clicked,
    /// if so we rotate the machine object
    /// State is that this machine object is currently being editted, by the user,
    /// by being held in the scene.
    /// </summary>
    private void UpdateEditable()
    {
        //Check mouse input
        if (Input.GetButtonDown("Fire2") && !GameManager.Instance.DisableRotation)
        {
            RotateRight(true);
        }
        if (Input.GetButtonDown("Fire1") && !GameManager.Instance.DisablePlacement)
        {
            PlaceObject();
        }
    }

    public void GrantPotentialPlacement(GridSegment segement)
    {
        RenderTransparent();
        // The first assignment is replaced right away by the offset position, which lifts the
        // object 0.5 above the tile.
        transform.position = segement.transform.position;
        transform.position = new Vector3(segement.transform.position.x + OffSet.x,
                                            segement.transform.position.y + OffSet.y+.5f,
                                            segement.transform.position.z + OffSet.z);
        hasPotentialPlacement = true;
        placementSegment = segement;//segment this machine object  is 

        // After a rotation the object is placed again straight away.
        if (simpleRotate)
        {
            simpleRotate = false;
            PlaceObject();
        }
    }
    /// <summary>
    /// Used for when this machine object has to be rendered in the scene
    /// even though it cannot be placed, this is used when the object has 
    /// been selected for editing. It is then placed in the scene for the time
    /// that the player is now manipulating it.
    /// </summary>
    public void ShowAsUnplacable(GridSegment segement)
    {
        RenderTransparent();
        transform.position = segement.transform.position;
        transform.position = new Vector3(segement.transform.position.x + OffSet.x,
                                            segement.transform.position.y + OffSet.y + .5f,
                                            segement.transform.position.z + OffSet.z);

    }

    /// <summary>
    /// For when we want to place and lock at creation
    /// </summary>
    public void PlaceAndLock()
    {
        // Locking is applied after placing, so the placement itself runs as for an unlocked
        // object.
        PlaceObject();
        locked = true;
        machineObjectState = MachineObjectState.Placed;
    }

    /// <summary>
    /// Just place no locking
    /// </summary>
    public void Place()
    {
        PlaceObject();
    }


    /// <summary>
    /// Puts the last placed object into the placed state, set its segment state
    /// adds score. Rotates the right way, managed the game FSM State.
    /// </summary>
    private void PlaceObject()
    {
        //If we can place this object then we should place it in the scene.
        if (placementSegment != null && hasPotentialPlacement)
        {
            Debug.Log(string.Format("x = {0}, y = {1} rot = {2}",placementSegment.X,placementSegment.Y,rotation));
             
            RenderNormal();
            // The object is set as the factory's held object just before the segment is told, and
            // cleared right after.
            GameManager.Instance.MachineObjectFactory.EditableMachineObject = this;
            placementSegment.MachineObjectPlaced();
            GameManager.Instance.MachineObjectFactory.NullifyEditableObject();
            machineObjectState = MachineObjectState.Placed;

            //if its a design mode
            if (GameManager.Instance.CurrentLevel.LevelData.ThisLevelType == LevelData.LevelType.LevelDesigner && this.InventoryItem!=null)
            {
                // In design levels each placement adds the item's cost to the money spent.
                GameManager.Instance.CurrentLevel.LevelData.CashSpent += (int)this.InventoryItem.Cost;
            }

            // We just placed this item, so we take one from its stock
            //if this object has a limited amount in the stock, and
            //we are not holding a Machine object (game object)
            // in the player hand.
            if(GameManager.Instance.ItemInHold==null)
            {
                if (this.InventoryItem != null)
                {
                    this.InventoryItem.RemoveOneFromStock();
                }
            }
            else
            {
                //if we are holding one of the player game objects in 
                //the hand then the placed object in a copy
                GameManager.Instance.ItemInHold = null;
            }

            placed = true;
            BroadcastMessage("ObjectPlaced");


            //The next bit is devide by whether we are placing a new object
            //in the scene or editting placed objects in the scene,
            //Because the game adjust states accordingly
            if (GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_PlacingObject)
            {
                TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.PlaceMachineObjectSound);
                //if we are player/paused adding objects to the scene 
                GameManager.Instance.ObjectPlaced = true;
                
                //If we dont have any more of this 'rSame' machine objects
                //then we should set the machine object factory to an empty
                //state, otherwise it will become stuck if it tries creating another instance
                if(inventoryItem != null && inventoryItem.HasStock)
                    GameManager.Instance.MachineObjectFactory.CreateEditableMachineObject(type,this.InventoryItem,rotation); 
                else
                    GameManager.Instance.StateManager.CurrentGameState=StateManager.GameState.Playing;
            }
            else if (GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_EditingObject)
            {
                //if we are player/paused editing objects (meaning we have finished editing it and want to place it)
                //this is just so that when you place an object back where it was from an edit state
                //the state is not set to placing.
                TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.PlaceMachineObjectSound);
                if (!GameManager.Instance.ForceMachineObjectToSetStateAsPlaying)
                {
                    GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.Playing_SelectObject;
                }
                else
                {
                    GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.Playing;
                    GameManager.Instance.ObjectPlaced = true;
                }
            }
        }
    }

    

    /// <summary>
    /// Tells the segment associated with this potential
    /// placing that we no longer have the object anymore
    /// </summary>
    public void RemovePotentialPlacement()
    {
        RenderClear();
        hasPotentialPlacement = false;
    }

    /// <summary>
    /// Renders the machine so that we can see it transparently
    /// it. It is not fully placed in the scene and hasnt been
    /// snapped to a grid yet.
    /// </summary>
    public void RenderTransparent()
    {
        if (machineObjectRenderers == null)
        {
            InitializeMeshRenderers();
        }

        foreach (MachineObjectRenderer m in machineObjectRenderers)
        {
            m.RenderTransparent();
        }
    }

    void RenderClear()
    {
        //The machine object renderers  might not be initialised yet,
        //this will still get called on start though.
        if (machineObjectRenderers == null)
        {
            InitializeMeshRenderers();
        }

        foreach (MachineObjectRenderer m in machineObjectRenderers)
        {
            m.RenderClear();
        }
    }

    public void RenderNormal()
    {
        //The machine object renderers  might not be initialised yet,
        //this will still get called on start though.
        if (machineObjectRenderers == null)
        {
            InitializeMeshRenderers();
        }

        foreach (MachineObjectRenderer m in machineObjectRenderers)
        {
            m.RenderNormal();
        }
    }

    public void RenderLocked()
    {
        if (machineObjectRenderers == null)
        {
            InitializeMeshRenderers();
        }

        foreach (MachineObjectRenderer m in machineObjectRenderers)
        {
            m.RenderLocked();
        }
    }
    public void RenderLockedHighlight()
    {
        if (machineObjectRenderers == null)
        {
            InitializeMeshRenderers();
        }

        foreach (MachineObjectRenderer m in machineObjectRenderers)
        {
            m.RenderLockedHighlight();
        }
    }

    private void RenderHighlight()
    {
        if (machineObjectRenderers == null)
        {
            InitializeMeshRenderers();
        }

        foreach (MachineObjectRenderer m in machineObjectRenderers)
        {
            m.RenderHighlight();
        }
    }

    /// <summary>
    /// Rotates the gameobject until it makes that rotattion angle.
    /// </summary>
    /// <param name="angle">Angle required: must be 0,90,180,270</param>
    public void RotateTo(int angle)
    {
        // Each turn is 90 degrees, so any angle that is not a multiple of 90 between 0 and 270
        // never ends this loop.
        while(angle!=rotation)
        {
            RotateRight(false);
        }
    }

    /// <summary>
    /// Used in the persist and load, so we dont play unecessary
    /// sound.
    /// </summary>
    /// <param name="playRotationSound"></param>
    public void RotateRight(bool playRotationSound)
    {

        float x = 0;
        float y = 0;
        // Each mask cell turns 90 degrees with (x, y) becoming (y, -x); for example (1, 0) becomes
        // (0, -1).
        for (int i = 0; i < Mask.Length; i++)
        {
            x = Mask[i].y;
            y = -Mask[i].x;

            Mask[i].x = x;
            Mask[i].y = y;
        }

        Vector3 originalIslandPosition = transform.position;
        // The object is rotated at the origin and then moved back, so the turn does not move its
        // position.
        transform.position = new Vector3(0, 0, 0);  
        transform.Rotate(0, 90, 0, Space.World);

        //World space required, to stop the moving effect that wiggles the rotation and position slightly
        transform.position = originalIslandPosition;
        
        //If we are currently already highlighting a segment
        //then we need to notify it that this object is about to be 
        //placed when we look at it.
        if (placementSegment != null && hasPotentialPlacement)
        {
            // A hovered segment is told so it can check the placement again for the new footprint.
            placementSegment.MachineObjectRotated();
        }
        rotation += 90;
        if (rotation == 360)
        {
            rotation = 0;
        }

        // Records that a conveyor has reached 180 degrees.
        if(rotation==180 && type ==MachineObjectFactory.MachineObjectType.Conveyor)
        {
            GameManager.Instance.ConveyorRotatedTo180 = true;
        }

        if(GameManager.Instance.StateManager.CurrentGameState==StateManager.GameState.Playing_EditingObject 
            ||GameManager.Instance.StateManager.CurrentGameState==StateManager.GameState.Playing_PlacingObject)
        {
            if(playRotationSound)
            {
                TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.RotateMachineObject);
            }
            
        }
    }

    /// <summary>
    /// Deletes all references to this machine object and destroys it.
    /// </summary>
    public void DestroyMe()
    {
        bool nullifyNow = false;
        // With nothing held, this object is held for a moment so that the segment frees the cells
        // for it.
        if (GameManager.Instance.MachineObjectFactory.EditableMachineObject == null)
        {
            nullifyNow = true;
            GameManager.Instance.MachineObjectFactory.EditableMachineObject = this;
        }

        //Tell the segment that it no longer owns this editable object
        //but only if it had a segment in the first place.
        if (placementSegment != null)
        {
            placementSegment.MachineObjectDeleted();
        }
        
        // if our editable game object is 'this' and we are deleting the object, then
        //we must be editting the object, we should nullify this reference to the
        //object so that we deleting stuff 'too' damn good ;)
        if (nullifyNow)
        {
            GameManager.Instance.MachineObjectFactory.EditableMachineObject = null;
        }

        // Only placed objects give their stock back, so removing an object that was never placed
        // adds nothing.
        if(placed && this.InventoryItem!=null)
            this.InventoryItem.AddOneToStock();
        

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
            // The new layer is passed to child boxes so that their raycast layer matches.
            BroadcastMessage("LayerChanged", value);

        }

    }
    public void MouseEnteredBox(MachineObjectBox box)
    {
        if (GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_SelectObject ||
                GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_DeleteObject
            || GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_LockObjects)
        {
           // Locked objects never highlight or become selectable.
           if (!locked)
           {
               if (!lockedForLevelEditing)
               {
                   RenderHighlight();
               }
               else
               {
                   RenderLockedHighlight();
               }
                hightlightedForSelection = true;
            }
        }
    }

    public void MouseLeftBox(MachineObjectBox box)
    {
        if (!locked)
        {
            if (GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_SelectObject ||
            GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_DeleteObject
            || GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_LockObjects)
            {
                if (!lockedForLevelEditing)
                {
                    RenderNormal();
                }
                else
                {
                    RenderLocked();
                }

                hightlightedForSelection = false;
            }
        }


     }
    
    /// <summary>
    /// Gets a string value with the relative type, 
    /// rotation and GridSegment X and Y  co-ords,
    /// used to save levels and load levels.
    /// </summary>
    public string SaveString
    {
        get
        {
            string result = "";

            result += System.Enum.GetName(typeof(MachineObjectFactory.MachineObjectType), type) + ",";
            result += rotation.ToString() + ",";
            // Needs a placement segment; the format is type name, rotation, X and Y separated by
            // commas.
            result += placementSegment.X.ToString() + ",";
            result += placementSegment.Y.ToString();

            return result;
        }
    }
}
