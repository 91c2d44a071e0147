using UnityEngine;

//Inherits from a base interface that ensures it has an UpdateGUI method that can be called from there
//Probably all screens should inherit from an interface to make them easier to manage?
//Note that they don't have to inherit from monobehaviour - monobehaviour could be considered excessive overhead for not much use
//once they are created as the only reason for being in monobehaviours would be to say use their awake or ononable methods in 
//the instance of an object
public class TipArea : MonoBehaviour , IGUIScreen {
	
	public GUISkin skin;

	/// <summary>
	/// TipAreaCheck is polled each GUI pass once the text has finished; when it returns true,
	/// callBack runs with no button shown.
	/// </summary>
	public delegate void TipAreaButtonClicked();
	public delegate bool TipAreaCheck();
	public delegate void TypewriterComplete();
	
	static TipArea instance;
	Rect tipAreaBox;
	Rect closeBoxArea;
	Rect secondButtonArea;
	Rect labelRect;
	
	float sideMargin = 5;
	float bottomMargin = 5;
	float heightOfBox = 50;
	
	public Texture2D background;
	
	public FadeHelper fadeHelper;
	public Typewriter typewriter;
	
	string tipText;
	bool tipTextSet;

	bool typeCompleteCalled;
	string buttonText = "";
	string secondButtonText = "";
	TipAreaButtonClicked callBack;
	TipAreaButtonClicked secondButtonCallBack;
	TipAreaCheck checkBack;
	TypewriterComplete typeComplete;
	
	
	//Singleton so it can be in the scene or dynamically instantiated - perhaps useful to have it in other scenes too
	//and it would be annoying to have to dynamically instantiate it if it is in a scene.
	public static TipArea Instance
	{
		get
		{
			if (instance == null) 
			{
				instance = FindObjectOfType(typeof (TipArea)) as TipArea;
								
				if (instance == null)
					DebugHelper.Log ("No tip area found in screne.  Scene should contain at least one tip area");
			}
			
			return instance;
		}
	}
	
	/// <summary>
	/// Each Show resets the text so it is typed again only after the fade-in completes; with
	/// callBack null the Close button just hides the panel.
	/// </summary>
	public void Show(string tip)
	{
		fadeHelper.FadeIn();
		tipText = tip;
		tipTextSet = false;
		buttonText = "Close";
		secondButtonText = "";
		callBack = null;
		checkBack = null;
		typeComplete = null;
		
	}

	public void Show(string tip, string buttonText, TipAreaButtonClicked callBack)
	{
		fadeHelper.FadeIn();
		tipText = tip;
		tipTextSet = false;
		this.buttonText = buttonText;
		secondButtonText = "";
		this.callBack = callBack;
		checkBack = null;
		typeComplete = null;
	}
	
	/// <summary>
	/// Clears checkBack and typeComplete, since a checkBack still set would hide both buttons.
	/// </summary>
	public void Show(string tip, string buttonOneText, string buttonTwoText, TipAreaButtonClicked buttonOneCallback, TipAreaButtonClicked buttonTwoCallBack)
	{
		fadeHelper.FadeIn();
		tipText = tip;
		tipTextSet = false;
		buttonText = buttonOneText;
		secondButtonText = buttonTwoText;
		callBack = buttonOneCallback;
		secondButtonCallBack = buttonTwoCallBack;
		checkBack = null;
		typeComplete = null;
	}
	
	
	public void Show(string tip, string buttonText, TipAreaButtonClicked callBack, TypewriterComplete typeComplete )
	{
		fadeHelper.FadeIn();
		tipText = tip;
		tipTextSet = false;
		this.buttonText = buttonText;
		secondButtonText = "";
		this.callBack = callBack;		
		checkBack = null;
		this.typeComplete = typeComplete;
		typeCompleteCalled = false;
	}	

	/// <summary>
	/// buttonText is kept from the last call, but no button is drawn while checkBack is set.
	/// </summary>
	public void Show(string tip, TipAreaCheck checkBack, TipAreaButtonClicked callBack )
	{
		fadeHelper.FadeIn();
		tipText = tip;
		tipTextSet = false;
		this.checkBack = checkBack;
		this.callBack = callBack;
		typeComplete = null;
		
		secondButtonText = "";
	}
	
	/// <summary>
	/// Like the other overload with a typeComplete callback, this clears typeCompleteCalled so the
	/// new callback fires once its text is typed.
	/// </summary>
	public void Show(string tip, TipAreaCheck checkBack, TipAreaButtonClicked callBack, TypewriterComplete typeComplete )
	{
		fadeHelper.FadeIn();
		tipText = tip;
		tipTextSet = false;
		this.checkBack = checkBack;
		this.callBack = callBack;
		this.typeComplete = typeComplete;
		typeCompleteCalled = false;

		secondButtonText = "";
	}
		
		
	public void Hide()
	{
		DebugHelper.Log("Hide called");
		// Skips FadeOut when the panel is not visible.
		if(fadeHelper.Visible)
		{			
			DebugHelper.Log("fade helper called");
			fadeHelper.FadeOut();	
		}
	}
	
	
	void Start()
	{
		// The panel runs along the bottom of the screen inside the margins, its buttons at its right end.
		tipAreaBox = new Rect(sideMargin, Screen.height - bottomMargin - heightOfBox, Screen.width - 2 * sideMargin, heightOfBox);
		closeBoxArea = new Rect(tipAreaBox.xMax - sideMargin - 80, tipAreaBox.y + bottomMargin, 80, heightOfBox - 2 * bottomMargin);
		secondButtonArea = new Rect(closeBoxArea.x - sideMargin - 80, closeBoxArea.y, 80, closeBoxArea.height);
		labelRect = new Rect(tipAreaBox.x + sideMargin, tipAreaBox.y, secondButtonArea.x - tipAreaBox.x - 2 * sideMargin, heightOfBox);
	}

	void Update()
	{
		
		if(typewriter != null)
		{
			if(!typewriter.Complete)
			{
				// Loops the typing sound at half the effects volume until the typewriter finishes.
				if(!audio.isPlaying)
				{
					audio.volume = 0.5f * TuneHandler.Instance.SfxVolume;
					audio.Play();
				}
			}
			else
			{
				if(audio.isPlaying)
					audio.Stop();
			}
		}
			
	}
	
	public bool IsVisible
	{
		get
		{
			// Counts as visible from the first frame the fade alpha rises above zero, even while
			// it is fading in or out.
			if(fadeHelper.FadeColor.a == 0)
				return false;
			
			return true;
		}
	}
	
	public void UpdateGUI()
	{
		if(fadeHelper.Visible)
		{
			GUI.skin = skin;
			
			GUI.color = fadeHelper.FadeColor;
			GUI.DrawTexture(tipAreaBox, background);
			
			if(!tipTextSet)
			{
				//only set it when the fade in is complete - thus it will be the scroll animation that pops up
				//rather than the fade in.
				if(fadeHelper.FullyVisible)
				{
					typewriter.TextToDisplay = tipText;
					tipTextSet = true;
				}
			}
			else
			{
				// Fires once per typed text, as soon as the typewriter finishes.
				if(typewriter.Complete && typeComplete != null && !typeCompleteCalled)
				{
					typeComplete.Invoke();
					typeCompleteCalled = true;
				}
				
				if(checkBack != null)
				{
					if(typewriter.Complete && !fadeHelper.IsFadingOut && checkBack.Invoke())
					{
						// Runs every GUI pass while checkBack stays true, so callBack is expected
						// to change that, for example by hiding the panel.
						callBack.Invoke();
					}
				}
				//just display the close button if it is complete and not fading out.
				else if(typewriter.Complete && !fadeHelper.IsFadingOut)
				{
					if(secondButtonText != "")
					{
						if(GUI.Button(secondButtonArea, secondButtonText))
						{
							if(secondButtonCallBack == null)
								Hide();
							else
								secondButtonCallBack.Invoke();
						}
					}
					
					if(GUI.Button(closeBoxArea, buttonText))
					{
						if(callBack == null)
							Hide();
						else
							callBack.Invoke();
						// The click sound plays only for the main button, not the second one.
						TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
					}
				}
				
			}
			
			GUI.Label(labelRect, typewriter.Display);
			// Resets the tint so the fade alpha does not carry over to later GUI drawing.
			GUI.color = Color.white;
		}
	}
}
