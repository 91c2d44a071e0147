/*
 * Pushes rigidbodies inside its trigger along its forward axis. If DirectionSwitch is set, it
 * reverses direction every DirectionSwitchTime seconds while the game is running. A reversal flips
 * the arrow model 180 degrees and negates Speed together. The rotated flag records an odd number
 * of flips, so any other game state can undo it and restore the starting direction.
 */
using UnityEngine;

public class ConveyorBeltTrigger : MonoBehaviour 
{
	// Change conveyor belt direction
	public bool DirectionSwitch = false;
	private float DirectionSwitchTimer = 0.0f;
	public float DirectionSwitchTime = 1.0f;
	
	public float Speed = 10.0f;
	
	// Check if the arrow has been rotated or not
	private bool rotated = false;
	
	void Start () 
	{
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        gameObject.layer = 2; // this is so block ignore is working effectively
	}
	
	// Update is called once per frame
	void Update () 
	{	
		switch ( GameManager.Instance.StateManager.CurrentGameState )
		{
			case StateManager.GameState.Playing_Running:
				if (DirectionSwitch) UpdateDirectionSwitch();

				break;

			default:
				// Reset rotation
				if (DirectionSwitch)
				{
					this.DirectionSwitchTimer = 0.0f;
					if (rotated)
					{
						this.transform.FindChild("ArrowModel").Rotate(0.0f, 180.0f, 0.0f);
						this.Speed = -this.Speed;
						rotated = false;
					}
				}
				break;
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		Vector3 forceDirection = this.transform.forward;
        Vector3 directionSpeed = new Vector3(forceDirection.x * Speed,
                                             transform.forward.y * Speed,
                                             transform.forward.z * Speed);
				
		// Force is added only while the body moves slower than 1.5 units per second, so the belt
		// brings bodies up to a low speed rather than accelerating them without limit.
		if(other.rigidbody.velocity.magnitude < 1.5)
		{
			other.rigidbody.AddForce(directionSpeed);
		}
	}
	
	void UpdateDirectionSwitch()
	{
		DirectionSwitchTimer += Time.deltaTime;
		
		if(DirectionSwitchTimer >= DirectionSwitchTime)
		{
			this.transform.FindChild("ArrowModel").Rotate(0.0f, 180.0f, 0.0f);
			// Subtracting keeps the leftover time: with a 1.0 second period and 1.03 seconds
			// accumulated, the next switch counts from 0.03.
			DirectionSwitchTimer -= DirectionSwitchTime;
			
			this.Speed = -this.Speed;
			
			if (rotated)
			{
				rotated = false;
			}
			else
			{
				rotated = true;
			}
		}
		
	}
}
