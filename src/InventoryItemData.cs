/// <summary>
/// How many of one machine type a level puts in the inventory; -1 means endless.
/// </summary>
public class InventoryItemData
{
	public MachineObjectFactory.MachineObjectType machineType;
	public int numberInStock;
}
