/*
 * Turns each received block into the wrapped version of the same size and colour, marked to
 * explode with force 9.5. The new block is created 0.5 seconds of running time later by
 * broadcasting CreateObject. Blocks that are already wrapped keep their type. A second block
 * before creation replaces the pending one, and leaving the running state cancels it.
 */
using UnityEngine;

public class Wrapper : MonoBehaviour {
	
	
	 bool createBlock;
	 float timer;
	 ShapeData nextShape;
	
	// Update is called once per frame
	void Update () {
		if(GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_Running) {
			if(createBlock)
			{
				timer += Time.deltaTime;
				if(timer > 0.5f){
					createBlock = false;
					CreateTheShape();
				}
			}		
		} else {
			createBlock = false;
		}
	}
	void CreateTheShape()
	{
		BroadcastMessage("CreateObject",nextShape);
	}
	
	public void BlockRevieved(Block blc)
	{
		if(nextShape != null) Destroy(nextShape);
		nextShape = (ScriptableObject.CreateInstance("ShapeData") as ShapeData);
		nextShape.Color = blc.MaterialColor;
		nextShape.explode = true;
		nextShape.explosionForce = 9.5f;
		// Types outside the six listed leave ShapeType as ShapeData initialises it.
		switch(blc.ShapeType){
		case ShapeCreator.ShapeTypes.LargeCube: nextShape.ShapeType = ShapeCreator.ShapeTypes.LargeCubeWrapped;
			break;
		case ShapeCreator.ShapeTypes.MediumCube:nextShape.ShapeType = ShapeCreator.ShapeTypes.MediumCubeWrapped;
			break;
		case ShapeCreator.ShapeTypes.SmallCube:nextShape.ShapeType = ShapeCreator.ShapeTypes.SmallCubeWrapped;
			break;
		case ShapeCreator.ShapeTypes.LargeCubeWrapped:nextShape.ShapeType = ShapeCreator.ShapeTypes.LargeCubeWrapped;
			break;
		case ShapeCreator.ShapeTypes.MediumCubeWrapped:nextShape.ShapeType = ShapeCreator.ShapeTypes.MediumCubeWrapped;
			break;
		case ShapeCreator.ShapeTypes.SmallCubeWrapped:nextShape.ShapeType = ShapeCreator.ShapeTypes.SmallCubeWrapped;
			break;
		}
		
		blc.DestroyMe();
		timer = 0;
		createBlock = true;
	}
}
