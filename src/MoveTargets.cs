/*
 * Gives a RailsMover the next point from targets on each call, then sends ArrivedAtTarget upwards
 * once all points are used.
 */
using UnityEngine;

public class MoveTargets : MonoBehaviour 
{
	int index = 0;
	
	public Vector3[] targets;
	
	public void SendNextTarget(RailsMover mover)
	{
		if(index < targets.Length)
		{
			mover.Target = targets[index];
			index++;
		}
		else
		{
			this.SendMessageUpwards("ArrivedAtTarget");
		}
	}
}
