using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds typed key-value notes plus a member level and packs them into one line of text,
/// "key;type;value" entries joined by "|", read back by Load.
/// </summary>
public class UserNotes : ScriptableObject
{
	// Member level
	private int memberLevel;
	
	// Notes dictionary
	private Dictionary<String, object> notes;
	
	// Progress dialog
	private SaveUserNotesDialog progressDialog;
	
	// Data error dialog
	private DataErrorDialog dataErrorDialog;
	
	// Member level attribute
	public int MemberLevel
	{
		get { return this.memberLevel; }
		set { this.memberLevel = value; }
	}
	
	// Notes for the user last time they played
	public String Data
	{
		get
		{
			// An empty or missing dictionary is written as "None", which Load recognises in any
			// letter case.
			if (this.notes == null || this.notes.Count == 0)
			{
				return "None";
			}
			else
			{
				String notesPart;
				String result = "";
				foreach (String key in this.notes.Keys)
				{
					// The type name written here must match a case label in ObjectValueToString
					// and ParseNotesPart; a null value is written with no type, which ParseNotesPart
					// skips, so it reads back as missing. A key or string value holding ";" or "|"
					// would split wrongly on load.
					notesPart = key + ";" + (this.notes[key] == null ? "" : this.notes[key].GetType().ToString()) + ";" + this.ObjectValueToString(notes[key]);
					result += notesPart + "|";
				}
				
				// Drops the trailing "|". Example: entries "A;System.Int32;3" and
				// "B;System.Boolean;True" give "A;System.Int32;3|B;System.Boolean;True".
				return result.Substring(0, result.Length - 1);
			}
		}
	
	}
	
	// Obtain an object's value as a string
	private String ObjectValueToString(object obj)
	{
		String result = "";
		
		// Types other than the five listed, and null, fall to default and are written as an empty
		// value. ParseNotesPart then skips them on load, so they are lost.
		switch (obj == null ? "" : obj.GetType().ToString())
		{
			case "System.Int32":
				result = ((int)obj).ToString();
				break;
				
			case "System.String":
				result = (String)obj;
				break;
				
			// An int/int dictionary is written as "key%value" pairs joined by commas, e.g. {1:5,
			// 2:7} gives "1%5,2%7".
			case "System.Collections.Generic.Dictionary`2[System.Int32,System.Int32]":
				foreach (int key in ((Dictionary<int, int>)obj).Keys)
				{
					result += key.ToString() + "%" + ((Dictionary<int, int>)obj)[key].ToString() + ",";
				}
				// Drops the last comma; an empty dictionary is written as an empty value.
				result = result.TrimEnd(',');
				break;
			
			case "System.Boolean":
				result = ((Boolean)obj).ToString();
				break;
				
			case "System.Single":
				// Single.ToString and Convert.ToSingle both use the current culture, so the text
				// must be read under the same culture it was written in.
				result = ((Single)obj).ToString();
				break;
				
			default:
				break;
		}
		
		return result;
	}
	
	// Parse notes part
	private void ParseNotesPart(String notesPart)
	{
		String[] breakdown = notesPart.Split(';');
		
		// Only the first three pieces are used. An entry with fewer than three pieces throws here
		// or when reading breakdown[2].
		switch(breakdown[1])
		{
			case "System.Int32":
				// Add throws on a duplicate key. Keys are not upper-cased here, so they stay
				// exactly as they were saved.
				notes.Add(breakdown[0], Convert.ToInt32(breakdown[2]));
				break;
			
			case "System.String":
				notes.Add(breakdown[0], breakdown[2]);
				break;
				
			case "System.Boolean":
				notes.Add(breakdown[0], Convert.ToBoolean(breakdown[2]));
				break;
				
			case "System.Single":
				notes.Add(breakdown[0], Convert.ToSingle(breakdown[2]));
				break;
				
			case "System.Collections.Generic.Dictionary`2[System.Int32,System.Int32]":
				Dictionary<int, int> dictionaryRet = new Dictionary<int, int>();
				String[] dictionaryParts = breakdown[2].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				
				foreach (String part in dictionaryParts)
				{
					String[] dictionaryElement = part.Split('%');
					dictionaryRet.Add(Convert.ToInt32(dictionaryElement[0]), Convert.ToInt32(dictionaryElement[1]));
				}
				
				notes.Add(breakdown[0], dictionaryRet);
				break;
				
			default:
				break;
		}
	}
	
	// Load this data. It comes as <member level>,<notes>, split at the first comma
	public void Load(String userNotes)
	{
		// Replaces any earlier notes, so loading twice does not merge entries.
		this.notes = new Dictionary<String, object>();
		// Only the first comma splits level from notes, because dictionary values contain commas
		// of their own. Example: "3,A;System.Int32;4" gives level 3 and notes "A;System.Int32;4".
		// With no comma, IndexOf returns -1 and Substring throws.
		int separatorIndex = userNotes.IndexOf(",");
		String level = userNotes.Substring(0, separatorIndex);
		String notes = userNotes.Substring(separatorIndex + 1, userNotes.Length - separatorIndex - 1);
		
		this.MemberLevel = Convert.ToInt32(level);
		
		if (notes.ToUpper() != "NONE")
		{
			String[] notesParts = notes.Split('|');
			
			foreach (String notesPart in notesParts)
			{
				this.ParseNotesPart(notesPart);
				
			}
		}
		
	}
	
	// Get an int value
	public int GetValue(String key, int defaultValue)
	{
		if (this.notes == null)
		{
			this.notes = new Dictionary<String, object>();
		}
		
		// Keys are stored upper-cased, so "score" and "SCORE" refer to the same entry. A missing
		// key is stored with the default, so the next save writes it.
		if (!this.notes.ContainsKey(key.ToUpper()))
		{
			this.notes.Add(key.ToUpper(), defaultValue);
		}
		
		// The cast throws if the key already holds a value of another type.
		return (int)this.notes[key.ToUpper()];
	}
	
	// Set the value
	public void SetValue(String key, object value)
	{
		if (this.notes == null)
		{
			this.notes = new Dictionary<String, object>();
		}
		
		if (!this.notes.ContainsKey(key.ToUpper()))
		{
			this.notes.Add(key.ToUpper(), value);
		}
		else
		{
			this.notes[key.ToUpper()] = value;
		}
	}
	
	// Get a single value
	public float GetValue(String key, float defaultValue)
	{
		if (this.notes == null)
		{
			this.notes = new Dictionary<String, object>();
		}
		
		if (!this.notes.ContainsKey(key.ToUpper()))
		{
			this.notes.Add(key.ToUpper(), defaultValue);
		}
		
		return (float)this.notes[key.ToUpper()];
	}
	
	// Get a string value
	public String GetValue(String key, String defaultValue)
	{
		if (this.notes == null)
		{
			this.notes = new Dictionary<String, object>();
		}
		
		if (!this.notes.ContainsKey(key.ToUpper()))
		{
			this.notes.Add(key.ToUpper(), defaultValue);
		}
		
		return (String)this.notes[key.ToUpper()];
	}
	
	// Get a boolean value
	public bool GetValue(String key, bool defaultValue)
	{
		if (this.notes == null)
		{
			this.notes = new Dictionary<String, object>();
		}
		
		if (!this.notes.ContainsKey(key.ToUpper()))
		{
			this.notes.Add(key.ToUpper(), defaultValue);
		}
		
		return (bool)this.notes[key.ToUpper()];
	}
	
	// Get an int/int dictionary
	public Dictionary<int, int> GetValue(String key, Dictionary<int, int> defaultValue)
	{
		if (this.notes == null)
		{
			this.notes = new Dictionary<String, object>();
		}
		
		if (!this.notes.ContainsKey(key.ToUpper()))
		{
			this.notes.Add(key.ToUpper(), defaultValue);
		}
		
		return (Dictionary<int, int>)this.notes[key.ToUpper()];
	}
	
	// Save the notes
	public void SaveNotes()
	{
		// Online players get a notice and a call to the data service. Everyone else is written to
		// local application data at once.
		if (UserServices.Instance.ServiceType == UserServices.UserServiceTypes.Facebook)
		{
			if (this.progressDialog == null)
			{
				this.progressDialog = new SaveUserNotesDialog();
			}
			
			this.progressDialog.Header = "Save";
			this.progressDialog.Information = "Saving";
			// The notice stays up until SaveNotesCallBack sets Remove, because UpdateGUI returns
			// Remove.
			this.progressDialog.Remove = false;
			GUIManager.Instance.AddNotificationDialog(this.progressDialog);
			
			WebServiceCaller.Instance.Reset();
			WebServiceCaller.Instance.AddParameter("ApplicationReference", UserServices.Instance.ApplicationID.ToString());
			WebServiceCaller.Instance.AddParameter("UserReference", UserServices.Instance.UserReference);		
			// Data is read at call time, so changes made after this point go out only with the
			// next save.
			WebServiceCaller.Instance.AddParameter("MetaData", this.Data);
			WebServiceCaller.Instance.AddParameter("Token", UserServices.Instance.UserToken);
			WebServiceCaller.Instance.BeginCall("https://www.gamedata.example/DataServices/UpdateUserMetaData.aspx", new WebServiceCaller.CallComplete(this.SaveNotesCallBack));
		}
		else
		{
			// Simply save the locally cached data for non-facebook users
			UserServices.Instance.LocalApplicationData.SetCurrentUserData(this.Data);	
			UserServices.Instance.LocalApplicationData.Save();
		}
	}
	
	// Callback
	public void SaveNotesCallBack()
	{
		DebugHelper.Log("Saved user notes");
		// Closes the "Saving" notice whether the call worked or failed, before any error dialog is
		// shown.
		this.progressDialog.Remove = true;
		if (WebServiceCaller.Instance.Errored)
		{
			// An error occurred - this is because another user has signed in since this user
			// signed in at it overwrote the token. Do they really want to be signed in?
			switch(WebServiceCaller.Instance.ErrorDetail)
			{
				// The service sends this detail when a later sign-in has replaced this session's
				// token.
				case "Incorrect Token":
					this.ShowDataError("Error", "Your data cannot be saved as another user has signed in with your user name and password.\n\nPlease sign in again.", "OK");
					break;
					
				default:
					this.ShowDataError("Error", "An unknown error during save", "OK");
					break;
			}
		}
		
	}
	
	// Show error dialog
	public void ShowDataError(String Header, String Caption, String ButtonCaption)
	{
		this.dataErrorDialog = ScriptableObject.CreateInstance("DataErrorDialog") as DataErrorDialog;
		this.dataErrorDialog.ButtonCaption = ButtonCaption;
		this.dataErrorDialog.Header = Header;
		this.dataErrorDialog.Information = Caption;
		GUIManager.Instance.AddDialog(this.dataErrorDialog);
	}
}
