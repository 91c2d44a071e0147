/*
 * Holds the single machine part the player is currently placing or editing, kept in
 * editableMachineObject. CreateEditableMachineObject clones a prefab from GameObjects.Instance,
 * chosen by MachineObjectType, and stamps the clone with its inventory item, type and rotation.
 * CreateEditableMachineObjectFromObject adopts an existing part instead. Removal can be deferred:
 * setting DeleteOnNextPass and later calling CheckForDeletions destroys the part once and clears
 * the flag, while NullifyEditableObject drops the reference without destroying anything.
 */
using UnityEngine;


public class MachineObjectFactory : ScriptableObject
{
    #region Enums
	/// <summary>
	/// Chooses which prefab CreateEditableMachineObject clones, and is written back onto the
	/// created part as its MachineObjectType.
	/// </summary>
	public enum MachineObjectType
	{
		MediumDispensor,
		Conveyor,
		ConveyorLeft,
		ConveyorRight,
		Dumper,
		TwoWaySplitter,
		RedSprayer,
		GreenSprayer,
		BlueSprayer,
		Combiner,
		Lift,
		TwoWayConveyor,
		Trampolene,
		Cannon,
		Wrapper,
        Teleport,
        BossatronPathPiece
	}
	#endregion
	
    #region Fields
	MachineObject	editableMachineObject;
	/// <summary>
	/// Set through DeleteOnNextPass and consumed by CheckForDeletions, which resets it to false
	/// after destroying, so one request destroys at most once.
	/// </summary>
	bool			deleteOnNextPass;
	#endregion
	
	public bool DeleteOnNextPass	{ set{ deleteOnNextPass = value; } }
	
	public void CheckForDeletions()
	{
		if(deleteOnNextPass == true)
		{
			DestroyEditableItems();
			deleteOnNextPass = false;
		}
	}
	
	public MachineObject EditableMachineObject { get{ return editableMachineObject; } set{ editableMachineObject = value; } }
	
	/// <summary>
	/// Overwrites the editableMachineObject reference with the new clone without destroying
	/// whatever it held before. The inventory item and type are set first, then angle is passed
	/// unchanged to RotateTo.
	/// </summary>
	public void CreateEditableMachineObject(MachineObjectType objectType, InventoryItem inventoryItem, int angle)
	{
		Transform clonedObject = null;
		
		switch(objectType)
		{
		case MachineObjectType.MediumDispensor:
			clonedObject = (Transform)Instantiate(GameObjects.Instance.Dispensor.transform, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
			break;
			
		case MachineObjectType.Conveyor:
			clonedObject = (Transform)Instantiate(GameObjects.Instance.StraightConveyorBelt.transform, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
			break;
			
		// ConveyorLeft and ConveyorRight clone nothing, so clonedObject stays null for them.
		case MachineObjectType.ConveyorLeft:
			break;
			
		case MachineObjectType.ConveyorRight:
			break;
			
		case MachineObjectType.Dumper:
			clonedObject = (Transform)Instantiate(GameObjects.Instance.Dumper.transform, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
			break;
			
		case MachineObjectType.TwoWaySplitter:
			clonedObject = (Transform)Instantiate(GameObjects.Instance.TwoWaySplitter.transform, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
			break;
			
		case MachineObjectType.RedSprayer:
			clonedObject = (Transform)Instantiate(GameObjects.Instance.RedSprayer.transform, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
			break;
			
		case MachineObjectType.BlueSprayer:
			clonedObject = (Transform)Instantiate(GameObjects.Instance.BlueSprayer.transform, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
			break;
			
		case MachineObjectType.GreenSprayer:
			clonedObject = (Transform)Instantiate(GameObjects.Instance.GreenSprayer.transform, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
			break;
			
		case MachineObjectType.Combiner:
			clonedObject = (Transform)Instantiate(GameObjects.Instance.Combiner.transform, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
			break;
			
		case MachineObjectType.Lift:
			clonedObject = (Transform)Instantiate(GameObjects.Instance.Lift.transform, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
			break;
			
		case MachineObjectType.TwoWayConveyor:
			clonedObject = (Transform)Instantiate(GameObjects.Instance.TwoWayConveyor.transform, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
			break;
		
		case MachineObjectType.Trampolene:
			clonedObject = (Transform)Instantiate(GameObjects.Instance.Trampolene.transform, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
			break;
		
		case MachineObjectType.Cannon:
			clonedObject = (Transform)Instantiate(GameObjects.Instance.Cannon.transform, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
			break;
		
		case MachineObjectType.Wrapper:
			clonedObject = (Transform)Instantiate(GameObjects.Instance.Wrapper.transform, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
			break;
            
        case MachineObjectType.Teleport:
            clonedObject = (Transform)Instantiate(GameObjects.Instance.Teleport.transform, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
            break;
            
        case MachineObjectType.BossatronPathPiece:
            {
                clonedObject = (Transform)Instantiate(GameObjects.Instance.BossatronPath.transform, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
            }
            break;
	
		// Only a value outside the declared enum reaches here. It leaves clonedObject null, so the
		// null check below logs a second message and returns.
		default:
			DebugHelper.Log("MachineObjectFactory.CreateEditableMachineObject - default reached");
			break;
		}
		
		// With nothing cloned there is no new part, so the editable object stays as it was.
		if(null == clonedObject)
		{
			DebugHelper.Log("MachineObjectFactory.CreateEditableMachineObject - t = null object");
			return;
		}
		
		// The clone's MachineObject component becomes the editable part. The clone itself was
		// placed at the world origin and is rotated only after its fields are set.
		editableMachineObject = clonedObject.GetComponent(typeof(MachineObject)) as MachineObject;
		editableMachineObject.InventoryItem = inventoryItem;
		editableMachineObject.MachineObjectType = objectType;
		editableMachineObject.RotateTo(angle);
	}
	
	/// <summary>
	/// Adopts an existing part as it is: no clone is made, and its inventory item, type and
	/// rotation are left untouched.
	/// </summary>
	public void CreateEditableMachineObjectFromObject(MachineObject objectToCreateFrom)
	{
		editableMachineObject = objectToCreateFrom;
	}
	
	/// <summary>
	/// Destroys through the part's own DestroyMe but keeps the reference. editableMachineObject
	/// still points at that part until NullifyEditableObject or a new create replaces it.
	/// </summary>
	public void DestroyEditableItems()
	{
		if(null != editableMachineObject)
		{
			editableMachineObject.DestroyMe();
		}
	}
	
	/// <summary>
	/// Forgets the part without destroying it; a later DestroyEditableItems or CheckForDeletions
	/// then does nothing.
	/// </summary>
	public void NullifyEditableObject()
	{
		editableMachineObject = null;
	}
}
