/*
 * Runs the sign-in dialog. UpdateGUI draws the form every frame and returns true when the host
 * should close it. Sign-in is a chain of asynchronous calls on the shared WebServiceCaller
 * singleton. Each call is set up with Reset, AddParameter and BeginCall, and its callback reads
 * the reply from that same instance. The user-reference request, sent by name and password or by
 * Facebook signature, completes in GetUserReferenceComplete, which stores the reference and token
 * and then requests the saved data. That request's completion loads UserNotes and sets signedIn,
 * and any server error ends the chain with a one-button dialog.
 */
using UnityEngine;

public class LogInDialog : IGUIDialog
{
	//-------------------------------------------------------------------------------------------
	// Private member data
	//-------------------------------------------------------------------------------------------
	private ProgressDialog		progressDialog;
	private DataErrorDialog 	dataErrorDialog;
	private bool 				signedIn;
	/// <summary>
	/// Set by GetUserDetailsComplete on success. The next UpdateGUI returns true once and clears
	/// it, and Reset also clears it.
	/// </summary>
	private bool				closeOnNextUpdate;
	private UserNotes			userNotes;
	private FacebookUser		facebookUser;

	/// <summary>
	/// Inset of the dialog box from each screen edge; on a 1024x768 screen the box is 724 by 508
	/// pixels.
	/// </summary>
	private int 				widthMargin = 150;
	private int 				heightMargin = 130;
	public string 		userName = "";
	public string				Password = "";
	public string				UserReference = "";
	public string				UserToken = "";

	//-------------------------------------------------------------------------------------------
	// Public Properties
	//-------------------------------------------------------------------------------------------
	public FacebookUser FacebookUser
	{
		get{ return facebookUser;}
	}
	/// <summary>
	/// In Facebook mode with a FacebookUser set, the name follows that user's load status: loading
	/// text, the loaded name, or "Guest" for any other status. Otherwise the typed userName is
	/// returned. The setter always writes the typed field, whatever the mode.
	/// </summary>
	public string UserName
	{
		get
		{
			if(UserServices.Instance.ServiceType == UserServices.UserServiceTypes.Facebook)
			{
				if(facebookUser == null)
				{
					return userName;
				}
				else
				{
					if(facebookUser.Status == FaceBookHelper.FacebookObjectStatus.Loading)
					{
						return "Loading...";
					}
					else if(facebookUser.Status == FaceBookHelper.FacebookObjectStatus.Loaded)
					{
						return facebookUser.UserName;
					}
					else
					{
						return "Guest";
					}
				}
			}
			else
			{
				return userName;
			}
		}
		set{userName = value;}
	}

	public void Reset()
	{
		this.closeOnNextUpdate = false;
	}
	public bool SignedIn
	{
		get{return signedIn;}
	}
	/// <summary>
	/// Created on first read, so callers never get null even before any sign-in has loaded notes.
	/// </summary>
	public UserNotes UserNotes
	{
		get
		{
			if(userNotes == null)
			{
				userNotes = ScriptableObject.CreateInstance("UserNotes")as UserNotes;
			}
			return userNotes;
		}
	}

	//-------------------------------------------------------------------------------------------
	// Public methods
	//-------------------------------------------------------------------------------------------
	public void SignInWithFacebookSignature(string FacebookSignature, FacebookUser FacebookUser)
	{
		// The Facebook user must be non-null because its FullName is sent. The reply goes to the
		// same GetUserReferenceComplete as a password sign-in. The progress dialog is prepared
		// here because GetUserDetails later writes to it.
		DebugHelper.Log("Signing in with facebook sig");

		this.facebookUser = FacebookUser;
		
		if(progressDialog == null)
		{
			progressDialog = ScriptableObject.CreateInstance("ProgressDialog")as ProgressDialog;
		}
		progressDialog.Header = "Please wait";
		progressDialog.Information = "Contacting server";
		progressDialog.Remove = false;
		
		WebServiceCaller.Instance.Reset();
		WebServiceCaller.Instance.AddParameter("FBSig",FacebookSignature);
		WebServiceCaller.Instance.AddParameter("UserName",FacebookUser.FullName);
		WebServiceCaller.Instance.BeginCall("https://www.zalravex.example/DataServices/GetUserReferenceFB.aspx",
		                                    new WebServiceCaller.CallComplete(GetUserReferenceComplete));
		
		UserName = "loading..";
	}
	/// <summary>
	/// Signs in without the server. The name and reference come from local application data, the
	/// token is a fixed demo value, and signedIn is set at once. The notes text is prefixed "0," in
	/// the demo version and "1," otherwise, so a SaveData result of "abc" in the demo reaches Load
	/// as "0,abc".
	/// </summary>
	public void SignInFromLocalMachine()
	{
		UserServices.Instance.LocalApplicationData.Load();
		//Load App data from local machine
		this.userName = UserServices.Instance.LocalApplicationData.CurrentUser;
		this.UserReference = UserServices.Instance.LocalApplicationData.SystemGUID;
		this.Password = "";
		this.UserToken = "demouser";
		this.signedIn = true;

		if(userNotes == null)
		{
			userNotes = ScriptableObject.CreateInstance("UserNotes")as UserNotes;
		}
		
		string subscriptionActive = "1,";
		if(UserServices.Instance.DemoVersion)
		{
			subscriptionActive = "0,";
		}
		
		userNotes.Load(subscriptionActive + UserServices.Instance.LocalApplicationData.SaveData(userName));
	}

	//-------------------------------------------------------------------------------------------
	// Private methods
	//-------------------------------------------------------------------------------------------
	private void GetUserReference()
	{
		// Sends the typed name and the password passed through Md5Sum, so the password is not sent
		// as typed. The encoder is destroyed once its output string is in the parameters. The
		// progress box stays shown until a completion handler sets Remove.
		Encode encoder = ScriptableObject.CreateInstance("Encode")as Encode;

		if(progressDialog == null)
		{
			progressDialog = ScriptableObject.CreateInstance("ProgressDialog")as ProgressDialog;
		}
		progressDialog.Header = "Please wait";
		progressDialog.Information = "Contacting server";
		progressDialog.Remove = false;
		GUIManager.Instance.AddDialog(progressDialog);
		
		WebServiceCaller.Instance.Reset();
		WebServiceCaller.Instance.AddParameter("UserReference",UserName);
		WebServiceCaller.Instance.AddParameter("Password",encoder.Md5Sum(Password));
		WebServiceCaller.Instance.BeginCall("https://www.zalravex.example/DataServices/GetUserReference.aspx",
		                                    new WebServiceCaller.CallComplete(GetUserReferenceComplete));
		
		GameObject.Destroy(encoder);
	}
	/// <summary>
	/// Runs only after a reference and token are stored, and relies on progressDialog having been
	/// created by the step that started the sign-in.
	/// </summary>
	private void GetUserDetails()
	{
		progressDialog.Information = "Downloading your saved data";
		
		WebServiceCaller.Instance.Reset();
		WebServiceCaller.Instance.AddParameter("UserReference",this.UserReference);
		WebServiceCaller.Instance.AddParameter("ApplicationReference",UserServices.Instance.ApplicationID.ToString());
		WebServiceCaller.Instance.AddParameter("Token",this.UserToken);
		WebServiceCaller.Instance.BeginCall("https://www.zalravex.example/dataservices/GetUserMetaData.aspx",
		                                    new WebServiceCaller.CallComplete(GetUserDetailsComplete));
	}
	
	/// <summary>
	/// Expects comma-separated text with the reference first and the token second, so "R42,T9"
	/// gives reference "R42" and token "T9". A reply without a comma makes data[1] throw.
	/// </summary>
	public void GetUserReferenceComplete()
	{
		//Handle errors if arise
		if(WebServiceCaller.Instance.Errored)
		{
			DebugHelper.Log(WebServiceCaller.Instance.ErrorDetail);
			WebServiceCallerError();
		}
		else
		{
			string[] data = WebServiceCaller.Instance.Result.Split(",".ToCharArray());
			this.UserReference = data[0];
			this.UserToken = data[1];
			
			DebugHelper.Log(string.Format("User signed in with reference {0}",UserReference));
			
			GetUserDetails();
		}
	}
	/// <summary>
	/// The user counts as signed in only once the saved data arrives. The dialog itself closes on
	/// the following UpdateGUI through closeOnNextUpdate.
	/// </summary>
	public void GetUserDetailsComplete()
	{
		if(WebServiceCaller.Instance.Errored)
		{
			WebServiceCallerError();
		}
		else
		{
			this.signedIn = true;
			
			if(userNotes == null)
			{
				userNotes = ScriptableObject.CreateInstance("UserNotes")as UserNotes;
			}
			
			userNotes.Load(WebServiceCaller.Instance.Result);
			progressDialog.Remove = true;
			closeOnNextUpdate = true;
		}
	}
	/// <summary>
	/// The server's error text is compared in upper case. "UNKNOWN" and any unlisted text get the
	/// same generic message. The progress box is removed here too, so it must already exist.
	/// </summary>
	public void WebServiceCallerError()
	{
		string error = "";
		
		switch(WebServiceCaller.Instance.ErrorDetail.ToUpper())
		{
		case "UNKNOWN":
			error = "An unexpected error during sign in.\n\nPlease try again later";
			break;
		case "NO USER REFERENCE FOUND":
			error = "Could not find the user name and password combination supplied";
			break;
		case "TOKEN COULD NOT BE GENERATED":
			error = "A token could not be generated at this time.\n\nPlease try again later";
			break;
		case "NO USER DATA FOUND":
			error = "No user data could be located for the given username and password.\n\nPlease try again later";
			break;
		case "INCORRECT TOKEN":
			error = "The token used to validate your session has expired.\n\nPlease sign in again";
			break;
		default:
			error = "An unexpected error during sign in.\n\nPlease try again later";
			break;
		}
		
		ShowOneButtonDialog("Sign In Error", error, "OK");
		progressDialog.Remove = true;
	}
	/// <summary>
	/// One DataErrorDialog instance is reused, so each call overwrites the text set by the previous
	/// one.
	/// </summary>
	public void ShowOneButtonDialog(string Header, string Information, string ButtonCaption)
	{
		if(dataErrorDialog == null)
		{
			dataErrorDialog = ScriptableObject.CreateInstance("DataErrorDialog")as DataErrorDialog;
		}
		
		dataErrorDialog.ButtonCaption = ButtonCaption;
		dataErrorDialog.Header = Header;
		dataErrorDialog.Information = Information;
		
		GUIManager.Instance.AddDialog(dataErrorDialog);
	}
	/// <summary>
	/// Returns true on Cancel, or once after a successful sign-in. Each Sign In click starts
	/// GetUserReference.
	/// </summary>
	public bool UpdateGUI()
	{
		bool close = false;

		Rect border = new Rect(widthMargin,heightMargin,Screen.width - (widthMargin * 2),Screen.height - (heightMargin * 2));
		// The same box is drawn four times; only the last one carries the title.
		GUI.Box(border,"");
		GUI.Box(border,"");
		GUI.Box(border,"");
		GUI.Box(border,"Sign In");

		Rect userlabelPosition = new Rect(border.xMin + 20,border.yMin + 30,500,30);
		GUI.Label(userlabelPosition,"User Name:");
		Rect userNameTextAreaPosition = new Rect(border.xMin + 100,border.yMin + 30,180,20);
		// Typing goes through the UserName setter, so in Facebook mode the field keeps showing the
		// Facebook name.
		UserName = GUI.TextArea(userNameTextAreaPosition,UserName);

		Rect passwordLabelPosition = new Rect(border.xMin + 20,border.yMin + 60,500,30);
		GUI.Label(passwordLabelPosition,"Password:");
		Rect passwordTextAreaPosition = new Rect(border.xMin + 100,border.yMin + 60,180,20);
		this.Password = GUI.PasswordField(passwordTextAreaPosition,Password,'*');

		Rect signInButtonPosition = new Rect(border.xMin + 190,border.yMin + 100,100,30);
		if(GUI.Button(signInButtonPosition,"Sign In"))
		{
			GetUserReference();
		}

		Rect cancelButtonPosition = new Rect(border.xMin + 10,border.yMin + 100,100,30);
		if(GUI.Button(cancelButtonPosition,"Cancel"))
		{
			close = true;
		}

		Rect lostPasswordButtonPosition = new Rect(border.xMin + 10,border.yMin + 140,100,30);
		GUI.Button(lostPasswordButtonPosition,"Lost Password");

		if(closeOnNextUpdate)
		{
			closeOnNextUpdate = false;
			close = true;
		}

		return close;
	}




}
