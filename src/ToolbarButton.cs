/*
 * Holds one toolbar button's size, screen rectangle, tooltip, skins and toggle state. Toolbar
 * positions it, draws it with CurrentSkin and calls Clicked after its subscribers.
 */
using UnityEngine;

public class ToolbarButton : MonoBehaviour {
	public GUISkin skin;
	public Vector2 size;
	public Rect OnScreenPosition;
	public string ToolTip;
	public Toolbar.ButtonTypes buttonType;
	public float[] Tags;
	public bool toggle;
	public GUISkin toggleSkin;
	private bool toggleOn;
	public bool clickable = true;
	/// <summary>
	/// Subscribers set this during a press to keep Clicked from flipping the toggle; Toolbar resets
	/// it before each press.
	/// </summary>
	public bool CancelToggle;
	
	public void ResetToggle()
	{
		toggleOn = false;
	}
	
	public bool ToggleState
	{
		get {return toggleOn;}
	}

	void Start () {
	}
	
	void Update () {
	}
	
	public GUISkin CurrentSkin
	{
		get
		{
			// Non-toggle buttons always use skin; toggle buttons switch to toggleSkin while on.
			if(toggle == true && toggleOn == true)
			{
				return toggleSkin;
			}
			else
			{
				return skin;
			}
		}
	}
	
	public bool Clickable
	{
		get{return clickable;}
		set{clickable = value;}
	}
	
	public float Width
	{
		get{return size.x;}	
	}
	
	
	public float Height
	{
		get{return size.y;}	
	}
	
	public void SetTopLeftPosition(float x, float y)
	{
		OnScreenPosition = new Rect(x, y, size.x, size.y);
	}
	
	public void Clicked()
	{
		if(toggle == true && CancelToggle == false)
		{
			if(toggleOn == true)
			{
				toggleOn = false;
			}
			else
			{
				toggleOn = true;
			}
		}
	}
	
}
