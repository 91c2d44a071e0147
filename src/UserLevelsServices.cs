/*
 * Keeps the list of community levels and makes the server calls that load, save and rate them, all
 * through the shared WebServiceCaller singleton, whose callbacks read their results from that
 * instance. Initialise must run first to create the list. A load sets loadingCommunityLevels and
 * clears haveCommunityLevelsBeenLoaded. Its completion either empties the list and shows an error
 * or parses the reply into new UserLevel objects, and either way flips both flags back, so callers
 * can poll them. A successful rating clears the loaded flag so the list is fetched again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

public class UserLevelsServices : ScriptableObject
{
	private List<UserLevel>		userLevels;
	private bool				haveCommunityLevelsBeenLoaded;
	private	bool				loadingCommunityLevels;
	private DataErrorDialog 	dataErrorDialog;
	private ProgressDialog		progressDialog;

	/// <summary>
	/// Receives the raw result text of a successful save.
	/// </summary>
	public delegate void SaveUserLevelCompleted(string LevelReference);
	/// <summary>
	/// Holds only the callback of the latest SaveLevel call.
	/// </summary>
	private SaveUserLevelCompleted	OnSaveUserLevelCompleted;
	
	public List<UserLevel> UserLevels
	{
		get{return userLevels;}
	}
	
	/// <summary>
	/// Linear search returning the first level whose Reference matches, or null when none does.
	/// Initialise must have run, so that userLevels is not null.
	/// </summary>
	public UserLevel GetUserLevelForReference(string Ref)
	{
		foreach(UserLevel ul in userLevels)
		{
			if(ul.Reference == Ref)
				return ul;
		} 

		return null;
	}
	
	public void Initialise()
	{
		userLevels = new List<UserLevel>();
		this.haveCommunityLevelsBeenLoaded = false;
		this.loadingCommunityLevels = false;
	}
	public bool HaveCommunityLevelsBeenLoaded
	{
		get{return this.haveCommunityLevelsBeenLoaded;}
		// The public setter lets callers clear the flag to force a reload.
		set{this.haveCommunityLevelsBeenLoaded = value;}
	}
	public bool LoadingCommunityLevels
	{
		get{return this.loadingCommunityLevels;}
	}
	
	/// <summary>
	/// A call made while a load is pending is only logged and dropped, not queued. Page and
	/// RecordsPerPage are sent as decimal text together with the session token.
	/// </summary>
	public void LoadCommunityLevels(int Page, int RecordsPerPage)
	{
		if(this.loadingCommunityLevels)
		{
			DebugHelper.Log("Load community levels - you cannot do this if a load is already in progress");
		}
		else
		{
			this.loadingCommunityLevels = true;
			this.haveCommunityLevelsBeenLoaded = false;
			WebServiceCaller.Instance.Reset();
			WebServiceCaller.Instance.AddParameter("UserReference",UserServices.Instance.UserReference);
			WebServiceCaller.Instance.AddParameter("Token",UserServices.Instance.UserToken);
			WebServiceCaller.Instance.AddParameter("ApplicationReference",UserServices.Instance.ApplicationID.ToString());
			WebServiceCaller.Instance.AddParameter("Page",Page.ToString());
			WebServiceCaller.Instance.AddParameter("RecordsPerPage",RecordsPerPage.ToString());
			WebServiceCaller.Instance.BeginCall("https://www.zalravex.example/DataServices/GetUserLevels.aspx",
			                                    new WebServiceCaller.CallComplete(OnLoadCommunityLevelsComplete));
		}
	}

	/// <summary>
	/// Sends the same request plus the Facebook friends list, so UserServices must hold a
	/// FacebookUser.
	/// </summary>
	public void LoadCommunityLevelsForFriends(int Page, int RecordsPerPage)
	{	
		if(this.loadingCommunityLevels)
		{
			DebugHelper.Log("Load community levels - you cannot do this is a load is already in progress");
		}
		else
		{
			this.loadingCommunityLevels = true;
			this.haveCommunityLevelsBeenLoaded = false;
			
			WebServiceCaller.Instance.Reset();
			WebServiceCaller.Instance.AddParameter("UserReference",UserServices.Instance.UserReference);
			WebServiceCaller.Instance.AddParameter("Token",UserServices.Instance.UserToken);
			WebServiceCaller.Instance.AddParameter("ApplicationReference",UserServices.Instance.ApplicationID.ToString());
			WebServiceCaller.Instance.AddParameter("Page",Page.ToString());
			WebServiceCaller.Instance.AddParameter("RecordsPerPage",RecordsPerPage.ToString());
			WebServiceCaller.Instance.AddParameter("Friends",UserServices.Instance.FacebookUser.FriendsList);
			WebServiceCaller.Instance.BeginCall("https://www.zalravex.example/DataServices/GetUserLevelsOfFriends.aspx",
			                                    new WebServiceCaller.CallComplete(OnLoadCommunityLevelsComplete));
			
		}
	}
	/// <summary>
	/// Unlike the paged loads, this does not check for a pending load and sends no token. Its reply
	/// goes through the same parser, so the list is replaced by whatever records come back.
	/// </summary>
	public void LoadCommunityLevelsForSingleLevel(string LevelReference)
	{
		this.loadingCommunityLevels = true;
		this.haveCommunityLevelsBeenLoaded = false;
		WebServiceCaller.Instance.Reset();
		WebServiceCaller.Instance.AddParameter("UserReference",UserServices.Instance.UserReference);
		WebServiceCaller.Instance.AddParameter("LevelReference",LevelReference);
		WebServiceCaller.Instance.BeginCall("https://www.zalravex.example/DataServices/GetUserLevel.aspx",
		                                    new WebServiceCaller.CallComplete(OnLoadCommunityLevelsComplete));
	}
	/// <summary>
	/// On error, the list is emptied so stale levels are not shown, and the upper-cased text picks
	/// the message. On success, the finally block resets both flags even if parsing throws, so
	/// loadingCommunityLevels cannot stay true, though the exception still propagates.
	/// </summary>
	private void OnLoadCommunityLevelsComplete()
	{
		if(WebServiceCaller.Instance.Errored)
		{
			this.haveCommunityLevelsBeenLoaded = true;
			this.loadingCommunityLevels = false;
			if(userLevels != null)
				userLevels.Clear();

			switch(WebServiceCaller.Instance.ErrorDetail.ToUpper())
			{
			case "NO RECORDS FOUND":
				ShowOneButtonDialog("Loading levels","There were no levels to download.\nPlease try again later","OK");
				break;
			case "COULD NOT AUTHENTICATE TOKEN":
				ShowOneButtonDialog("Loading levels","Your session has expired. This may be because you have signed in again at another location without closing this session.\nPlease sign in again","OK");
				break;
			default:
				ShowOneButtonDialog("Loading levels","There was an unexpected error downloaded the community levels.\nPlease try again later","OK");
				DebugHelper.Log(WebServiceCaller.Instance.ErrorDetail);
				break;
			}
		}
		else
		{
			try
			{
				FillCommunityLevelsCollection(WebServiceCaller.Instance.Result);
			}
			finally
			{
				this.haveCommunityLevelsBeenLoaded = true;
				this.loadingCommunityLevels = false;
			}
		}
	}
	/// <summary>
	/// One DataErrorDialog instance is reused, so a later message replaces the text of an earlier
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
	/// Parses records in the form
	/// Ref:,DateAdded:,Rating:,Data:,LevelName:,UserName:,FBSig:,NumberOfTimesPlayed:,HasUserPlayed:,
	/// with records joined by ",Ref:". Each field is cut at the comma before the next label and
	/// then stripped of its own label. The list is cleared first, so the result replaces any
	/// earlier load, and a value containing the next field's label would cut that field short.
	/// </summary>
	private void FillCommunityLevelsCollection(string data)
	{
		bool finished = false;
		if(userLevels == null)
			userLevels = new List<UserLevel>();

		userLevels.Clear();
		
		while(!finished)
		{
			if(data.Contains("DateAdded:"))
			{
				// For "Ref:L7,DateAdded:..." this takes "Ref:L7", moves data to start at
				// "DateAdded", then drops the 4 label characters to leave "L7". Each later field
				// repeats this with its own label's length.
				string reference = data.Substring(0,data.IndexOf(",DateAdded"));
				data = data.Substring(data.IndexOf("DateAdded"),data.Length - data.IndexOf("DateAdded"));
				reference = reference.Substring(4,reference.Length - 4);
				
				string dateAdded = data.Substring(0,data.IndexOf(",Rating:"));
				data = data.Substring(data.IndexOf("Rating:"),data.Length - data.IndexOf("Rating:"));
				dateAdded = dateAdded.Substring(10,dateAdded.Length - 10);
				
				string rating = data.Substring(0,data.IndexOf(",Data:"));
				data = data.Substring(data.IndexOf("Data:"),data.Length - data.IndexOf("Data:"));
				rating = rating.Substring(7,rating.Length - 7);
				
				string levelData = data.Substring(0,data.IndexOf(",LevelName:"));
				data = data.Substring(data.IndexOf("LevelName:"),data.Length - data.IndexOf("LevelName:"));
				levelData = levelData.Substring(5,levelData.Length - 5);
				
				string levelName = data.Substring(0,data.IndexOf(",UserName:"));
				data = data.Substring(data.IndexOf("UserName:"),data.Length - data.IndexOf("UserName:"));
				levelName = levelName.Substring(10,levelName.Length - 10);
				
				string userName = data.Substring(0,data.IndexOf(",FBSig:"));
				data = data.Substring(data.IndexOf("FBSig:"),data.Length - data.IndexOf("FBSig:"));
				userName = userName.Substring(9,userName.Length - 9);
				
				string FBSig = data.Substring(0,data.IndexOf(",NumberOfTimesPlayed:"));
				data = data.Substring(data.IndexOf("NumberOfTimesPlayed:"),data.Length - data.IndexOf("NumberOfTimesPlayed:"));
				FBSig = FBSig.Substring(6,FBSig.Length - 6);
				
				string numberOfTimesPlayed = data.Substring(0,data.IndexOf(",HasUserPlayed:"));
				data = data.Substring(data.IndexOf("HasUserPlayed:"),data.Length - data.IndexOf("HasUserPlayed:"));
				numberOfTimesPlayed = numberOfTimesPlayed.Substring(20,numberOfTimesPlayed.Length - 20);
				
				string hasUserPlayed = "";
				// A further "Ref:" means another record follows. Without one, this is the last
				// record, and the reply's final character is dropped along with it.
				if(data.Contains("Ref:"))
				{
					hasUserPlayed = data.Substring(0,data.IndexOf(",Ref:"));
					data = data.Substring(data.IndexOf("Ref:"),data.Length - data.IndexOf("Ref:"));
				}
				else
				{
					hasUserPlayed = data.Substring(0,data.Length - 1);
					finished = true;
				}
				
				hasUserPlayed = hasUserPlayed.Substring(14,hasUserPlayed.Length - 14);
				
				UserLevel ul = ScriptableObject.CreateInstance("UserLevel")as UserLevel;
				ul.Data = levelData;
				// The invariant culture makes the date parse independent of the player's locale
				// settings.
				ul.DateAdded = Convert.ToDateTime(dateAdded, CultureInfo.InvariantCulture);
				ul.LevelName = levelName;

				Debug.Log(rating);
				// The rating is read as a float and rounded to the nearest whole number, ties to
				// even, so "3.6" gives 4 and "2.5" gives 2.
				ul.Rating = Convert.ToInt32(float.Parse(rating, CultureInfo.InvariantCulture));
				ul.Reference = reference;
				ul.UserName = userName;
				ul.FBSig = FBSig;
				ul.NumberOfTimesPlayed = Convert.ToInt32(numberOfTimesPlayed);
				// Convert.ToBoolean accepts "True" or "False" in any letter case and throws on
				// other text.
				ul.HasUserPlayed = Convert.ToBoolean(hasUserPlayed);
				userLevels.Add(ul);

			}
			else
			{
				// Text without "DateAdded:" ends the loop, so an empty reply leaves an empty list.
				finished = true;
			}

		}
	}
	
	//---------------------------------------------------------------------------------------------
	// Save methods
	//---------------------------------------------------------------------------------------------
	public void SaveLevel(string LevelName, string LevelData, SaveUserLevelCompleted SaveUserLevelCallback)
	{
		// The callback is reset first, so a null argument cannot leave an earlier caller's
		// callback in place.
		OnSaveUserLevelCompleted = null;
		if(SaveUserLevelCallback != null)
		{
			OnSaveUserLevelCompleted = SaveUserLevelCallback;
		}

		if(progressDialog == null)
		{
			progressDialog = ScriptableObject.CreateInstance("ProgressDialog")as ProgressDialog;
		}
		progressDialog.Header = "Please wait";
		progressDialog.Information = "Saving level";
		progressDialog.Remove = false;
		// SaveLevelComplete removes this box whatever the outcome.
		GUIManager.Instance.AddNotificationDialog(progressDialog);
		

		DebugHelper.Log(string.Format("Saving level with user reference {0}", UserServices.Instance.UserReference));
		WebServiceCaller.Instance.Reset();
		WebServiceCaller.Instance.AddParameter("ApplicationReference",UserServices.Instance.ApplicationID.ToString());
		WebServiceCaller.Instance.AddParameter("UserReference",UserServices.Instance.UserReference);
		WebServiceCaller.Instance.AddParameter("Data",LevelData);
		WebServiceCaller.Instance.AddParameter("LevelName",LevelName);
		WebServiceCaller.Instance.AddParameter("Token",UserServices.Instance.UserToken);
		WebServiceCaller.Instance.BeginCall("https://www.zalravex.example/DataServices/AddUserDefinedLevel.aspx",
		                                    new WebServiceCaller.CallComplete(SaveLevelComplete));

	}
	/// <summary>
	/// The progress box is removed first. On success, the callback, if any, gets the raw result
	/// text. Token errors get the session message, and all other errors a generic one.
	/// </summary>
	private void SaveLevelComplete()
	{
		progressDialog.Remove = true;
		if(WebServiceCaller.Instance.Errored)
		{
			switch(WebServiceCaller.Instance.ErrorDetail.ToUpper())
			{
			case "COULD NOT AUTHENTICATE TOKEN":
				ShowOneButtonDialog("Error saving level","Your session on the server has expired.\nThis may be because you signed in at another location and did not end this session","OK");
				break;
			default:
				ShowOneButtonDialog("Error saving level","There was an unexpected error saving the level.\nPlease try again later","OK");
				break;
			}
		}
		else
		{
			if(OnSaveUserLevelCompleted != null)
				OnSaveUserLevelCompleted.Invoke(WebServiceCaller.Instance.Result);
		}
	}

	//---------------------------------------------------------------------------------------------
	// Rate methods
	//---------------------------------------------------------------------------------------------
	public void RateLevel(string LevelReference, int Rating)
	{
		// Sends the rating as decimal text; no progress box is shown for this call.
		WebServiceCaller.Instance.Reset();
		WebServiceCaller.Instance.AddParameter("UserReference",UserServices.Instance.UserReference);
		WebServiceCaller.Instance.AddParameter("Token",UserServices.Instance.UserToken);
		WebServiceCaller.Instance.AddParameter("LevelReference",LevelReference);
		WebServiceCaller.Instance.AddParameter("Rating",Rating.ToString());
		WebServiceCaller.Instance.BeginCall("https://www.zalravex.example/DataServices/RateUserDefinedLevel.aspx",
		                                    new WebServiceCaller.CallComplete(RateLevelComplete));
	}
	/// <summary>
	/// The session message appears only for "BAD TOKEN USED", not the token text the load and save
	/// handlers match; any other error gets a generic message.
	/// </summary>
	private void RateLevelComplete()
	{
		if(WebServiceCaller.Instance.Errored)
		{
			switch(WebServiceCaller.Instance.ErrorDetail.ToUpper())
			{
			case "BAD TOKEN USED":
				ShowOneButtonDialog("Error rating level","Your session on the server has expired.\nThis may be because you signed in at another location and did not end this session.","OK");
				break;
			default:
				ShowOneButtonDialog("Error rating level","There was an unexpected error rating the level.\nPlease try again later","OK");
				break;
			}
		}
		else
		{
			// The list is loaded again to show the new rating and the played tick.
			this.haveCommunityLevelsBeenLoaded = false;
		}
	}

}
