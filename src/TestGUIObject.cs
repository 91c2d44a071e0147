/*
 * Runs in edit mode with four inspector integers, and its OnGUI draws nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TestGUIObject : MonoBehaviour 
{
	public int x;
	public int y;
	public int w;
	public int h;
	
	void OnGUI()
	{
		bool clicked = false;
	}
}
