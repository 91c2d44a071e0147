/*
 * Starts loading MainScene asynchronously at start and draws the logo centred on screen every GUI
 * pass while the load runs.
 */
using UnityEngine;
using System.Collections;

public class Loader : MonoBehaviour {
	public Texture2D logo;
	private AsyncOperation ao;
	
	void Start () 
	{
		StartCoroutine("LoadRoutine");
	}
	
	IEnumerator LoadRoutine()
	{
		//start loading
		ao = Application.LoadLevelAsync("MainScene");

		yield return ao;
	}
	
	void Update () 
	{
	}
	
	void OnGUI()
	{
		// Integer division centres it: a 200-pixel logo on an 800-pixel screen gets x = 300.
		Rect logoPosition = new Rect(Screen.width/2-logo.width/2,Screen.height/2-logo.height/2,logo.width,logo.height);
		
		GUI.DrawTexture(logoPosition,logo,ScaleMode.ScaleToFit,false);
	}
}
