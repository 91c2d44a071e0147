/*
 * A scene-wide singleton that fronts user sign-in, registration, local data, per-user notes and
 * level services. Sign-in state, user reference, token, Facebook user and notes all come from one
 * lazily created LogInDialog, so these properties share that object's state. Other dialogs and
 * services are also created on first use and then reused. AddBetaRequest sends the current user's
 * reference and token to a web service.
 */
using UnityEngine;
using System;


public class UserServices : MonoBehaviour {

    /// <summary>
    /// Cached after the first successful scene lookup; while none is found, every access searches
    /// the scene again.
    /// </summary>
    static UserServices instance;

    RegisterDialog registerDialog;
	UserLevelsServices userLevelsServices;
	LocalApplicationData localApplicationData;  // used for non-facebook version

	public enum UserServiceTypes
	{
		Standalone,
		Facebook
	}

    /// <summary>
    /// Defaults to -1 and is sent as text in the ApplicationReference parameter of web calls.
    /// </summary>
    [HideInInspector()]
	public int ApplicationID = -1;
	
	public UserServiceTypes ServiceType;
	
	public bool DemoVersion;
	
	public bool DevelopmentVersion;
	
	LogInDialog logInDialog;

	/// <summary>
	/// Created and reset on first access, then reused, so every property below reads the same
	/// dialog's state.
	/// </summary>
	LogInDialog LogInDialog
	{
		get 
		{ 
			if (logInDialog == null)
			{
				logInDialog = new LogInDialog();
				logInDialog.Reset();
			}
			
			return logInDialog; 
		}
	}
	
	
    public static UserServices Instance
    {

        get
        {

            if (instance == null)
            {
                instance = FindObjectOfType(typeof(UserServices)) as UserServices;

                if (instance == null)
                {
                    // Instance still returns null here, so callers chaining members off it would
                    // fail.
                    DebugHelper.Log("Could not find instance of UserServices in the scene");
                }
            }

            return instance;

        }
    }

    public void ShowRegisterDialog()
    {

        if (registerDialog == null)
        {
            registerDialog = ScriptableObject.CreateInstance("RegisterDialog") as RegisterDialog;
        }

        // Reset on each show so a reused dialog starts fresh.
        registerDialog.Reset();
        GUIManager.Instance.AddDialog(registerDialog);
    }

    public void ShowSignInDialog()
    {
        this.LogInDialog.Reset();
        // Credentials are cleared before showing so earlier entries don't carry over.
        this.LogInDialog.UserName = "";
        this.LogInDialog.Password = "";
        GUIManager.Instance.AddDialog(this.LogInDialog);
    }

	public LocalApplicationData LocalApplicationData
	{
		get
		{
			if (this.localApplicationData == null)
			{
				this.localApplicationData = new LocalApplicationData();
			}
			
			return this.localApplicationData;
		}
	}
	
	public void SignInWithFacebookSig(String FacebookSignature, FacebookUser FacebookUser)
	{
		this.LogInDialog.Reset();
		this.LogInDialog.SignInWithFacebookSignature(FacebookSignature, FacebookUser);
	}	
	
    public void SignInFromLocalMachine()
    {
		this.LogInDialog.SignInFromLocalMachine();
	}


    public bool IsUserSignedIn
    {
		get { return this.LogInDialog.SignedIn; }
    }

    public string UserName
    {
        get
        {
			if (this.LogInDialog == null)
			{
				return "Guest";
			}
			
			if (this.LogInDialog.SignedIn)
			{
				return this.LogInDialog.UserName;
			}
			else
			{
				return "Guest";
			}
        }
    }
	
	public FacebookUser FacebookUser
	{
		get { return this.LogInDialog.FacebookUser; }	
	}

    public String UserReference
    {
        get { return this.LogInDialog.UserReference; }
    }

    public String UserToken
    {
        get { return this.LogInDialog.UserToken; }
    }
	
	/// <summary>
	/// UserNotes.SaveNotes reads UserReference and UserToken back through Instance, so both come
	/// from this same dialog.
	/// </summary>
	public UserNotes UserNotes
	{
		get { return this.LogInDialog.UserNotes; }	
	}
	
	// Initialise user levels object
	private void InitialiseUserLevelServicesObject()
	{
		// Created and initialised only once; later calls reuse the existing object.
		if (this.userLevelsServices == null)
		{
			this.userLevelsServices = ScriptableObject.CreateInstance("UserLevelsServices") as UserLevelsServices;
			this.userLevelsServices.Initialise();
		}
	}
	
	public UserLevelsServices UserLevelsService
	{
		get 
		{ 
			this.InitialiseUserLevelServicesObject();
			
			return this.userLevelsServices; 
		}
	}
	
	// Add request to join the beta program
	public void AddBetaRequest()
	{
		// Reset comes before AddParameter, the same order UserNotes.SaveNotes uses for its call.
		WebServiceCaller.Instance.Reset();
		WebServiceCaller.Instance.AddParameter("UserReference", this.UserReference);
		WebServiceCaller.Instance.AddParameter("Token", this.UserToken);
		WebServiceCaller.Instance.AddParameter("ApplicationReference", this.ApplicationID.ToString());
		
		// Passes no callback, so the result of this call is not handled here, unlike SaveNotes.
		WebServiceCaller.Instance.BeginCall("https://www.gamedata.example/DataServices/AddBetaRequest.aspx", null);
	}


}
