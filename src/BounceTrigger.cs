using UnityEngine;

public class BounceTrigger : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    void OnTriggerStay(Collider other)
    {
		// vel is never read.
		Vector3 vel = other.rigidbody.velocity;
		// A constant downward push of 30 every physics step while inside; a collider with no
		// rigidbody makes this throw.
		other.rigidbody.AddForce(0, -30.0f, 0);
    }
	
	
}
