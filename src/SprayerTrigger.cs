using UnityEngine;

public class SprayerTrigger : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
        gameObject.layer = 2; // this is so block ignore is working effectively
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Asks the parent hierarchy to spray each block once as it enters.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		Block block = other.gameObject.GetComponent(typeof(Block)) as Block;

		if (block != null)
		{
			this.SendMessageUpwards("SprayBlock", block);
		}
	}
}
