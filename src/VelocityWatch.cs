/*
 * Shows the attached Rigidbody's velocity and its speed as two labels near the screen's top-left
 * corner each GUI pass.
 */
using UnityEngine;

public class VelocityWatch : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	void OnGUI()
	{
		Rect velocityRect = new Rect(10,10,300,300);
		GUI.Label(velocityRect, rigidbody.velocity.ToString());
		
		Rect velocityMagitudeRect = new Rect(10,30,300,300);
		GUI.Label(velocityMagitudeRect, rigidbody.velocity.magnitude.ToString());
	}
}
