/*
 * Runs a sign-in and registration dialog against a web service and then reuses the user reference
 * and token it obtains for later form posts. Show resets the inputs and opens the dialog. The
 * owner calls UpdateGUI during its GUI pass, and UpdateGUI draws the entry form, waiting screen or
 * result screen chosen by currentDialog and currentStatus. Buttons start coroutines that post a
 * WWWForm, poll once a second, read the reply through WebServiceResultReader, and record
 * webCallResult and wasWebCallOK. A successful SignIn chains to GetUserNotes, which raises
 * OnUserSignedIn; the level, rating, notes and community-level calls reuse the stored credentials
 * and set BadTokenUsed when the server rejects the token.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Shows a sign in dialog to get a token and retrieve any saved user data.
/// </summary>
public class UserSignIn : MonoBehaviour
{
    /// <summary>
    /// Set true by Show and false by the Cancel or OK buttons; the owner reads it through
    /// DialogActive to decide whether to keep calling UpdateGUI.
    /// </summary>
    private bool dialogActive;
    /// <summary>
    /// Chooses which entry form UpdateGUI draws while the status is DialogOpen.
    /// </summary>
    private DialogType currentDialog;
    /// <summary>
    /// Moves from DialogOpen to ContactingWeb when a coroutine starts, then to ShowingResult when
    /// it ends; Try Again returns it to DialogOpen with the typed values kept.
    /// </summary>
    private DialogStatus currentStatus;
    
    /// <summary>
    /// Taken from the first comma-separated field of a successful SignIn reply and sent with every
    /// later request.
    /// </summary>
    private string userReference;
    private string ApplicationReference = "1";
    /// <summary>
    /// Taken from the second comma-separated field of a successful SignIn reply; the server checks
    /// it on the notes, level and rating calls.
    /// </summary>
    private string userToken;
    
    private GUISkin myskin;
    
    private UserNotes userNotes;
    
    /// <summary>
    /// Becomes true only after GetUserNotes succeeds, not when SignIn alone succeeds.
    /// </summary>
    private bool signedIn = false;
    
    /// <summary>
    /// Every screen centres a box of width by height, and places controls at offsets inside it; the
    /// buttons at y + 250 with height 30 end at 280, inside the 285-high box.
    /// </summary>
    private float width = 300;
    private float height = 285;
    /// <summary>
    /// These input fields are bound to text controls and rewritten on every GUI pass; Show clears
    /// them each time the dialog opens.
    /// </summary>
    private string userName = "";
    private string password = "";
    private string confirmPassword = "";
    private string email = "";
    /// <summary>
    /// Posted as the string "true" or "false" in the Contact field of the registration form.
    /// </summary>
    private bool subscribe = true;
    
    /// <summary>
    /// Text shown by UpdateResultScreen; each coroutine that ends in ShowingResult sets it first.
    /// </summary>
    private string webCallResult = "";
    /// <summary>
    /// Selects the result screen's buttons: a single OK when true, or Cancel and Try Again when
    /// false.
    /// </summary>
    private bool wasWebCallOK = true;
    
    /// <summary>
    /// Message shown under the waiting title; SignIn, GetUserNotes and RegisterNewUser each set
    /// their own text before polling.
    /// </summary>
    private string waitingString = "Please wait";
    private string signedInUserName = "Guest";
    
    
    /// <summary>
    /// Cleared when SaveNotesCoroutine finishes, whatever the outcome.
    /// </summary>
    private bool savingNotes = false;

    /// <summary>
    /// Cleared at the end of SaveLevelCoroutine, after success, failure or a rejected token.
    /// </summary>
    private bool savingLevel = false;

    /// <summary>
    /// Cleared at the end of GetCommunityLevelsCoroutine on every path.
    /// </summary>
    private bool loadingCommunityLevels = false;

    /// <summary>
    /// Set true when GetCommunityLevelsCoroutine ends, even when the request or parse failed, so it
    /// means "attempted" rather than "loaded with data".
    /// </summary>
    private bool haveCommunityLevelsBeenLoaded = false;

    /// <summary>
    /// Keyed by each level's reference; FillCommunityLevelsCollection empties and refills it on
    /// every successful load.
    /// </summary>
    private Dictionary<string, UserLevel> userLevels;

    /// <summary>
    /// Level payload and name posted by SaveLevelCoroutine; they must be set before that coroutine
    /// starts.
    /// </summary>
    private string saveLevelData = "";

    private string saveLevelName = "";    

    /// <summary>
    /// Set by Show so the registration form moves keyboard focus to the user-name field on its
    /// first drawn frame only.
    /// </summary>
    private bool firstPass;

    /// <summary>
    /// Paging values posted unchanged by GetCommunityLevelsCoroutine.
    /// </summary>
    private int page;

    private int recordsPerPage;

    /// <summary>
    /// Level and score posted by RateLevelCoroutine.
    /// </summary>
    private string levelReference;

    private int rating;
    
    public enum DialogType
    {
        UserSignIn,
        UserRegister
    }
    

    private enum DialogStatus
    {
        DialogOpen,
        ContactingWeb,
        ShowingResult
    }
    
    public delegate void UserSignedIn();
    
    /// <summary>
    /// Invoked by GetUserNotes once the notes request succeeds; it stays uninvoked if only the
    /// sign-in step succeeds.
    /// </summary>
    public UserSignedIn OnUserSignedIn;
    
    /// <summary>
    /// Set true by the rating, save-level, save-notes and community-level calls when the server
    /// reports a token problem; this class only ever sets it to true.
    /// </summary>
    public bool BadTokenUsed = false;

    private LogInDialog signInDialog;

    // Use this for initialization
    void Start()
    {
    }
    
    /// <summary>
    /// Must supply customStyles[0], and customStyles[1] for the registration form, because the
    /// dialog screens index them directly.
    /// </summary>
    public GUISkin Skin
    {
        get
        {
            return myskin;
        }
        set
        {
            myskin = value;
        }
    }
    
    public bool DialogActive
    {
        get { return dialogActive; }
    }
    
    /// <summary>
    /// Clears the inputs so earlier entries do not reappear, and puts the dialog in its open state.
    /// In debug builds it prefills test credentials, so signing in needs only one click.
    /// </summary>
    public void Show( DialogType type )
    {
        userName = "";
        password = "";
        confirmPassword = "";
        email = "";
        
        if (Debug.isDebugBuild)
        {
            userName = "TestPlayer";
            password = "password";
        }
        
        currentDialog = type;
        dialogActive = true;
        currentStatus = DialogStatus.DialogOpen;
        
        firstPass = true;
    }
    
    /// <summary>
    /// Must run inside a GUI pass because every screen it draws issues GUI calls. Both dialog types
    /// share the waiting and result screens and differ only in the open form.
    /// </summary>
    public void UpdateGUI()
    {
        if(currentDialog == DialogType.UserRegister)
        {
            if( currentStatus == DialogStatus.DialogOpen )
            {
                UserSignUpDialog();
            }
            if( currentStatus == DialogStatus.ContactingWeb )
            {
                UpdateWaitingScreen();
            }
            if( currentStatus == DialogStatus.ShowingResult )
            {
                UpdateResultScreen();
            }
        }
        
        if(currentDialog == DialogType.UserSignIn)
        {
            if( currentStatus == DialogStatus.DialogOpen )
            {
                UserSignInDialog();
            }
            if( currentStatus == DialogStatus.ContactingWeb )
            {
                UpdateWaitingScreen();
            }
            if( currentStatus == DialogStatus.ShowingResult )
            {
                UpdateResultScreen();
            }
        }
    }
    
    /// <summary>
    /// Sets the dialog skin for its own controls and resets GUI.skin to null at the end, so later
    /// GUI code draws with the default skin.
    /// </summary>
    public void UpdateResultScreen()
    {
        GUI.skin = Skin;
        
        Rect box = new Rect( Screen.width/2 - width/2, Screen.height/2 - height/2, width, height );
        GUI.Box(box, "");
        GUI.Box(box, "");
        GUI.Box(box, "");

        GUI.Box( box, "Complete" );
        GUI.Label( box, webCallResult, GUI.skin.customStyles[0] );
        
        if( wasWebCallOK )
        {
            // The single OK button is 100 wide and centred by offsetting 50 from the screen
            // centre.
            Rect closeButton = new Rect(Screen.width/2 - 50, box.y + height - 40, 100, 25);
            if(GUI.Button( closeButton, "OK" ))
            {
                dialogActive = false;
            }
        }
        else
        {
            // The two 100-wide buttons sit at centre −130 and centre +30, so a 60-pixel gap
            // between them is centred on the screen.
            Rect closeButton = new Rect(Screen.width/2 - 130, box.y + height - 40, 100, 25);
            if(GUI.Button( closeButton, "Cancel" ))
            {
                dialogActive = false;
            }
            Rect tryAgainButton = new Rect(Screen.width/2 + 30, box.y + height - 40, 100, 25);
            if(GUI.Button( tryAgainButton, "Try Again" ))
            {
                // Returns to the form with the previous inputs intact, so the user can correct and
                // resubmit.
                currentStatus = DialogStatus.DialogOpen;
            }
        }
        
        
        GUI.skin = null;
    }
    
    /// <summary>
    /// Drawn on every GUI pass while a coroutine is polling; it has no buttons, so the dialog
    /// cannot be closed until the request ends.
    /// </summary>
    public void UpdateWaitingScreen()
    {
        GUI.skin = Skin;
        
        Rect box = new Rect( Screen.width/2 - width/2, Screen.height/2 - height/2, width, height );
        GUI.Box(box, "");
        GUI.Box(box, "");
        GUI.Box(box, "");
        
        GUI.Box( box, "Please wait" );
        GUI.Label( box, waitingString, GUI.skin.customStyles[0] );
        
        GUI.skin = null;
        
    }
    
    /// <summary>
    /// Sends whatever is typed without validating it; the server reply decides the outcome.
    /// </summary>
    public void UserSignInDialog()
    {
        GUI.skin = Skin;
        
        Rect box = new Rect( Screen.width/2 - width/2, Screen.height/2 - height/2, width, height );
        GUI.Box(box, "");
        GUI.Box(box, "");
        GUI.Box(box, "");

        GUI.Box( box, "Sign In" );
        
        Rect inforBox = new Rect(box.x + 5, box.y + 20, width - 10, 40);
        GUI.Label( inforBox, "Enter your user name and password below to load your game", GUI.skin.customStyles[0] );
        
        Rect userNameBox = new Rect(box.x + 5, box.y + 90, width - 10, 30);
        GUI.Label( userNameBox, "User Name:" );
        
        Rect userInput = new Rect(box.x + 80, box.y + 90, width - 90, 20);
        // The 50 limits the user-name field to 50 characters.
        userName = GUI.TextField( userInput, userName, 50 );
        
        Rect passwordBox = new Rect(box.x + 5, box.y + 130, width - 10, 30);
        GUI.Label( passwordBox, "Password:" );
        
        Rect passwordInput = new Rect(box.x + 80, box.y + 130, width - 90, 20);
        password = GUI.PasswordField( passwordInput, password, '*' );
        
        Rect okButton = new Rect(box.x + width - 110, box.y + 250, 100, 30);
        if(GUI.Button( okButton, "Sign In" ))
        {
            // Started by name, so the string must match the coroutine's method name exactly.
            StartCoroutine( "SignIn" );
        }
        
        Rect cancelButton = new Rect(box.x + width - 220, box.y + 250, 100, 30);
        if(GUI.Button( cancelButton, "Cancel" ))
        {
            dialogActive = false;
        }
        
        
        
        GUI.skin = null;
    }
    
    /// <summary>
    /// Unlike the sign-in form, this form validates the inputs locally and shows the first failing
    /// rule under the fields.
    /// </summary>
    public void UserSignUpDialog()
    {
        GUI.skin = Skin;
        
        Rect box = new Rect( Screen.width/2 - width/2, Screen.height/2 - height/2, width, height );
        GUI.Box(box, "");
        GUI.Box(box, "");
        GUI.Box(box, "");
        
        // Control names let the first-pass block at the end of this method move focus by name.
        GUI.SetNextControlName("TheBox");
        GUI.Box( box, "New User" );
        
        Rect inforBox = new Rect(box.x + 5, box.y + 23, width - 10, 40);
        GUI.Label( inforBox, "Fill in the details below for your FREE Hollow Oak Games log in!", GUI.skin.customStyles[0] );
        
        Rect userNameBox = new Rect(box.x, box.y + 70, 110, 30);
        GUI.Label( userNameBox, "User Name:", GUI.skin.customStyles[1] );
        GUI.SetNextControlName("UserNameControl");
        Rect userInput = new Rect(box.x + 115, box.y + 70, width - 125, 20);
        userName = GUI.TextField( userInput, userName, 50 );
        
        Rect passwordBox = new Rect(box.x, box.y + 100, 110, 30);
        GUI.Label( passwordBox, "Password:", GUI.skin.customStyles[1] );
        
        Rect passwordInput = new Rect(box.x + 115, box.y + 100, width - 125, 20);
        password = GUI.PasswordField( passwordInput, password, '*' );
        
        Rect confirmBox = new Rect(box.x, box.y + 130, 110, 30);
        GUI.Label( confirmBox, "Confirm Password:" , GUI.skin.customStyles[1] );
        
        Rect confirmInput = new Rect(box.x + 115, box.y + 130, width - 125, 20);
        confirmPassword = GUI.PasswordField( confirmInput, confirmPassword, '*' );
        
        Rect emailBox = new Rect(box.x, box.y + 160, 110, 30);
        GUI.Label( emailBox, "Email:", GUI.skin.customStyles[1] );
        
        Rect emailInput = new Rect(box.x+115, box.y + 160, width - 125, 20);
        email = GUI.TextField( emailInput, email );
        
        Rect contactToggle = new Rect(box.x + 5, box.y + 190, width - 5, 25);
        subscribe = GUI.Toggle(contactToggle , subscribe, "");
        
        Rect contactBox = new Rect(box.x + 28, box.y + 190, width - 40, 30);
        GUI.Label( contactBox, "Subscribe to the Hollow Oak Games newsletter.");
        
        Rect stringChecker = new Rect(box.x + 5, box.y + 210, width - 10, 30);
        // Shows an empty label once all rules pass.
        GUI.Label( stringChecker, UserSignInCheckString, GUI.skin.customStyles[0] );
        
        // Register can be clicked only while UserSignInCheckString returns an empty string.
        GUI.enabled = IsUserSignupDataValid;
        Rect okButton = new Rect(box.x + width - 110, box.y + 250, 100, 30);
        if(GUI.Button( okButton, "Register" ))
        {
            StartCoroutine( "RegisterNewUser" );
        }
        // Restores the enabled state from GUIManager rather than true, so Cancel follows the
        // global screen setting.
        GUI.enabled = GUIManager.Instance.GUIScreensEnabled;
        
        Rect cancelButton = new Rect(box.x + width - 220, box.y + 250, 100, 30);
        if(GUI.Button( cancelButton, "Cancel" ))
        {
            dialogActive = false;
        }
        
        
        GUI.skin = null;
        
        // Runs once after Show, setting focus last so it targets controls already named this
        // frame.
        if( firstPass )
        {
            firstPass = false;
            GUI.FocusControl("TheBox");
            GUI.FocusControl("UserNameControl");
        }
    }
    
    /// <summary>
    /// Checks the rules in a fixed order and returns the message for the first one that fails, or
    /// an empty string when all pass. For example, the user name "Sam" with the password "abc12"
    /// passes the name checks but fails the length-6 password check, so that message is shown.
    /// </summary>
    private string UserSignInCheckString
    {
        get
        {
            if( userName == "" )
            {
                return "Please enter a user name";
            }
            
            // A name of 15 or more characters fails here, although the text field accepts up to
            // 50.
            if( userName.Length > 14 )
            {
                return "Please enter a username under 15 letters";
            }
            
            if( password == "" || password.Length < 6 )
            {
                return "Please enter a password of 6 - 20 letters or numbers";
            }
            
            if( password != confirmPassword )
            {
                return "The confirmation password does not match the password";
            }
            if( !email.Contains("@") || !email.Contains(".") || email.Length < 5 )
            {
                return "Please enter an email address";
            }
            
            
            return "";
        }
    }
    
    #region Web Calls
    /// <summary>
    /// Runs only after a successful SignIn, which has already filled userReference and userToken.
    /// It ends in ShowingResult on every path, so the sign-in dialog's result appears only after
    /// this second call.
    /// </summary>
    private IEnumerator GetUserNotes()
    {
        currentStatus = DialogStatus.ContactingWeb;
        waitingString = "Getting your saved information";
        
        WWWForm form = new WWWForm();
        form.AddField("UserReference", userReference);
        form.AddField("ApplicationReference",ApplicationReference);
        form.AddField("Token", userToken);
        
        WWW www = new WWW("https://www.hollowoakgames.example/dataservices/GetUserMetaData.aspx", form);

        // Checks once a second and stops as soon as the request finishes or reports an error.
        while (!www.isDone && www.error == null)
        {
            yield return new WaitForSeconds(1);
        }
        
        if(www.error != null )
        {
            webCallResult = string.Format( "An unexpected error occured sending your details to our servers. Details of this error have been logged" );
            DebugHelper.Log( "Error during webcall " + www.error );
            wasWebCallOK = false;
        }
        else
        {
            string result = www.data;
            
            // Each call creates its own reader and destroys it after use, so no parse state
            // carries over between requests.
            WebServiceResultReader resultReader = ScriptableObject.CreateInstance("WebServiceResultReader") as WebServiceResultReader;
            resultReader.Initialize( result );
            
            if( resultReader.IsOutputValid )
            {
                if( resultReader.Result )
                {
                    webCallResult = string.Format( "Welcome back {0}\n\nEnjoy your game!", userName );
                    wasWebCallOK = true;
                    
                    signedInUserName = userName;
                    
                    signedIn = true;
                    
                    if( OnUserSignedIn != null )
                    {
                        OnUserSignedIn();
                    }
                }
                else
                {
                    // Failure details are upper-cased before the comparison, so the server's
                    // casing does not matter.
                    switch(resultReader.Details.ToUpper())
                    {
                        case "UNKNOWN":
                            webCallResult = string.Format( "An unexpected error occured sending your details to our servers. Details of this error have been logged" );
                            DebugHelper.Log( "Unknown error during user sign in");
                            break;
                        case "NO USER DATA FOUND":
                            webCallResult = string.Format( "No notes can be found for this application for the given user", userName );
                            break;
                        case "INCORRECT TOKEN":
                            webCallResult = string.Format( "A new token has been generated against this user. The happens when a user has signed in twice without closing a session. Please sign in again.", userName );
                            break;
                        default:
                            webCallResult = string.Format( "An unexpected error occured sending your details to our servers. Details of this error have been logged" );
                            DebugHelper.Log( "Unknown error during user sign in - possible exception" );
                            break;
                    }
                    wasWebCallOK = false;
                }
            }
            else
            {
                webCallResult = string.Format( "An unexpected error occured sending your details to our servers. Details of this error have been logged"  );
                DebugHelper.Log( "WebServicesResultReader returned IsOutputValid = false");
                wasWebCallOK = false;
            }
            
            Destroy( resultReader );
        }
        
        // Runs after both the error and the parse paths, so the waiting screen always gives way to
        // a result.
        currentStatus = DialogStatus.ShowingResult;

    }
    
    /// <summary>
    /// Runs in the background without touching the dialog status or result text; failures are only
    /// logged or flagged.
    /// </summary>
    private IEnumerator RateLevelCoroutine()
    {
        WWWForm form = new WWWForm();
        form.AddField("UserReference", userReference);
        form.AddField("Token", userToken);
        form.AddField("LevelReference", levelReference);
        form.AddField("Rating", rating);

        WWW www = new WWW("https://www.hollowoakgames.example/DataServices/RateUserDefinedLevel.aspx", form);

        while (!www.isDone && www.error == null)
        {
            yield return new WaitForSeconds(1);
        }


        if (www.error != null)
        {
            DebugHelper.Log("There was an error rating the level");
            DebugHelper.Log(www.error);
        }
        else
        {
            WebServiceResultReader wrr = ScriptableObject.CreateInstance("WebServiceResultReader") as WebServiceResultReader;
            wrr.Initialize(www.data);
            if (wrr.IsOutputValid)
            {
                if (!wrr.Result)
                {
                    // Compared exactly, without upper-casing, so only this casing sets the flag.
                    if (wrr.Details == "BAD TOKEN USED")
                    {
                        BadTokenUsed = true;
                    }
                    else
                    {
                        DebugHelper.Log(string.Format("Could not rate level {0}", wrr.Details));
                    }
                }
            }
            else
            {
                DebugHelper.Log("There was an error saving the data");
            }
            Destroy(wrr);
        }
    }

    /// <summary>
    /// Like rating, it leaves the dialog screens alone; savingLevel is cleared at the end whatever
    /// the outcome.
    /// </summary>
    private IEnumerator SaveLevelCoroutine()
    {
        WWWForm form = new WWWForm();
        form.AddField("ApplicationReference", ApplicationReference);
        form.AddField("UserReference", userReference);
        form.AddField("Data", saveLevelData);
        form.AddField("LevelName", saveLevelName);
        form.AddField("Token", userToken);

        WWW www = new WWW("https://www.hollowoakgames.example/DataServices/AddUserDefinedLevel.aspx", form);

        while (!www.isDone && www.error == null)
        {
            yield return new WaitForSeconds(1);
        }


        if (www.error != null)
        {
            DebugHelper.Log("There was an error saving the data");
            DebugHelper.Log(www.error);
        }
        else
        {
            WebServiceResultReader wrr = ScriptableObject.CreateInstance("WebServiceResultReader") as WebServiceResultReader;
            wrr.Initialize(www.data);
            if (wrr.IsOutputValid)
            {
                if (!wrr.Result)
                {
                    // Any other failure detail is logged without being examined further.
                    if (wrr.Details == "COULD NOT AUTHENTICATE TOKEN")
                    {
                        BadTokenUsed = true;
                    }
                    else
                    {
                        DebugHelper.Log("Could not save level");
                    }
                }
            }
            else
            {
                DebugHelper.Log("There was an error saving the data");
            }
            Destroy(wrr);
        }

        savingLevel = false;
    }
    
    /// <summary>
    /// Posts the notes held by UserServices.Instance, not the userNotes field of this class.
    /// </summary>
    private IEnumerator SaveNotesCoroutine()
    {
        WWWForm form = new WWWForm();
        form.AddField("ApplicationReference", ApplicationReference);
        form.AddField("UserReference", userReference);
        form.AddField("MetaData", UserServices.Instance.UserNotes.Data);
        form.AddField("Token", userToken);
        
        WWW www = new WWW("https://www.hollowoakgames.example/DataServices/UpdateUserMetaData.aspx", form);

        while (!www.isDone && www.error == null)
        {
            yield return new WaitForSeconds(1);
        }


        if (www.error != null)
        {
            DebugHelper.Log("There was an error saving the data");
            DebugHelper.Log(www.error);
        }
        else
        {
            WebServiceResultReader wrr = ScriptableObject.CreateInstance("WebServiceResultReader") as WebServiceResultReader;
            wrr.Initialize(www.data);
            if (wrr.IsOutputValid)
            {
                if (!wrr.Result)
                {
                    // Exact, case-sensitive match; any other failure detail is silently ignored.
                    if (wrr.Details == "Incorrect Token")
                    {
                        BadTokenUsed = true;
                        
                    }
                }
            }
            else
            {
                DebugHelper.Log("There was an error saving the data");
            }
            Destroy(wrr);
        }
        
        savingNotes = false;
    }
    
    
    /// <summary>
    /// Sends the typed name as UserReference and the MD5 hex of the password rather than the
    /// password itself. On success it stores the returned reference and token and hands over to
    /// GetUserNotes; otherwise it goes straight to the result screen.
    /// </summary>
    private IEnumerator SignIn()
    {
        WWWForm form = new WWWForm();
        form.AddField("UserReference", userName );
        form.AddField("Password", Md5Sum( password ) );
        
        // Set after the form is built but before the first yield, so the waiting screen replaces
        // the form on the next GUI pass.
        currentStatus = DialogStatus.ContactingWeb;
        waitingString = "Contacting the Hollow Oak Games server";

        bool success = false;
        
        WWW www = new WWW("https://www.hollowoakgames.example/DataServices/GetUserReference.aspx", form);

        while (!www.isDone && www.error == null)
        {
            yield return new WaitForSeconds(1);
        }
        
        
        if(www.error != null )
        {
            webCallResult = string.Format( "An unexpected error occured sending your details to our servers. Details of this error have been logged" );
            DebugHelper.Log( "Error during webcall " + www.error );
            wasWebCallOK = false;
        }
        else
        {                
            string result = www.data;
            
            WebServiceResultReader resultReader = ScriptableObject.CreateInstance("WebServiceResultReader") as WebServiceResultReader;
            resultReader.Initialize( result );
            
            if( resultReader.IsOutputValid )
            {
                if( resultReader.Result )
                {
                    // Details for a success hold the reference and token separated by a comma:
                    // "42,abc" gives userReference "42" and userToken "abc".
                    string [] userDetails = resultReader.Details.Split(",".ToCharArray());
                    userReference = userDetails[0];
                    userToken = userDetails[1];

                    webCallResult = "You are now signed in.  Enjoy your game!";
                    wasWebCallOK = true;

                    success = true;
                }
                else
                {
                    switch(resultReader.Details.ToUpper())
                    {
                        case "UNKNOWN":
                            webCallResult = string.Format( "An unexpected error occured sending your details to our servers. Details of this error have been logged" );
                            DebugHelper.Log( "Unknown error during user sign in");
                            break;
                        case "NO USER REFERENCE FOUND":
                            webCallResult = string.Format( "The user {0} with the given password does not exist.  Please try again", userName );
                            break;
                        case "TOKEN COULD NOT BE GENERATED":
                            webCallResult = "The server could not generate a token at this time.\nPlease try again later";
                            break;
                        default:
                            webCallResult = string.Format( "An unexpected error occured sending your details to our servers. Details of this error have been logged" );
                            DebugHelper.Log( "Unknown error during user sign in - possible exception" );
                            break;
                    }
                    wasWebCallOK = false;
                }
            }
            else
            {
                webCallResult = string.Format( "An unexpected error occured sending your details to our servers. Details of this error have been logged"  );
                DebugHelper.Log( "WebServicesResultReader returned IsOutputValid = false");
                wasWebCallOK = false;
            }
            
            Destroy( resultReader );
        }
        
        // On success the status stays ContactingWeb, so the waiting screen remains visible while
        // GetUserNotes runs.
        if (!success)
        {
            currentStatus = DialogStatus.ShowingResult;
        }
        else
        {
            StartCoroutine( "GetUserNotes" );
        }
    }
    
    /// <summary>
    /// Hashes the password as SignIn does, so the stored value matches what a later sign-in sends.
    /// It passes the e-mail through Encode and always ends in ShowingResult.
    /// </summary>
    private IEnumerator RegisterNewUser()
    {
        WWWForm form = new WWWForm();
        form.AddField("UserName", userName );
        form.AddField("Password", Md5Sum( password ) );
        form.AddField("EmailAddress", Encode( email ) );
        
        string contact = "true";
        currentStatus = DialogStatus.ContactingWeb;
        waitingString = "Registering user";
        if( !subscribe )
        {
            contact = "false";
        }
        
        form.AddField("Contact", contact );
        
        WWW www = new WWW("https://www.hollowoakgames.example/DataServices/AddNewUser.aspx", form);

        while (!www.isDone && www.error == null)
        {
            yield return new WaitForSeconds(1);
        }
        
        if(www.error != null )
        {
            webCallResult = string.Format( "An unexpected error occured sending your details to our servers. Details of this error have been logged" );
            DebugHelper.Log( "Error during webcall " + www.error );
            wasWebCallOK = false;
        }
        else
        {
            string result = www.data;
            
            WebServiceResultReader resultReader = ScriptableObject.CreateInstance("WebServiceResultReader") as WebServiceResultReader;
            resultReader.Initialize( result );
            
            if( resultReader.IsOutputValid )
            {
                if( resultReader.Result )
                {
                    webCallResult = "Thanks for registering. You can use your log in anywhere and keep track of your progress.";
                    wasWebCallOK = true;
                }
                else
                {
                    switch(resultReader.Details.ToUpper())
                    {
                        case "DUPLICATE IP ADDRESS WITHIN 10 MINUTES":
                            webCallResult = string.Format( "A new user was recently added from this IP address.  Please try again later");
                            break;
                        case "USERNAME EXISTS":
                            webCallResult = string.Format( "A user called {0} already exists.  Please choose a different name", userName );
                            // Clearing the name makes Try Again reopen the form with the check
                            // message asking for a new name.
                            userName = "";
                            break;
                        default:
                            webCallResult = string.Format( "An unexpected error occured sending your details to our servers. Details of this error have been logged" );
                            DebugHelper.Log( "Unknown error during user register - possible exception" );
                            // The unrecognised detail is logged so the cause can be traced from
                            // the log.
                            DebugHelper.Log( resultReader.Details.ToUpper() );
                            break;
                    }
                    wasWebCallOK = false;
                }
            }
            else
            {
                webCallResult = string.Format( "An unexpected error occured sending your details to our servers. Details of this error have been logged"  );
                DebugHelper.Log( "WebServicesResultReader returned IsOutputValid = false");
                wasWebCallOK = false;
            }
            
            Destroy( resultReader );
        }
        
        currentStatus = DialogStatus.ShowingResult;
    }
    #endregion
    
    /// <summary>
    /// Hashes the UTF-8 bytes with MD5 and writes each of the 16 bytes as two lower-case hex
    /// digits, for example 10 becomes "0a".
    /// </summary>
    public string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);


        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Without PadLeft, bytes below 16 would give one digit and shift every later digit.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        // Sixteen bytes already give 32 characters, so this padding leaves the string unchanged.
        return hashString.PadLeft(32, '0');


    }

    /// <summary>
    /// Creates a temporary Encode instance, encrypts with a fixed key and destroys the instance
    /// before returning, so no instance outlives the call.
    /// </summary>
    public string Encode (string strToEncrypt)
    {
        Encode crypter = ScriptableObject.CreateInstance("Encode") as Encode;

        string encrypted = crypter.Encrypt(strToEncrypt, "ENCRYPTION_KEY_PLACEHOLDER");

        UnityEngine.Object.Destroy(crypter);

        return encrypted;
    }
    
    /// <summary>
    /// True exactly when UserSignInCheckString finds no failing rule.
    /// </summary>
    private bool IsUserSignupDataValid
    {
        get
        {
            if( UserSignInCheckString == "" )
            {
                return true;
            }
            
            return false;
        }
    }
    
    
         /// <summary>
         /// Requests one page of levels with the stored credentials and, on success, rebuilds
         /// userLevels. Failures set webCallResult and wasWebCallOK but leave currentStatus alone,
         /// so the dialog screens do not change.
         /// </summary>
         private IEnumerator GetCommunityLevelsCoroutine()
    {

        WWWForm form = new WWWForm();
        form.AddField("UserReference", userReference);
        form.AddField("Token", userToken);
        form.AddField("ApplicationReference", ApplicationReference);
        form.AddField("Page", page);
        form.AddField("RecordsPerPage", recordsPerPage);

        WWW www = new WWW("https://www.hollowoakgames.example/DataServices/GetUserLevels.aspx", form);

        while (!www.isDone && www.error == null)
        {
            yield return new WaitForSeconds(1);
        }


        if (www.error != null)
        {
            DebugHelper.Log("There was an error saving the data");
            DebugHelper.Log(www.error);
        }
        else
        {
            string result = www.data;

            WebServiceResultReader resultReader = ScriptableObject.CreateInstance("WebServiceResultReader") as WebServiceResultReader;
            resultReader.Initialize(result);

            if (resultReader.IsOutputValid)
            {
                if (resultReader.Result)
                {
                    // On success, Details holds the encoded record list that
                    // FillCommunityLevelsCollection parses.
                    FillCommunityLevelsCollection(resultReader.Details);
                }
                else
                {
                    switch (resultReader.Details.ToUpper())
                    {
                        case "UNKNOWN":
                            webCallResult = string.Format("An unexpected error occured loading the data. Details of this error have been logged");
                            DebugHelper.Log("Unknown error during GetUserLevels");
                            break;
                        case "NO RECORDS FOUND":
                            webCallResult = string.Format("There are no user levels to download");
                            DebugHelper.Log("No records to download in Get User Levels");
                            break;
                        case "COULD NOT AUTHENTICATE TOKEN":
                            webCallResult = string.Format("Unable to authenticate token");
                            DebugHelper.Log("Bad token used");
                            // This is the only failure case here that also sets BadTokenUsed.
                            BadTokenUsed = true;
                            break;
                        default:
                            webCallResult = string.Format("An unexpected error occured loading data. Details of this error have been logged");
                            DebugHelper.Log(string.Format("Unknown error during get community levels - possible exception {0}",resultReader.Details));
                            break;
                    }
                    wasWebCallOK = false;
                }
            }
            else
            {
                webCallResult = string.Format("An unexpected error occured loading data. Details of this error have been logged");
                DebugHelper.Log(string.Format("Unknown error during get community levels - possible exception - output was {0}",result));
                wasWebCallOK = false;
            }

            Destroy(resultReader);
        }

        // Both flags are set after every outcome, so callers waiting on loadingCommunityLevels
        // always see it end.
        loadingCommunityLevels = false;
        haveCommunityLevelsBeenLoaded = true;
    }

    /// <summary>
    /// Parses records of the form
    /// Ref:…,DateAdded:…,Rating:…,Data:…,LevelName:…,UserName:…,NumberOfTimesPlayed:…,HasUserPlayed:…
    /// in that order, with the next record starting at ",Ref:". Each loop cuts one field off the
    /// front of data and strips the field's label. Numeric, date and boolean fields go through
    /// Convert, and Add throws if two records share a reference.
    /// </summary>
    private void FillCommunityLevelsCollection(string data)
    {
        bool done = false;

        if (userLevels == null)
        {
            userLevels = new Dictionary<string,UserLevel>();
        }

        // Cleared on every call so a new page replaces the previous entries.
        userLevels.Clear();

        while (!done)
        {
            // The loop continues only while another record's DateAdded label remains.
            if (data.Contains("DateAdded:"))
            {

                // Everything before ",DateAdded" is the reference with its label; data is then
                // advanced to start at the DateAdded label.
                string reference = data.Substring(0,data.IndexOf(",DateAdded"));
                data = data.Substring(data.IndexOf("DateAdded"), data.Length - data.IndexOf("DateAdded"));
                // Four characters is the length of "Ref:", so "Ref:L1" becomes "L1".
                reference = reference.Substring(4, reference.Length - 4);

                string dateAdded = data.Substring(0,data.IndexOf(",Rating:"));
                data = data.Substring(data.IndexOf("Rating:"), data.Length - data.IndexOf("Rating:"));
                // Ten characters is the length of "DateAdded:".
                dateAdded = dateAdded.Substring(10, dateAdded.Length - 10);

                string rating = data.Substring(0, data.IndexOf(",Data:"));
                data = data.Substring(data.IndexOf("Data:"), data.Length - data.IndexOf("Data:"));
                // Seven characters is the length of "Rating:", so "Rating:4" becomes "4" and later
                // 4.
                rating = rating.Substring(7, rating.Length - 7);

                string dataString = data.Substring(0, data.IndexOf(",LevelName:"));
                data = data.Substring(data.IndexOf("LevelName:"), data.Length - data.IndexOf("LevelName:"));
                // Five characters is the length of "Data:".
                dataString = dataString.Substring(5, dataString.Length - 5);

                string levelName = data.Substring(0, data.IndexOf(",UserName:"));
                data = data.Substring(data.IndexOf("UserName:"), data.Length - data.IndexOf("UserName:"));
                // Ten characters is the length of "LevelName:".
                levelName = levelName.Substring(10, levelName.Length - 10);

                string userName = data.Substring(0, data.IndexOf(",NumberOfTimesPlayed:"));
                data = data.Substring(data.IndexOf("NumberOfTimesPlayed:"), data.Length - data.IndexOf("NumberOfTimesPlayed:"));
                // Nine characters is the length of "UserName:".
                userName = userName.Substring(9, userName.Length - 9);

                string numberOfTimesPlayed = data.Substring(0, data.IndexOf(",HasUserPlayed:"));
                data = data.Substring(data.IndexOf("HasUserPlayed:"), data.Length - data.IndexOf("HasUserPlayed:"));
                // Twenty characters is the length of "NumberOfTimesPlayed:".
                numberOfTimesPlayed = numberOfTimesPlayed.Substring(20, numberOfTimesPlayed.Length - 20);

                string hasUserPlayed = "";
                // Another ",Ref:" marks a following record; without one, this is the last record.
                if (data.Contains("Ref:"))
                {
                    hasUserPlayed = data.Substring(0, data.IndexOf(",Ref:"));
                    data = data.Substring(data.IndexOf("Ref:"), data.Length - data.IndexOf("Ref:"));
                }
                else
                {
                    // Drops the final character of the remaining text and stops the loop after
                    // this record.
                    hasUserPlayed = data.Substring(0, data.Length - 1);
                    done = true;
                }
                
                // Fourteen characters is the length of "HasUserPlayed:".
                hasUserPlayed = hasUserPlayed.Substring(14, hasUserPlayed.Length - 14);


                // Each level is a new ScriptableObject owned by the dictionary, which is cleared
                // but not destroyed on the next load.
                UserLevel ul = ScriptableObject.CreateInstance("UserLevel") as UserLevel;

                ul.Data = dataString;
                ul.DateAdded = Convert.ToDateTime(dateAdded);
                ul.LevelName = levelName;
                ul.Rating = Convert.ToInt32(rating);
                ul.Reference = reference;
                ul.UserName = userName;
                DebugHelper.Log(numberOfTimesPlayed);
                DebugHelper.Log(hasUserPlayed);
                ul.NumberOfTimesPlayed = Convert.ToInt32(numberOfTimesPlayed);
                ul.HasUserPlayed = Convert.ToBoolean(hasUserPlayed);

                userLevels.Add(reference, ul);
            }
            else
            {
                done = true;
            }
        }

    }
    
    
}
