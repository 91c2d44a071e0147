/*
 * Runs the new-account form. UpdateGUI draws the fields each frame, and OK first runs IsDataValid,
 * which writes the first problem into warning for display under the form. Valid data goes to
 * RegisterUser, which sends one request through the shared WebServiceCaller and shows a progress
 * box. RegisterUserComplete removes that box, shows the outcome, and on success sets
 * CloseOnNextPass so UpdateGUI asks to close. Reset must be called before the form is shown again,
 * since nothing else clears that flag or the typed values.
 */
using UnityEngine;

public class RegisterDialog : ScriptableObject,IGUIDialog
{
	//-------------------------------------------------------------------------------------------
	// Private member data
	//-------------------------------------------------------------------------------------------
	private ProgressDialog		progressDialog;
	private bool 				CloseOnNextPass;
	private DataErrorDialog 	dataErrorDialog;

	/// <summary>
	/// Margins from the screen edges; on an 800x600 screen the box is 580 by 468 pixels.
	/// </summary>
	private int 				widthMargin = 110;
	private int 				heightMargin = 66;
	private string				userName = "";
	private string				password = "";
	private string				confirmPassword = "";
	private string				email = "";
	/// <summary>
	/// Starts true, so the newsletter box is ticked unless the user clears it; Reset restores that.
	/// </summary>
	private bool				subscribe = true;
	private string				warning = "";
	
	//-------------------------------------------------------------------------------------------
	// Public methods
	//-------------------------------------------------------------------------------------------
	public void Reset()
	{
		this.CloseOnNextPass = false;
		this.userName = "";
		this.password = "";
		this.confirmPassword = "";
		this.email = "";
		this.subscribe = true;
		this.warning = "";
	}
	
	/// <summary>
	/// Sends the name as typed, the password passed through Md5Sum, the email passed through
	/// Encrypt, and the subscribe flag as the text "true" or "false". The encoder is destroyed once
	/// its string outputs are in the parameter list.
	/// </summary>
	public void RegisterUser()
	{
		Encode encoder = ScriptableObject.CreateInstance("Encode")as Encode;
		string subscribeValue = "true";
		if(!subscribe)
			subscribeValue = "false";

		WebServiceCaller.Instance.Reset();
		WebServiceCaller.Instance.AddParameter("UserName", userName);
		WebServiceCaller.Instance.AddParameter("Password", encoder.Md5Sum(password));
		WebServiceCaller.Instance.AddParameter("EmailAddress",encoder.Encrypt(email,"ENCRYPTION_KEY_PLACEHOLDER"));
		WebServiceCaller.Instance.AddParameter("Contact",subscribeValue);
		WebServiceCaller.Instance.BeginCall("https://www.zalravex.example/DataServices/AddNewUser.aspx",new WebServiceCaller.CallComplete(RegisterUserComplete));

		GameObject.Destroy(encoder);
		SetupProgressDialog();
	}

	public void SetupProgressDialog()
	{
		if(progressDialog == null)
		{
			progressDialog = ScriptableObject.CreateInstance("ProgressDialog")as ProgressDialog;
		}
		progressDialog.Header = "Please wait";
		progressDialog.Information = "Registering your details";
		progressDialog.Remove = false;
		GUIManager.Instance.AddDialog(progressDialog);
	}

	/// <summary>
	/// The progress box is removed first, so it disappears whatever the outcome. Error text is
	/// compared in upper case. A taken name also clears userName, so a new one must be typed.
	/// </summary>
	public void RegisterUserComplete()
	{
		progressDialog.Remove = true;
		
		if(WebServiceCaller.Instance.Errored)
		{
			switch(WebServiceCaller.Instance.ErrorDetail.ToUpper())
			{
			case "DUPLICATE IP ADDRESS WITHIN 10 MINUTES":
				ShowOneButtonDialog("Error during registration", 
				                    "This IP address was used to register a user recently.\nPlease try again later.", "OK");
				break;
			case "USERNAME EXISTS":
				ShowOneButtonDialog("Error during registration", 
				                    string.Format("There is already a {0} registered.\nPlease try another name.",userName), "OK");
				userName = "";
				break;
			default:
				ShowOneButtonDialog("Error during registration", 
				                    "There was an unexpected error during registration.\nPlease try again later.", "OK");
				break;
			}
		}
		else
		{
			ShowOneButtonDialog("Registration", "Thanks for registering.\nYou can now save your progress", "OK");
			CloseOnNextPass = true;
		}
	}

	/// <summary>
	/// One DataErrorDialog instance is reused, so each call overwrites the text of the previous
	/// message.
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
	
	//-------------------------------------------------------------------------------------------
	// IGUIDialog implementation
	//-------------------------------------------------------------------------------------------
	public bool UpdateGUI()
	{
		// Returns true on Cancel, and on every frame after a successful registration while
		// CloseOnNextPass stays set.
		bool close = false;
		Rect border = new Rect(widthMargin,heightMargin,Screen.width - (widthMargin * 2),Screen.height - (heightMargin * 2));

		GUI.Box(border,"");
		GUI.Box(border,"");
		GUI.Box(border,"");
		GUI.Box(border,"Register New User");

		Rect labelPosition = new Rect(border.xMin + 5,border.yMin + 20,border.width - 10,30);

		GUI.Label(labelPosition,"Sign up for your FREE ZalraVex account and save your progress.",GUI.skin.customStyles[0]);

		Rect userNameLabel = new Rect(border.xMin + 15,border.yMin + 70,100,30);
		GUI.Label(userNameLabel,"User Name:");
		Rect userNameTextArea = new Rect(border.xMin + 125,border.yMin + 70,200,20);
		// The third argument caps the user name at 15 characters.
		userName = GUI.TextArea(userNameTextArea,userName,15);
		Rect userNameTipPosition = new Rect(border.xMin + 125,border.yMin + 90,200,40);
		GUI.Label(userNameTipPosition,"Your user name must be unique and will be visible to other players.",GUI.skin.customStyles[1]);

		Rect passwordLabel = new Rect(border.xMin + 15,border.yMin + 130,100,30);
		GUI.Label(passwordLabel,"Password:");
		Rect passwordData = new Rect(border.xMin + 125,border.yMin + 130,200,20);
		password = GUI.PasswordField(passwordData,password,'*');

		Rect confirmPasswordLabel = new Rect(border.xMin + 15,border.yMin + 160,120,30);
		GUI.Label(confirmPasswordLabel,"Confirm password:");
		Rect confirmPasswordData = new Rect(border.xMin + 125,border.yMin + 160,200,20);
		confirmPassword = GUI.PasswordField(confirmPasswordData,confirmPassword,'*');

		Rect emailAddressLabel = new Rect(border.xMin + 15,border.yMin + 190,120,30);
		GUI.Label(emailAddressLabel,"Email Address:");
		Rect emailAddressData = new Rect(border.xMin + 125,border.yMin + 190,200,20);
		email = GUI.TextArea(emailAddressData,email);

		Rect subscribeContactLabel = new Rect(border.xMin + 35,border.yMin + 220,300,30);
		GUI.Label(subscribeContactLabel,"Subscribe to the ZalraVex newsletter");
		Rect subscribeContactButton = new Rect(border.xMin + 15,border.yMin + 220,20,20);
		subscribe = GUI.Toggle(subscribeContactButton,subscribe,"");

		// Buttons are placed from the right edge. On a 580-pixel-wide box, OK starts at x+470 and
		// ends 10 pixels from the edge, and Cancel starts at x+360, leaving a 10-pixel gap before
		// OK.
		Rect okButtonPosition = new Rect(border.xMin + border.width - 110, border.yMin + 280,100,30);
		if(GUI.Button(okButtonPosition,"OK"))
		{
			// An invalid form only leaves warning set and sends nothing.
			if(IsDataValid())
			{
				RegisterUser();
			}
		}

		Rect cancelButtonPosition = new Rect(border.xMin + border.width - 220, border.yMin + 280,100,30);
		if(GUI.Button(cancelButtonPosition,"Cancel"))
		{
			close = true;
		}

		// The warning sits between the subscribe row and the buttons, and is empty after a passing
		// check.
		Rect errorLabelPosition = new Rect(border.xMin + 15,border.yMin + 247,border.width - 30,50);
		GUI.Label(errorLabelPosition,warning,GUI.skin.customStyles[2]);

		if(this.CloseOnNextPass)
			close = true;

		return close;
	}

	/// <summary>
	/// Checks run in order and stop at the first failure, so only one warning shows at a time. The
	/// email test only needs an "@" and a "." anywhere, so "a.b@c" passes. Success clears any
	/// earlier warning.
	/// </summary>
	private bool IsDataValid()
	{
		if(userName == "")
		{
			warning = "Please enter a user name.";
			return false;
		}
		if(password == "")
		{
			warning = "Please enter a password.";
			return false;
		}
		if(password != confirmPassword)
		{
			warning = "The password and confirmation password do not match.";
			return false;
		}
		if(email == "")
		{
			warning = "Please enter a email address.";
			return false;
		}
		if(!email.Contains("@"))
		{
			warning = "Please enter a valid email address. This will be used to reset your password if you lose it.";
			return false;
		}
		if(!email.Contains("."))
		{
			warning = "Please enter a valid email address. This will be used to reset your password if you lose it.";
			return false;
		}

		warning = "";

		return true;
	}
}
