/*
 * Emits smoke for about 0.3 seconds after each CreateObject call. The counter starts above the
 * wait time, so nothing emits before the first call.
 */
using UnityEngine;

public class CannonSmoke : MonoBehaviour 
{
	private float counter = 0.4f;
	private float waitTime = 0.3f;
	
	void Start() 
	{
	
	}
	
	// Update is called once per frame
	void Update() 
	{
		if(counter < waitTime)
		{
			counter += Time.deltaTime;
			particleEmitter.emit = true;
		}
		else
		{
			particleEmitter.emit = false;
		}
	}
	
	public void CreateObject(ShapeData shapeData)
	{
		counter = 0.0f;
	}

}
