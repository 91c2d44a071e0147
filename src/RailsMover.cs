/*
 * Drives an object along a series of points. With no target it asks its parents for one through
 * SendNextTarget; with a target it first turns about the Y axis toward it, then moves forward.
 * Movement happens only on frames where Turn reports the heading aligned, and nothing happens in
 * the two paused states. Arriving snaps the object onto the point and clears hasTarget, so the
 * next frame requests the following target.
 */
using UnityEngine;

public class RailsMover : MonoBehaviour
{
	private Vector3 target;
	
	public float rotationSpeed = 5.0f;
	public float forwardSpeed = 5.0f;
	
	private bool hasTarget = false;
	private bool facingTarget = false;
	
	public bool alive = true;
	
	public Vector3 Target
	{
		get
		{
			return this.target;
		}
		
		set
		{
			this.target = value;
			this.hasTarget = true;
		}
	}
	
	// Use this for initialization
	void Start () 
	{

	}
	
	private void MakeNotAlive()
	{
		this.alive = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameManager.Instance.StateManager.CurrentGameState != StateManager.GameState.Paused_ShowObjectives && GameManager.Instance.StateManager.CurrentGameState != StateManager.GameState.Paused)
		{
			if(!hasTarget)
			{
				this.SendMessageUpwards("SendNextTarget", this);
			}
			else if(alive)
			{
				facingTarget = false;
				Turn();
			
				if(facingTarget)
				{
					Move();
				}
			}
		}
	}
	
	void Turn()
	{
		// Atan2 of the x offset over the z offset gives the heading in degrees, measured from +Z
		// toward +X to match eulerAngles.y.
		float actualTarget = Mathf.Atan2((target.x - this.transform.position.x), (target.z - this.transform.position.z)) * Mathf.Rad2Deg;
		
		// Maps negative headings into the 0 to 360 range of eulerAngles.y.
		if(actualTarget < 0.0f) actualTarget += 360.0f;
		
		float currentRot = this.transform.eulerAngles.y;
		
		// Rotation moves numerically toward the target within 0 to 360 at rotationSpeed degrees
		// per second, and snaps to the heading once it would pass it. Going from 350 to 10, it
		// therefore decreases through 180.
		if(actualTarget < currentRot)
		{
			currentRot -= Time.deltaTime * rotationSpeed;
			
			if(actualTarget > currentRot)
			{
				currentRot = actualTarget;
				facingTarget = true;
			}
			
			this.transform.eulerAngles = new Vector3(0.0f, currentRot, 0.0f);
		}
		else if (actualTarget > currentRot)
		{
			currentRot += Time.deltaTime * rotationSpeed;
			
			if(actualTarget < currentRot)
			{
				currentRot = actualTarget;
				facingTarget = true;
			}
			
			this.transform.eulerAngles = new Vector3(0.0f, currentRot, 0.0f);
		}
		else
		{
			facingTarget = true;
		}
	}
	
	void Move()
	{
		float distance = Vector3.Distance(this.transform.position, target);
		
		// Translate moves along the object's own forward axis. With forwardSpeed 5 and a 0.02
		// second frame, the step is 0.1.
		Vector3 moveBy = new Vector3(0.0f, 0.0f, Time.deltaTime * forwardSpeed);
		
		float moveDistance = Vector3.Distance(Vector3.zero, moveBy);

		
		if(moveDistance < distance)
		{
			this.transform.Translate(moveBy);
		}
		else
		{
			this.transform.position = target;
			hasTarget = false;
		}
	}
}
