/*
 * Takes in a block, records its colour and shape, destroys it, and 0.2 seconds of running time
 * later broadcasts CreateObject to recreate that shape. While a transfer is pending it shows three
 * lines: between its two teleport points, from the entry point to the received block, and from the
 * exit point to the creator point. Start matches child LineRenderHelper and InfoPoint components
 * by index 0 to 2. Update hides the lines once the shape is made or play stops.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour {
	
	
	bool createBlock;
	float timer;
	ShapeData nextShape;
	
	LineRenderHelper connectionLine;
	LineRenderHelper startLine;
	LineRenderHelper endLine;
	
	InfoPoint tele1Start;
	InfoPoint tele1End;
	InfoPoint shapeCreatorPoint;
	
	// Use this for initialization
	void Start () {
		// Each index 0 to 2 must exist among the children, or the Show assignments below hit null
		// references.
		LineRenderHelper[] lines = GetComponentsInChildren<LineRenderHelper>();
		foreach(LineRenderHelper l in lines){
			if(l.index == 0) connectionLine = l;
			if(l.index == 1) startLine = l;
			if(l.index == 2) endLine = l;
		}
		
		InfoPoint[] infoPs = GetComponentsInChildren<InfoPoint>();
		foreach(InfoPoint pnt in infoPs){
			if(pnt.index == 0) tele1Start = pnt;
			if(pnt.index == 1) tele1End = pnt;
			if(pnt.index == 2) shapeCreatorPoint = pnt;
		}
		
		connectionLine.Show = false;
		startLine.Show = false;
		endLine.Show = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_Running) {
			if(createBlock)
			{
				timer += Time.deltaTime;
				if(timer > 0.2f){
					createBlock = false;
					CreateTheShape();
					if(connectionLine.Show) connectionLine.Show = false;
					if(startLine.Show) startLine.Show =false;
					if(endLine.Show) endLine.Show = false;
				}
			}		
		} else {
			// Stopping play cancels a pending shape; nextShape is kept and replaced when the next
			// block arrives.
			createBlock = false;
			if(connectionLine.Show) connectionLine.Show = false;
			if(startLine.Show) startLine.Show =false;
			if(endLine.Show) endLine.Show = false;
		}
	}
	void CreateTheShape()
	{
		BroadcastMessage("CreateObject",nextShape);
	}
	
	public void BlockRevieved(Block blc)
	{
		// A second block before creation replaces the pending shape, so only the latest block is
		// recreated and the timer restarts at 0.
		if(nextShape != null) Destroy(nextShape);
		nextShape = (ScriptableObject.CreateInstance("ShapeData") as ShapeData);
		nextShape.Color = blc.MaterialColor;
		nextShape.ShapeType = blc.ShapeType;
		
		blc.DestroyMe();
		timer = 0;
		createBlock = true;
		
		// Lines already shown keep their first positions, so a block arriving during a pending
		// transfer does not move the start line.
		if(!connectionLine.Show){
			connectionLine.Show = true;
			connectionLine.SetPositions(tele1Start.transform.position,tele1End.transform.position);
		}
		
		if(!startLine.Show) {
			startLine.Show = true;
			startLine.SetPositions(tele1Start.transform.position,blc.transform.position);
		}
		
		if(!endLine.Show) {
			endLine.Show = true;
			endLine.SetPositions(tele1End.transform.position,shapeCreatorPoint.transform.position);
		}
	}
}
