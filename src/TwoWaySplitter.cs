/*
 * Replaces each received block with one a size smaller and the same colour: large becomes medium
 * and medium becomes small, wrapped or not, with the wrapping dropped. The request goes out at
 * once via BroadcastMessage, and the ShapeData is destroyed straight after, so receivers must use
 * it during the call. Small blocks and other types are destroyed with no replacement.
 */
using UnityEngine;

public class TwoWaySplitter : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void BlockRevieved(Block block)
	{
		// ShapeType and MaterialColor are still read after DestroyMe, so they must stay valid
		// after it is called.
		block.DestroyMe();
		if(block.ShapeType == ShapeCreator.ShapeTypes.MediumCube)
		{
			
			ShapeData sDat = (ScriptableObject.CreateInstance("ShapeData") as ShapeData);
			
			sDat.ShapeType = ShapeCreator.ShapeTypes.SmallCube;
			sDat.Color = block.MaterialColor;
			BroadcastMessage("CreateObject",sDat);
			Destroy(sDat);
		}
		if(block.ShapeType == ShapeCreator.ShapeTypes.MediumCubeWrapped)
		{
			
			ShapeData sDat = (ScriptableObject.CreateInstance("ShapeData") as ShapeData);
			
			sDat.ShapeType = ShapeCreator.ShapeTypes.SmallCube;
			sDat.Color = block.MaterialColor;
			BroadcastMessage("CreateObject",sDat);
			Destroy(sDat);
		}
		if(block.ShapeType == ShapeCreator.ShapeTypes.LargeCube)
		{
			
			ShapeData sDat = (ScriptableObject.CreateInstance("ShapeData") as ShapeData);
			
			sDat.ShapeType = ShapeCreator.ShapeTypes.MediumCube;
			sDat.Color = block.MaterialColor;
			BroadcastMessage("CreateObject",sDat);
			Destroy(sDat);
			
		}
		if(block.ShapeType == ShapeCreator.ShapeTypes.LargeCubeWrapped)
		{
			
			ShapeData sDat = (ScriptableObject.CreateInstance("ShapeData") as ShapeData);
			
			sDat.ShapeType = ShapeCreator.ShapeTypes.MediumCube;
			sDat.Color = block.MaterialColor;
			BroadcastMessage("CreateObject",sDat);
			Destroy(sDat);
		}
	}
}
