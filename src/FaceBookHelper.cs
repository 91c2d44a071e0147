/*
 * Connects a Unity web-player game to the Facebook canvas page that hosts it. It reads URL
 * parameters from the page through JavaScript calls, exposes them as facts about the session,
 * forwards posting and redirect commands to page functions, and sends signed REST API requests.
 * Start queues the parameter names. Update then asks the page for the head of that queue one name
 * at a time, and waits until SetResult overwrites the shared result field. RunQuery and GetFriends
 * build sorted parameter sets, MakeAPICall signs them, and RunAPICall posts them and hands the
 * reply body to a callback. Setup happens only while the user service type is Facebook.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Security.Cryptography;

public class FaceBookHelper : MonoBehaviour
{
    /// <summary>
    /// Cached by Instance after the first successful scene search.
    /// </summary>
    private static FaceBookHelper instance;
    private string notLoadedString = "notloaded";
    /// <summary>
    /// Answers received from the page, keyed by parameter name; GetParameter reads from here and
    /// Update writes here.
    /// </summary>
    private Dictionary<string, string> urlParameters;
    public string DebugLog = "Debugging...";
    /// <summary>
    /// Names still to be requested. Update always asks for index 0 and removes a name only once it
    /// is answered, so names are requested in the order they were added.
    /// </summary>
    private List<string> urlParametersToFind;
    
    /// <summary>
    /// While a request is open this holds the GUID from currentKey. Any SetResult call replaces it,
    /// and that difference is how Update detects that an answer arrived.
    /// </summary>
    private string result = "";
    private string currentKey;
    private string currentParameter;
    
    /// <summary>
    /// True between sending a request and storing its answer, so Update never has more than one
    /// page request open.
    /// </summary>
    private bool awaitingResponse = false;
    
    /// <summary>
    /// Compared with fb_sig_api_key in AreWeOnFacebook and sent with every API call.
    /// </summary>
    private string apiKey = "YOUR_FACEBOOK_API_KEY";
    /// <summary>
    /// Used only by GetSignature, where it is appended to the signed text; it is never added as a
    /// form field itself.
    /// </summary>
    private string applicationSecret = "YOUR_FACEBOOK_APP_SECRET";
    /// <summary>
    /// Passed by AuthorizeApplication as the return target after login.
    /// </summary>
    private string canvassURL = "http://apps.facebook.com/machinefb/";
    
    private bool newParametersAdded = false;
    
    
    /// <summary>
    /// When true, UserID and the three session checks return fixed answers, and the story posts
    /// that check it skip the page call.
    /// </summary>
    private bool emulateFaceBookConnectionForTesting = false;
    public bool FaceBookEnabled = true;
    /// <summary>
    /// Returned by UserID instead of fb_sig_user while emulating.
    /// </summary>
    private string emulateFackBookConnectionUserSignature = "100000000000001";
    
    /// <summary>
    /// Receives the raw response body of a REST call from RunAPICall.
    /// </summary>
    public delegate void APIResultCallback( string result );
    
    public string CanvassURL
    {
        get
        {
            return canvassURL;
        }
    }
    
    private bool started = false;
    
    private FacebookDebug facebookDebugScreen;
    /// <summary>
    /// Created on first read and then reused, so the panel keeps its typed text between openings.
    /// </summary>
    public FacebookDebug FacebookDebugScreen
    {
        get
        {
            if ( null == facebookDebugScreen )
            {
                facebookDebugScreen = new FacebookDebug();
            }
            
            return facebookDebugScreen;
        }
    }
    
    public bool EmulateConnection
    {
        get
        {
            return emulateFaceBookConnectionForTesting;
        }
        set
        {
            emulateFaceBookConnectionForTesting = value;
        }
    }
    
    /// <summary>
    /// Calls Start itself when Unity has not yet done so. It is true only once the queue exists and
    /// every queued name has been answered. Under a non-Facebook service type, Start sets nothing
    /// up and this stays false unless AddParameter created the list.
    /// </summary>
    public bool HaveAllParametersBeenChecked
    {
        get
        {
            
            if ( false == started )
            {
                Start();
            }
            
            if ( urlParametersToFind == null )
                return false;
            
            // There is still at least one parameter to check
            if ( urlParametersToFind.Count > 0 )
                return false;
            
            return true;
        }
    }
    
    /// <summary>
    /// Outside emulation this is "" until the fb_sig_user answer has been stored.
    /// </summary>
    public string UserID
    {
        get
        {
            if ( true == emulateFaceBookConnectionForTesting )
            {
                return emulateFackBookConnectionUserSignature;
            }
            else
            {
                return GetParameter( "fb_sig_user" );
            }
        }
    }
    
    
    /// <summary>
    /// Determines whether the user is on the correct application (Passes correct API key)
    /// </summary>
    /// <value>
    ///   <c>true</c> if correct API key; otherwise, <c>false</c>.
    /// </value>
    public bool AreWeOnFacebook
    {
        // False until fb_sig_api_key has been received and matches apiKey, because GetParameter
        // returns "" for a name it has not stored yet.
        get
        {
            
            if ( true == emulateFaceBookConnectionForTesting )
                return true;
            
            bool returnValue = false;
            string apiKeyInUse = GetParameter( "fb_sig_api_key" );
            if ( apiKeyInUse == this.apiKey )
            {
                returnValue = true;
            }
            return returnValue;
        }
    }
    
    public bool IsUserSignedInToFacebook
    {
        get
        {
            if ( true == emulateFaceBookConnectionForTesting )
                return true;
            
            // Default is assume user is logged in
            bool returnValue = true;
            // A missing parameter comes back as "", so the user counts as signed in while answers
            // are still pending.
            string loggedOutParam = GetParameter( "fb_sig_logged_out_facebook" );
            // If true the user is logged out
            if ( loggedOutParam == "1" )
            {
                returnValue = false;
            }
            return returnValue;
        }
    }
    
    public bool HasUserAuthorizedApp
    {
        get
        {
            if ( true == emulateFaceBookConnectionForTesting )
                return true;
            
            bool returnValue = false;
            // Only the exact value "1" counts; a missing parameter or any other value gives false.
            string authAppParam = GetParameter( "fb_sig_added" );
            if ( authAppParam == "1" )
            {
                returnValue = true;
            }
            return returnValue;
        }
    }
    
    public string ApiKey
    {
        get
        {
            return apiKey;
        }
    }
    
    public static FaceBookHelper Instance
    {
        get
        {
            if ( null == instance )
            {
                // If nothing is found, instance stays null and the scene search repeats on every
                // later access. A wrongly named object is still returned after the warning.
                instance = FindObjectOfType(typeof( FaceBookHelper ) ) as FaceBookHelper;
                if ( null == instance )
                {
                    DebugHelper.Log( "Could not find an instance of FaceBookHelper in the scene" );
                }
                else if ( instance.gameObject.name != "FaceBookHelper" )
                {
                    DebugHelper.Log( "The facebook helper script should be attached to a parent called FaceBookHelper" );
                }
            }
            return instance;
        }
    }
    
    // Use this for initialization
    void Start()
    {
        // The started flag stops the call made from HaveAllParametersBeenChecked and Unity's own
        // call from both rebuilding the table and queue. Under any other service type nothing is
        // created and started stays false.
        if ( UserServices.Instance.ServiceType
            == UserServices.UserServiceTypes.Facebook )
        {
            if ( false == started )
            {
                urlParameters = new Dictionary<string, string>();
                // Add keys to be checked for at the start of the program
    
                urlParametersToFind = new List<string>();
                // Seven names are queued in this order. Each needs its own round trip, so
                // bb_leveldata is requested first and fb_sig_logged_out_facebook last.
                AddParameter( "bb_leveldata" );
                AddParameter( "fb_sig_api_key" );
                AddParameter( "fb_sig_added" );
                AddParameter( "fb_sig_user" );
                AddParameter( "fb_sig_canvas_user" );
                AddParameter( "fb_sig_session_key" );
                AddParameter( "fb_sig_logged_out_facebook" );
                started = true;
            }
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        // Runs one step of the request loop per frame: either open a request for the head of the
        // queue, or check whether the open one was answered.
        if ( UserServices.Instance.ServiceType
            == UserServices.UserServiceTypes.Facebook )
        {
            if ( urlParametersToFind != null )
            {
                // Check If we have stuff to find
                if ( urlParametersToFind.Count > 0 )
                {
                    // If we have stuff to find
                    
                    // If have not got a result then ask for one
                    if ( false == awaitingResponse )
                    {
                        currentParameter = urlParametersToFind[ 0 ];
                        // The same fresh GUID goes into currentKey and result, so the comparison
                        // below stays false until SetResult writes something else.
                        currentKey = Guid.NewGuid().ToString();
                        result = currentKey;
                        awaitingResponse = true;
                        DebugHelper.Log( string.Format( "Asking for url paramter '{0}'", currentParameter ) );
                        // The page is expected to answer through SetResult; until it does, this
                        // branch is not entered again.
                        Application.ExternalCall( "GetURLParameter", currentParameter );
                    }
                    else
                    {
                        // We are awaiting
                        
                        // We are running the game in the editor and will not get a proper result back
                        if ( Application.isEditor )
                        {
                            // In the editor each answer becomes "". Sending takes one frame and
                            // storing takes the next, so the seven startup names clear in fourteen
                            // frames.
                            result = "";
                        }
                        
                        if ( result != currentKey )
                        {
                            // We have gotten a response
                            if ( urlParameters == null )
                                urlParameters = new Dictionary<string, string>();
                            
                            // A name queued again, such as from the debug panel, overwrites its
                            // old value instead of making Dictionary.Add throw.
                            if ( urlParameters.ContainsKey( currentParameter ) )
                            {
                                urlParameters[ currentParameter ] = result;
                            }
                            else
                            {
                                urlParameters.Add( currentParameter, result );
                            }
                            
                            DebugHelper.Log( string.Format( "Adding the url parameter {0} = {1}", currentParameter, result ) );
                            
                            //We can remove this item from the things we have to find
                            urlParametersToFind.Remove( currentParameter );
                            
                            // Clearing the flag lets the next frame request the next queued name.
                            awaitingResponse = false;
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Returns the first key whose stored value equals notLoadedString, or "" when none does.
    /// </summary>
    private string NextParameterToFind()
    {
        string returnValue = "";
        foreach ( string key in urlParameters.Keys )
        {
            if ( urlParameters[ key ] == notLoadedString )
            {
                return key;
            }
        }
        return returnValue;
    }
    
    // Unity will call this script with the Results
    public void SetResult( string Result )
    {
        DebugHelper.Log( string.Format( "Recieved a result of '{0}'", Result ) );
        // Only stores the text; Update compares it with currentKey on its next frame. A value that
        // arrives while no request is open is replaced by the next request's GUID.
        result = Result;
    }
    
    #region Public Facebook Commands
    /// <summary>
    /// Returns "" for a name not yet answered or never queued, and before the table exists. Callers
    /// cannot tell this apart from an answer that was itself empty.
    /// </summary>
    public string GetParameter( string Key )
    {
        if ( urlParameters != null && urlParameters.ContainsKey( Key ) )
        {
            return urlParameters[ Key ];
        }
        else
        {
            DebugHelper.Log( string.Format( "The key {0} does not exist in parameters", Key ) );
            return "";
        }
    }
    
    /// <summary>
    /// A name still pending is not queued twice. A name that was already answered can be queued
    /// again, and Update will then refresh its stored value.
    /// </summary>
    public void AddParameter( string Key )
    {
        DebugHelper.Log( string.Format( "Adding key {0}", Key ) );
        if ( urlParametersToFind == null )
        {
            urlParametersToFind = new List<string>();
        }
        if ( !urlParametersToFind.Contains( Key ) )
        {
            urlParametersToFind.Add( Key );
        }
        else
        {
            DebugHelper.Log( string.Format( "Parameters to find already contains {0}", Key ) );
        }
    }
    
    /// <summary>
    /// The URL is wrapped in a one-element argument array for the page's RedirectToURL function.
    /// </summary>
    public void RedirectToURL( string URL )
    {
        object[] paramArray = new object[ 1 ];
        paramArray[ 0 ] = URL;
        Application.ExternalCall( "RedirectToURL", paramArray );
    }
    
    public void AuthorizeApplication()
    {
        object[] paramArray = new object[ 1 ];
        // Builds the Facebook login address from the app key and the canvas address, then reuses
        // the page's RedirectToURL function to send the user there.
        paramArray[ 0 ] = string.Format( "http://www.facebook.com/login.php?v=1.0&api_key={0}&next={1}&canvas=", apiKey, canvassURL );
        Application.ExternalCall( "RedirectToURL", paramArray );
    }
    
    public void GrantPermissions( string ItemToGrantPermissionTo )
    {
        DebugHelper.Log( "Grant permissions called" );
        object[] paramArray = new object[ 1 ];
        paramArray[ 0 ] = ItemToGrantPermissionTo;
        // Unlike the long story posts, this call is not skipped while emulating.
        Application.ExternalCall( "request_required_permissions", paramArray );
    }
    
    public void PostStory()
    {
        DebugHelper.Log( "PostStory called" );
        object[] paramArray = new object[ 0 ];
        // Sends no arguments and is not skipped while emulating.
        Application.ExternalCall( "post_story", paramArray );
        
        
    }
    
    public void PostStoryLong( string Prompt,
        string PostName,
        string PostHref,
        string Caption,
        string Description,
        string ImageSource,
        string ImageLink )
    {
        DebugHelper.Log( "PostStoryLong called" );
        object[] paramArray = new object[ 8 ];
        paramArray[ 0 ] = Prompt;
        paramArray[ 1 ] = PostName;
        paramArray[ 2 ] = PostHref;
        paramArray[ 3 ] = Caption;
        paramArray[ 4 ] = Description;
        paramArray[ 5 ] = ImageSource;
        paramArray[ 6 ] = ImageLink;
        // Slot 7 is filled with null so that post_story_long always receives eight arguments; the
        // overload below puts a friend there instead.
        paramArray[ 7 ] = null;
        
        if ( false == emulateFaceBookConnectionForTesting )
        {
            // If we are not emulating facebook then post a story
            Application.ExternalCall( "post_story_long", paramArray );
        }
    }
    
    public void PostStoryLong( string Prompt,
        string PostName,
        string PostHref,
        string Caption,
        string Description,
        string ImageSource,
        string ImageLink,
        string Friend )
    {
        DebugHelper.Log( "PostStoryLong called" );
        object[] paramArray = new object[ 8 ];
        paramArray[ 0 ] = Prompt;
        paramArray[ 1 ] = PostName;
        paramArray[ 2 ] = PostHref;
        paramArray[ 3 ] = Caption;
        paramArray[ 4 ] = Description;
        paramArray[ 5 ] = ImageSource;
        paramArray[ 6 ] = ImageLink;
        // Same layout as the overload above, with the friend in the last slot.
        paramArray[ 7 ] = Friend;
        
        if ( false == emulateFaceBookConnectionForTesting )
        {
            // If we are not emulating facebook then post a story
            Application.ExternalCall( "post_story_long", paramArray );
        }
    }
    
    public void PostStoryLongWithLink( string Prompt,
        string PostName,
        string PostHref,
        string Caption,
        string Description,
        string ImageSource,
        string ImageLink,
        string Link,
        string LinkText )
    {
        DebugHelper.Log( "PostStoryLong called" );
        // Nine arguments, sent to a different page function than the eight-argument overloads.
        object[] paramArray = new object[ 9 ];
        paramArray[ 0 ] = Prompt;
        paramArray[ 1 ] = PostName;
        paramArray[ 2 ] = PostHref;
        paramArray[ 3 ] = Caption;
        paramArray[ 4 ] = Description;
        paramArray[ 5 ] = ImageSource;
        paramArray[ 6 ] = ImageLink;
        paramArray[ 7 ] = Link;
        paramArray[ 8 ] = LinkText;
        
        if ( false == emulateFaceBookConnectionForTesting )
        {
            // If we are not emulating facebook then post a story
            Application.ExternalCall( "post_story_long_with_link", paramArray );
        }
    }
    
    /// <summary>
    /// Builds the signature text as key=value pairs in the dictionary's sorted key order, with no
    /// separator between them, and then appends the secret. For example, {api_key=K, v=1.0} gives
    /// "api_key=Kv=1.0" followed by the secret. The MD5 hash of its UTF-8 bytes is returned as 32
    /// lowercase hex characters, two per byte.
    /// </summary>
    private string GetSignature( SortedDictionary<string, string> parameters )
    {
        MD5 md5Hasher = MD5.Create();
        string stringToSign = "";
        
        foreach ( string key in parameters.Keys )
        {
            stringToSign += key + "=" + parameters[ key ];
        }
        
        stringToSign += applicationSecret;
        
        byte[] data = md5Hasher.ComputeHash( Encoding.UTF8.GetBytes( stringToSign ) );
        
        string returnValue = "";
        foreach ( byte itr in data )
        {
            returnValue += itr.ToString( "x2" );
        }
        
        return returnValue;
    }
    #endregion
    #region FQL Calls
    public void RunQuery( string FQL, APIResultCallback callback )
    {
        SortedDictionary<string, string> parameters = new SortedDictionary<string, string>();
        // Ticks from the current time give each call its own call_id.
        parameters.Add( "call_id", System.DateTime.Now.Ticks.ToString() );
        parameters.Add( "query", FQL );
        parameters.Add( "api_key", ApiKey );
        
        // The session key is sent only once the page has supplied a non-empty fb_sig_session_key.
        if ( GetParameter( "fb_sig_session_key" ) != "" )
            parameters.Add( "session_key", GetParameter( "fb_sig_session_key" ) );
        
        MakeAPICall( "Fql.query", parameters, callback );
    }
    
    public void GetFriends( APIResultCallback callback )
    {
        SortedDictionary<string, string> parameters = new SortedDictionary<string, string>();
        parameters.Add( "call_id", System.DateTime.Now.Ticks.ToString() );
        
        parameters.Add( "api_key", ApiKey );
        parameters.Add( "format", "JSON" );
        
        // Without a session key the user id is sent instead.
        if ( GetParameter( "fb_sig_session_key" ) != "" )
            parameters.Add( "session_key", GetParameter( "fb_sig_session_key" ) );
        else
            parameters.Add( "uid", GetParameter( "fb_sig_user" ) );
        
        MakeAPICall( "Friends.get", parameters, callback );
    }
    
    /// <summary>
    /// Adds fields to the caller's dictionary. Dictionary.Add throws if the caller already supplied
    /// method, v or sig.
    /// </summary>
    public void MakeAPICall( string method, SortedDictionary<string, string> parameters, APIResultCallback callback )
    {
        DebugHelper.Log( "Making API Call" );
        parameters.Add( "method", method );
        parameters.Add( "v", "1.0" );
        // Signing after method and v are added covers them too; sig itself is added afterwards
        // because it cannot be part of its own input.
        string signature = GetSignature( parameters );
        parameters.Add( "sig", signature );
        
        StartCoroutine( RunAPICall( parameters, callback ) );
        
    }
    
    IEnumerator RunAPICall( SortedDictionary<string, string> parameters, APIResultCallback callback )
    {
        WWWForm form = new WWWForm();
        foreach ( string key in parameters.Keys )
        {
            // The session key and signature are masked only in the log; the form still gets their
            // real values.
            string loggedValue = ( key == "session_key" || key == "sig" ) ? "***" : parameters[ key ];
            DebugHelper.Log( string.Format( "Adding Key='{0}' Value='{1}'", key, loggedValue ) );
            form.AddField( key, parameters[ key ] );
        }
        
        WWW www = new WWW( "https://api.facebook.com/restserver.php", form );
        
        // Checks completion once a second, so the callback can run up to a second after the reply
        // arrives.
        while ( www.isDone == false )
        {
            yield return new WaitForSeconds( 1 );
        }
        
        DebugHelper.Log( "Run API Call Complete" );
        
        callback( www.data );
    }
    #endregion
    #region enums
    /// <summary>
    /// Load progress of a FacebookUser: NotLoaded at first, Loading after LoadUser, Loaded once
    /// friends arrive or emulation fills the fields.
    /// </summary>
    public enum FacebookObjectStatus
    {
        Loaded,
        Loading,
        NotLoaded
    }
    #endregion
}
