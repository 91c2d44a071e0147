/*
 * Draws six empty buttons in a two-row, three-column grid, cycling through three inspector-set
 * styles, and does nothing when they are clicked. Buttons are 100 pixels wide but placed 70 apart,
 * so neighbours overlap by 30.
 */
using UnityEngine;

public class PostItTests : MonoBehaviour
{
	public GUIStyle mySkin;
	public GUIStyle myOtherSkin;
	public GUIStyle myThirdSkin;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}	
		
	void OnGUI () 
	{
		Rect rect = new Rect(100,100,100,100);
		GUI.Button (rect, "", mySkin);
		
		Rect rect2 = new Rect(170,100,100,100);
		GUI.Button (rect2, "", myOtherSkin);
		
		Rect rect3 = new Rect(240,100,100,100);
		GUI.Button (rect3, "", myThirdSkin);
		
		Rect rect4 = new Rect(100,170,100,100);
		GUI.Button (rect4, "", mySkin);
		
		Rect rect5 = new Rect(170,170,100,100);
		GUI.Button (rect5, "", myOtherSkin);
		
		Rect rect6 = new Rect(240,170,100,100);
		GUI.Button (rect6, "", myThirdSkin);
	}
	
}
