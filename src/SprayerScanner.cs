using UnityEngine;

public class SprayerScanner : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Only logs on receipt.
	/// </summary>
	public void SprayerScan()
	{
		DebugHelper.Log("Got message");
	}
}
