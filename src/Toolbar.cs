/*
 * Lays out a row of ToolbarButtons centred on screen and draws them while visible. Each press goes
 * to the subscribed delegates before the button handles its own toggle. A hover tooltip appears in
 * a fixed box after a delay and fades in, except while the game is Playing_Running. In debug mode
 * the CameraDebug button hides the bar and later shows it again.
 */
using UnityEngine;
using System.Collections;

public class Toolbar : MonoBehaviour , IGUIScreen
{
	public ToolbarButton[] Buttons;
	public int instanceId;
	public GUISkin TooltipSkin;
	
	private bool visible;
	/// <summary>
	/// Holds OnButtonPressed delegates, called in subscription order on each press.
	/// </summary>
	private ArrayList buttonPressSubscriptions = new ArrayList();
	/// <summary>
	/// True only while the bar is hidden by the debug button, so that button never reshows a bar
	/// hidden some other way.
	/// </summary>
	private bool visibleDebugToggle = false;
	
	public int Padding = 5;
	public float Top = 10;
	
	public bool AnchorToTop = true;

	private float toolBarTimer;
	private float toolTipAlpha;
	private float showToolBarSeconds = 1;
	
	/// <summary>
	/// Raw GUI.tooltip from the previous UpdateToolbar call, used to bridge a single call where it
	/// comes back empty.
	/// </summary>
	private string previousFrameTooltip="";
	
	public enum ButtonTypes
	{
		AddNewButton, EditButton, DeleteButton, PlayButton, RaiseBlocksButton, LowerBlocksButton, TestLevelButton, PauseButton, FastForwardButton, LockButton
	};
	
	public delegate void OnButtonPressed(ToolbarButton buttonPressed);
	
	
	public ToolbarButton Button(ButtonTypes type)
	{
		// Returns the last button of the given type, where GetButton returns the first; both give
		// null when none match.
		ToolbarButton returnButton = null;
		foreach (ToolbarButton Button in Buttons)
		{
			if (Button.buttonType == type)
			{
				returnButton = Button;
			}
		}
		return returnButton;
	}
	
	public ToolbarButton GetButton(ButtonTypes Type)
	{
		foreach (ToolbarButton Button in Buttons)
		{
			if (Button.buttonType == Type)
			{
				return Button;
			}
		}
		return null;
	}
	
	//	Add a subscription for messages when a button is pressed
	public void SubscribeToButtonPresses(OnButtonPressed Delegate)
	{
		buttonPressSubscriptions.Add(Delegate);
	}
	
	
	
	//	Visible setter
	public bool Visible
	{
		get	{return visible;}
		set
		{
			// Recalculates the layout on every show, so positions follow the current screen size.
			if(value == true)
			{
				CalculateButtonPositions();
			}
			visible = value;
		}
	}
	
	//	Static Method to get the toolbar with the given instance id
	public static Toolbar Instance(int instanceId)
	{
		// Scans every loaded Toolbar and returns the first one with a matching id, or null.
		foreach(Toolbar controller in UnityEngine.Object.FindObjectsOfType(typeof(Toolbar)) as Toolbar[])
		{
			if (controller.instanceId == instanceId)
				return controller;
		}
		return null;
	}
	
	void Start ()
	{
		visible = false;
		CalculateButtonPositions();
	}

	void CalculateButtonPositions()
	{
		float xPos = 0;
		float yPos = 0;
		
		if(AnchorToTop)
		{
			yPos = Top;
		}
		else
		{
			// Bottom anchoring uses the first button's height for the whole row, so Buttons must
			// not be empty here.
			yPos = Screen.height - Buttons[0].Height - Top;
		}

		foreach(ToolbarButton button in Buttons)
		{
			button.SetTopLeftPosition(xPos,yPos);
			xPos += button.Width + Padding;
		}
		
		// xPos ends one padding past the last button. Two 50-wide buttons with padding 5 give 110,
		// so on an 800-wide screen the offset is 345 and the buttons sit at 345 and 400.
		float centerOffset = Screen.width / 2 - xPos/2;
		
		foreach(ToolbarButton button in Buttons)
		{
			button.SetTopLeftPosition(button.OnScreenPosition.xMin+centerOffset,yPos);
		}
	}
	
	void Update () 
	{
		if(GameObjects.Instance.InDebugMode == true)
		{
			if(Input.GetButtonDown("CameraDebug") == true)
			{
				if(GameObjects.Instance.InDebugMode == true)
				{
					if(Visible == true)
					{
						Visible = false;
						visibleDebugToggle = true;
					}
					else if(visibleDebugToggle == true)
					{
						Visible = true;
						visibleDebugToggle = false;
					}
				}
			}
		}
	}


	//	Disables/Enables Buttons
	public void ChangeButtonsClickability(ButtonTypes buttonType, bool clickable)
	{
		foreach(ToolbarButton b in Buttons)
		{
			if(b.buttonType == buttonType)
			{
				b.clickable = clickable;
			}
		}
	}
	
	
	//	Reset all the Buttons so that none of the toggles are on
	public void ResetAllToggleButtons()
	{
		foreach(ToolbarButton button in Buttons)
		{
			button.ResetToggle();
		}
	}
	
	public void UpdateGUI ()
	{
		if(Visible == true)
		{
			foreach(ToolbarButton button in Buttons)
			{
				GUI.skin = button.CurrentSkin;
				
				if(button.Clickable == true)
				{
					GUI.enabled = true;
				}
				else
				{
					GUI.enabled = false;
				}
					
				// Disabled GUI screens override clickability for every button.
				if(GUIManager.Instance.GUIScreensEnabled == false)
				{
					GUI.enabled = false;
				}
					
				if(GUI.Button(button.OnScreenPosition,new GUIContent("",button.ToolTip)) == true)
				{
					// Reset once before the subscribers so any of them can set CancelToggle to
					// stop the toggle in Clicked, which runs after all of them.
					button.CancelToggle = false;
					foreach(OnButtonPressed Delegate in buttonPressSubscriptions)
					{
						Delegate(button);				
					}		
					
					button.Clicked();
				}
				
				// Restores the enabled state so later GUI code follows the GUIManager setting
				// rather than this button's.
				GUI.enabled = GUIManager.Instance.GUIScreensEnabled;
				GUI.skin = null;
			}
			
			UpdateToolbar();
		}
	}
		
	void UpdateToolbar()
	{
		//previous frame hack
		string currentFrameToolTip = "";
		if(GUI.tooltip != "")
		{
			currentFrameToolTip = GUI.tooltip;
		}
		else if(previousFrameTooltip != "")
		{
			currentFrameToolTip = previousFrameTooltip;
		}

		// While the game is running, nothing is drawn and the timers keep their values instead of
		// resetting.
		if(GameManager.Instance.StateManager.CurrentGameState != StateManager.GameState.Playing_Running)
		{
			if(currentFrameToolTip != "")
			{
				// The tooltip shows only after hovering for showToolBarSeconds. It then fades in
				// at two alpha per second, so full opacity takes another half second.
				if(toolBarTimer>showToolBarSeconds)
				{
					Color originalColor = GUI.color;
					GUISkin originalSkin = GUI.skin;
					
					if(toolTipAlpha<1)
					{
						toolTipAlpha = Mathf.Min(1,toolTipAlpha+Time.deltaTime*2);  //tooltip fade in
					}
					
					GUI.color = new Color(1,1,1,toolTipAlpha);
					
					GUI.skin = TooltipSkin;
					
					Rect toolTipBackPos = new Rect(Screen.width/2-270,75,540,25);
					GUI.Box(toolTipBackPos,"");
					// Draws the bridged value, so frames that rely on the previous frame's tooltip
					// show it too.
					GUI.Label(toolTipBackPos,currentFrameToolTip);
					
					GUI.skin = originalSkin;
					GUI.color = originalColor;
				}
				else
				{
					toolBarTimer+=Time.deltaTime;
				}
			}
			else
			{
				toolBarTimer = 0;
				toolTipAlpha = 0;
			}
		}
		
		previousFrameTooltip = GUI.tooltip;
	}
}
