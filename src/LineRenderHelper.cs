/*
 * Draws a jittering straight line between two points through a LineRenderer on the same object.
 * SetPositions splits the segment into evenly spaced points and stores them. While the renderer is
 * enabled, Update sends them again each frame with the interior points randomly offset and both
 * ends fixed.
 */
using UnityEngine;
using System.Collections;

public class LineRenderHelper : MonoBehaviour
{
	public int numberOfPositionsInLineRenderer;
	public int index;
	
	private Vector3 startPos;
	private Vector3 endPos;
	
	private ArrayList lineArray = new ArrayList();
	
	private LineRenderer lineRenderer;
	
	// Use this for initialization
	void Start () 
	{
		this.lineRenderer = gameObject.GetComponent(typeof(LineRenderer)) as LineRenderer;
		
		if(lineRenderer == null)
		{
			Debug.LogError("There is no line renderer for the LineRenderHelper to use!");	
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(lineRenderer != null && lineRenderer.enabled)
		{
			UpdatePositions();
		}
	}
	
	public bool Show
	{
		get
		{
			return lineRenderer.enabled;
		}
		
		set{
			// Fetches the renderer here as well, so Show works even before Start has run.
			lineRenderer = gameObject.GetComponent(typeof(LineRenderer)) as LineRenderer;
			
			this.lineRenderer.enabled = value;
		}
	}
	
	private void UpdatePositions()
	{
		int i = 0;
		
		foreach(Vector3 pos in lineArray)
		{
			Vector3 newPos = pos;
			
			if(i > 0 && i < numberOfPositionsInLineRenderer-1)
			{
				newPos.x += Random.Range(-0.1f, 0.1f);
				newPos.y += Random.Range(-0.1f, 0.1f);
				newPos.z += Random.Range(-0.1f, 0.1f);
			}
			
			lineRenderer.SetPosition(i, newPos);
			
			i++;
		}
	}
	
	public void SetPositions(Vector3 start, Vector3 end)
	{
		startPos = start;
		endPos = end;
	
		int j = 0;
		
		Vector3 moveBy = endPos - startPos;

		// Spacing is the span divided into numberOfPositionsInLineRenderer - 1 steps. From (0,0,0)
		// to (4,0,0) with 5 positions, the step is 1 and the points sit at x = 0, 1, 2, 3, 4. At
		// least two positions are needed.
		float xMovement = moveBy.x / (numberOfPositionsInLineRenderer - 1);
		float yMovement = moveBy.y / (numberOfPositionsInLineRenderer - 1);
		float zMovement = moveBy.z / (numberOfPositionsInLineRenderer - 1);
		
		this.lineArray.Clear();
		
		Vector3 thePos = startPos;
		
		for(int i = 0; i < numberOfPositionsInLineRenderer; i++)
		{
			lineArray.Add(thePos);
			
			thePos.x += xMovement;
			thePos.y += yMovement;
			thePos.z += zMovement;

			j++;
		}
		
		UpdatePositions();
	}

}
