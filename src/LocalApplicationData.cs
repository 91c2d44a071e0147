/*
 * Keeps the local save state: a system id, the list of local user names, the current user and one
 * save string per user. These are written line by line to Data.bbd under the user's
 * application-data folder. Load replaces the in-memory state from that file, and may swap a stored
 * placeholder id for a new GUID and write the file back. InitialiseFromUserName adds a user and
 * saves at once. Every line passes through Encode's BumpkinEncrypt on write and BumpkinDecrypt on
 * read. On the Windows and OS X web players nothing is read or written, and a single demouser
 * profile is used.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class LocalApplicationData
{
    /// <summary>
    /// Kept in insertion order and written as one line joined by '|'.
    /// </summary>
    private List<string> users;
    private string currentUser;
    /// <summary>
    /// One save string per user name; the name itself is the key.
    /// </summary>
    private Dictionary<string, string> userSaveData;
    private string systemGuid;
    
    public LocalApplicationData()
    {
        users = new List<string>();
        userSaveData = new Dictionary<string, string>();
    }
    
    public string SystemGUID
    {
        get
        {
            return systemGuid;
        }
    }
    
    public string SaveData( string User )
    {
        // The dictionary indexer throws KeyNotFoundException for a user that has no entry.
        return userSaveData[ User ];
    }
    
    public string CurrentUser
    {
        get
        {
            return currentUser;
        }
    }
    
    public void SetCurrentUserData( string data )
    {
        // Adds or replaces the entry in memory only, until Save runs. A null current user makes
        // the indexer throw.
        userSaveData[ CurrentUser ] = data;
    }
    
    public string ZalraVexDirectory
    {
        get
        {
            // ZalraVex under the application-data folder; the two properties below add TheMachine
            // and then Data.bbd.
            return System.IO.Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), "ZalraVex" );
        }
    }
    
    public string GameSaveDirectory
    {
        get
        {
            return System.IO.Path.Combine( ZalraVexDirectory, "TheMachine" );   
        }
    }
    
    public string DataFile
    {
        get
        {
            return System.IO.Path.Combine( GameSaveDirectory, "Data.bbd" );   
        }
    }
    
    public string CommonFile
    {
        get
        {
            // Shares the file name with DataFile but sits beside the game data, and is only read,
            // as the source of the system id.
            return System.IO.Path.Combine( Application.dataPath, "Data.bbd" );
        }
    }
    
    public bool DoesDataFileExist
    {
        get
        {
            return File.Exists( DataFile );   
        }
    }
    
    private string SystemGUIDString
    {
        get
        {
            // Returns "demouser" on the web players, when the common file is absent, or after a
            // read error. The first line is used as plain text without Encode, and an empty file
            // gives null.
            string newValue = "demouser";
            // otherwise check if data exists in common file
            
            if ( Application.platform == RuntimePlatform.OSXWebPlayer )
            {
                return newValue;
            }
            
            if ( Application.platform == RuntimePlatform.WindowsWebPlayer )
            {
                return newValue;
            }
            
            Debug.Log( string.Format( "Common file = {0}", CommonFile ) );
            if ( File.Exists( CommonFile ) )
            {
                StreamReader sr = null;
                try
                {
                    sr = new StreamReader( CommonFile );
                    newValue = sr.ReadLine();
                }
                catch ( Exception e )
                {
                    Debug.LogError( e.Message );
                }
                finally
                {
                    if ( sr != null )
                    {
                        sr.Close();
                    }
                }
            }
            return newValue;
        }
    }
    
    public void InitialiseFromUserName( string UserName )
    {
        // First check the system id guid
        systemGuid = SystemGUIDString;
        users.Add( UserName );
        currentUser = UserName;
        // Dictionary.Add throws if the name already has save data, and by then it has already been
        // appended to users.
        userSaveData.Add( UserName, "none" );
        Save();
    }
    #region File IO
    /// <summary>
    /// The file layout is the system id, then the users joined by '|', then the current user, then
    /// name and data lines in pairs. For example: id, "Ann|Bob", "Bob", "Ann", "none", "Bob",
    /// "none".
    /// </summary>
    public void Load()
    {
        bool writeNewFile = false;
        bool forceDefault = false;
        
        users.Clear();
        userSaveData.Clear();
        
        if ( Application.platform == RuntimePlatform.WindowsWebPlayer )
        {
            forceDefault = true;   
        }
        
        if ( Application.platform == RuntimePlatform.OSXWebPlayer )
        {
            forceDefault = true;
        }
        
        if ( forceDefault )
        {
            systemGuid = "demouser";
            users.Add( "demouser" );
            currentUser = "demouser";
            userSaveData.Add( "demouser", "none" );
        }
        else
        {
            if ( File.Exists( DataFile ) )
            {
                StreamReader sr = null;
                try
                {
                    sr = new StreamReader( DataFile );
                    systemGuid = ReadLine( sr );
                    // A stored "demouser" or "Impulse" id is replaced with a fresh GUID only when
                    // the common file yields something other than "demouser". Without a common
                    // file the stored id is kept.
                    if ( systemGuid == "demouser" )
                    {
                        // We are using a private build
                        if ( SystemGUIDString != "demouser" )
                        {
                            systemGuid = Guid.NewGuid().ToString();
                            Debug.Log( string.Format( "The new id = {0}", systemGuid ) );
                            writeNewFile = true;
                        }
                    }
                    
                    if ( systemGuid == "Impulse" )
                    {
                        Debug.Log( "It is impulse" );
                        if ( SystemGUIDString != "demouser" )
                        {
                            Debug.Log( "Going to change it now" );
                            systemGuid = Guid.NewGuid().ToString();
                            Debug.Log( string.Format( "The new id = {0}", systemGuid ) );
                            writeNewFile = true;
                        }
                    }
                    
                    string user = ReadLine( sr );
                    // An empty users line splits into one empty name.
                    string[] userArray = user.Split( '|' );
                    foreach ( string u in userArray )
                    {
                        users.Add( u );
                    }
                    currentUser = ReadLine( sr );
                    while ( !sr.EndOfStream )
                    {
                        string readUser = ReadLine( sr );
                        string data = ReadLine( sr );
                        // A repeated name makes Add throw; the empty catch then stops loading and
                        // keeps what was read so far.
                        userSaveData.Add( readUser, data );
                    }
                }
                catch
                {
                }
                finally
                {
                    if ( sr != null )
                    {
                        sr.Close();
                    }
                }
            }
            
            // Rewriting happens only after finally has closed the reader, so the same file is not
            // open twice.
            if ( writeNewFile )
            {
                Save();
            }
        }
    }
    
    private void WriteLine( StreamWriter sw, string line )
    {
        // A new Encode instance is created by name for each line and destroyed afterwards.
        Encode encoder = ScriptableObject.CreateInstance( "Encode" ) as Encode;
        sw.WriteLine( encoder.BumpkinEncrypt( line ) );
        UnityEngine.Object.Destroy( encoder );
    }

    private string ReadLine( StreamReader sr )
    {
        Encode encoder = ScriptableObject.CreateInstance( "Encode" ) as Encode;
        string line = encoder.BumpkinDecrypt( sr.ReadLine() );
        
        return line;
    }
    
    public void Save()
    {
        bool canSave = true;
        
        // First check if on the web
        if ( Application.platform == RuntimePlatform.WindowsWebPlayer )
        {
            canSave = false;
        }
        
        if ( Application.platform == RuntimePlatform.OSXWebPlayer )
        {
            canSave = false;
        }
        
        if ( canSave )
        {
            // Both levels are created if missing, because the StreamWriter below does not create
            // directories.
            if ( false == Directory.Exists( ZalraVexDirectory ) )
            {
                Directory.CreateDirectory( ZalraVexDirectory );
            }
            if ( false == Directory.Exists( GameSaveDirectory ) )
            {
                Directory.CreateDirectory( GameSaveDirectory );
            }
            StreamWriter sw = null;
            try
            {
                // Opening with a path replaces the whole file.
                sw = new StreamWriter( DataFile );
                WriteLine( sw, systemGuid );
                string finalUsers = "";
                foreach ( string u in users )
                {
                    finalUsers += u + "|";
                }
                // ["Ann","Bob"] gives "Ann|Bob|" and then "Ann|Bob". TrimEnd removes every
                // trailing '|', so with ["Ann",""] the empty last name is lost.
                finalUsers = finalUsers.TrimEnd( '|' );
                WriteLine( sw, finalUsers );
                WriteLine( sw, currentUser );
                foreach ( string u in userSaveData.Keys )
                {
                    WriteLine( sw, u );
                    WriteLine( sw, userSaveData[ u ] );   
                }
            }
            catch
            {
                // Any exception ends writing early; finally still closes the writer.
                return;   
            }
            finally
            {
                if ( sw != null )
                {
                    sw.Close();
                }
            }
        }
    }
    #endregion
}
