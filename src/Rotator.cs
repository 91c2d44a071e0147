/*
 * Spins its object by rotation degrees per second on each axis while the game is running. When
 * swapDirection is set, it reverses every swapTime seconds. In any other state the timer and
 * direction reset, so each run starts forward.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
	public Vector3 rotation;
	
	// Switch rotation
	public bool swapDirection;
	private bool rotateBackwards = false;
	
	private float rotateTimer = 0.0f;
	
	// Time to rotate in one direction before changing direction
	public float swapTime = 5.0f;
	
	void Update()
	{
		if(GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_Running)
		{
			if(swapDirection)
			{
				rotateTimer += Time.deltaTime;
				if(rotateTimer >= swapTime)
				{
					// Subtracting keeps the overshoot, so the swap period does not drift.
					rotateTimer -= swapTime;
					if(rotateBackwards)
					{
						rotateBackwards = false;
					}
					else
					{
						rotateBackwards = true;
					}
				}
			}
			
			if(rotateBackwards != false)
			{
				this.transform.Rotate(-rotation.x*Time.deltaTime, -rotation.y*Time.deltaTime, -rotation.z*Time.deltaTime);
			}
			else
			{
				this.transform.Rotate(rotation.x*Time.deltaTime, rotation.y*Time.deltaTime, rotation.z*Time.deltaTime);
			}
		}
		else
		{
			this.rotateTimer = 0.0f;
			this.rotateBackwards = false;
		}
	}
}
