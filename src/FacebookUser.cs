/*
 * Holds one Facebook user's profile fields and friend ids, which are filled in asynchronously.
 * LoadUser marks the object Loading and runs an FQL query through the FaceBookHelper singleton.
 * Its callback copies fields from the reply, then requests the friends list; that second callback
 * marks the object Loaded and keeps the ids as comma-separated text. In emulation, fixed names are
 * set at once and FriendsList reports one fixed id. Until Status is Loaded, the name properties
 * return their fallbacks and FriendCheck returns false.
 */
using System;
using System.Collections.Generic;

public class FacebookUser
{
    private string uid;
    private string first_name;
    private string last_name;
    private string name;
    private string username;
    private string pic_small;
    private string pic_big;
    private string pic_square;
    private string pic;
    
    private string friendsList;
    
    public string FriendsList
    {
        // While emulating, the fixed id is returned whether or not anything was loaded. Otherwise
        // this is null until the friends reply arrives.
        get
        {
            if ( true == FaceBookHelper.Instance.EmulateConnection ) 
            {
                return "100000000000002";   
            }
            
            return friendsList;
        }
    }
    
    private FaceBookHelper.FacebookObjectStatus status = FaceBookHelper.FacebookObjectStatus.NotLoaded;
    
    public FaceBookHelper.FacebookObjectStatus Status
    {
        get
        {
            return status;
        }
    }
    
    public string UID
    {
        get
        {
            return uid;
        }
        
    }
    
    public string FirstName
    {
        get
        {
            return first_name;
        }
    }
    
    public string LastName
    {
        get
        {
            return last_name;
        }
        
    }
    
    public string UserName
    {
        // Falls back in order: username, then first name, then "Name unknown". For example,
        // username "" and first name "Ann" give "Ann".
        get
        {
            if ( !string.IsNullOrEmpty( username ) )
                return username;
            
            if ( !string.IsNullOrEmpty( first_name ) )
                return first_name;
            
            return "Name unknown";
        }
    }
    
    public string FullName
    {
        // The last name is used only together with a first name. First "Ann" and last "" give
        // "Ann"; with no first name the result is "Unknown" even if a last name is known.
        get
        {
            if ( !string.IsNullOrEmpty( first_name ) )
            {
                if ( !string.IsNullOrEmpty( last_name ) )
                    return string.Format( "{0} {1}", first_name, last_name );
                
                return first_name;
            }
            return "Unknown";
        }
    }
    
    public string PicSmall
    {
        get
        {
            return pic_small;
        }
    }
    
    public string PicBig
    {
        get
        {
            return pic_big;
        }
    }
    
    private string PicSquare
    {
        get
        {
            return pic_square;
        }
    }
    
    private string Pic
    {
        get
        {
            return pic;
        }
    }
    
    public void LoadUser( string UID )
    {
        DebugHelper.Log( string.Format( "Load user ({0})", UID ) );
        
        status = FaceBookHelper.FacebookObjectStatus.Loading;
        // The UID text goes into the query unchanged, so "42" gives "...WHERE uid=42".
        string query =
            string.Format( "SELECT uid, first_name, last_name, name, pic_small, pic_big, pic_square, pic, username FROM user WHERE uid={0}", UID );
        
        if ( true == FaceBookHelper.Instance.EmulateConnection )
        {
            DebugHelper.Log( string.Format( "emulating connection" ) );
            // Emulation sets only the names; uid and the picture fields stay null.
            username = "UserName";
            name = "FName LName";
            first_name = "FName";
            last_name = "LName";
            status = FaceBookHelper.FacebookObjectStatus.Loaded;
        }
        else
        {
            DebugHelper.Log( "Calling FQL to load user" );
            FaceBookHelper.Instance.RunQuery( query, LoadUserCallBack );
        }
        
        
    }
    
    private void LoadUserCallBack( string result )
    {
        // Got the user, now get the friends
        DebugHelper.Log( string.Format( "LoadUserCallBack Ran FQL = {0}", result ) );
        // Each user element overwrites every field, so the last element wins. With no elements the
        // fields keep their old values, and friends are still requested below.
        List<string> elements = XMLHelper.GetElements( "user", result );
        foreach ( string element in elements )
        {
            uid = XMLHelper.GetFirstValue( "uid", element );
            first_name = XMLHelper.GetFirstValue( "first_name", element );
            last_name = XMLHelper.GetFirstValue( "last_name", element );
            name = XMLHelper.GetFirstValue( "name", element );
            pic_small = XMLHelper.GetFirstValue( "pic_small", element );
            pic_big = XMLHelper.GetFirstValue( "pic_big", element );
            pic_square = XMLHelper.GetFirstValue( "pic_square", element );
            pic = XMLHelper.GetFirstValue( "pic", element );
            username = XMLHelper.GetFirstValue( "username", element );
        }
        
        DebugHelper.Log( "Making call to get friends" );
        
        FaceBookHelper.Instance.GetFriends( LoadFriendsCallBack );
    }
    
    private void LoadFriendsCallBack( string result )
    {
        DebugHelper.Log( string.Format( "LoadFriendsCallBack Ran GetFriends = {0}", result ) );
        
        status = FaceBookHelper.FacebookObjectStatus.Loaded;
        
        friendsList = result;
        // Friends.get is asked for JSON, so a reply such as "[1,2,3]" becomes "1,2,3".
        friendsList = friendsList.Replace( "[", "" ).Replace( "]", "" ).Trim();
        
        DebugHelper.Log( string.Format( "Friends = {0}", friendsList ) );
        
    }
    
    public bool FriendCheck( string friendCode )
    {
        DebugHelper.Log( string.Format( "Doing friend check on {0}", FriendsList ) );
        
        // No friends list yet (the friends call has not answered): not a friend
        if ( FriendsList == null )
            return false;
        
        // See if the logged in user is friends with the friend
        string[] friendArray = FriendsList.Split( ',' );
        // Each piece is compared exactly, with no trimming. "1,2,3" matches "2", but "1, 2" would
        // leave " 2", which does not.
        foreach ( string friendData in friendArray )
        {
            DebugHelper.Log( string.Format( "Checking {0}", friendData ) );
            if ( friendData == friendCode )
            {
                DebugHelper.Log( "Match found" );
                return true;   
            }
            
        }
        
        DebugHelper.Log( "No match found" );
        
        return false;
    }
}
