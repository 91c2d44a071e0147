/*
 * Shows the rating prompt after a community level is completed. It keeps the chosen rating across
 * draws until Continue is pressed. Continue sends the rating when one was picked. On Facebook it
 * may also post a story to the level's author, and it always returns to the main menu. LevelToRate
 * must be set before Continue is pressed, because it identifies the level being rated.
 */
using UnityEngine;

public class CommunityLevelCompleteDialog : IGUIDialog {
	
	private string levelToRate;
	/// <summary>
	/// -1 means no rating chosen yet; the star buttons set 1 to 5 and the value persists across
	/// draws.
	/// </summary>
	private int rating = -1;
	
	public CommunityLevelCompleteDialog ()
	{
	}
	
	
	public string LevelToRate {
		set{ levelToRate = value; }
	}
	
	
	/// <summary>
	/// Maps layout coordinates, whose box origin is (89, 74), onto a 423x302 box centred on screen;
	/// on 1024x768, (89, 74) maps to (301, 233).
	/// </summary>
	public Rect CalcRect( int x, int y, int width, int height )
	{
		int centerX = Screen.width / 2 - (423 / 2);
		int centerY = Screen.height / 2 - (302 / 2);
		return new Rect( centerX + (x - 89), centerY + (y - 74), width, height );
	}
	
	
	public bool UpdateGUI()
	{
		bool dialogFinished = false;
		int xOffset;
		// Rating buttons step 78 units to the right, giving left edges at 115, 193, 271, 349 and
		// 427.
		int xInc = 78;
		
		GUISkin oldSkin = GUI.skin;
		GUI.skin = GameObjects.Instance.CommunityLevelCompleteSkin;
		
		GUI.Box( CalcRect( 89, 74, 423, 302 ), "" );
		
		GUI.Label( CalcRect( 106, 204, 409, 62 ), "Please help others to find great levels by rating this one.\nClick on a rating below." );
		
		xOffset = 115;
		
		if (GUI.Button( CalcRect( xOffset, 260, 71, 36 ), "1 Star\nPoor" )) {
			rating = 1;
		}
		
		xOffset += xInc;
		
		if (GUI.Button( CalcRect( xOffset, 260, 71, 36 ), "2 Star\nBad" )) {
			rating = 2;
		}
		xOffset += xInc;
		
		if (GUI.Button( CalcRect( xOffset, 260, 71, 36 ), "3 Star\nOK" )) {
			rating = 3;
		}
		xOffset += xInc;
		
		if (GUI.Button( CalcRect( xOffset, 260, 71, 36 ), "4 Star\nGood" )) {
			rating = 4;
		}
		xOffset += xInc;
		
		if (GUI.Button( CalcRect( xOffset, 260, 71, 36 ), "5 Star\nExcellent" )) {
			rating = 5;
		}
		
		GUI.Label( CalcRect( 253, 291, 98, 36 ), RatingString );
		
		if (GUI.Button( CalcRect( 270, 323, 71, 36 ), "Continue" )) {
			dialogFinished = true;
			
			// Without a chosen rating nothing is sent, but the dialog still finishes.
			if (rating > -1) {
				UserServices.Instance.UserLevelsService.RateLevel( levelToRate, rating );
			}
			
			if (UserServices.Instance.ServiceType == UserServices.UserServiceTypes.Facebook) {
				UserLevel ul = UserServices.Instance.UserLevelsService.GetUserLevelForReference( GameManager.Instance.CurrentUserLevelReference );
				
				if (ul != null) {
					// A story goes to the level's author only when the user has not played the
					// level before and the friend check against the author's signature passes.
					if (ul.HasUserPlayed == false && UserServices.Instance.FacebookUser.FriendCheck( ul.FBSig )) {
						DebugHelper.Log( "Friend checked OK" );
						FaceBookHelper.Instance.PostStoryLong( "I've completed your level", "Level completed",
							FaceBookHelper.Instance.CanvassURL,
							"{*actor*} has completed your level in The Machine.", "",
							"http://www.zalravex.example/themachinefb/ac/M01.png",
							FaceBookHelper.Instance.CanvassURL, ul.FBSig );
					}
				} else {
					DebugHelper.Log( "Got a null ul" );
				}
			}
			GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
		}
		
		
		
		GUI.skin = oldSkin;
		
		return dialogFinished;
	}
	
	/// <summary>
	/// Maps the stored rating to the text under the buttons; values outside -1 and 1..5 give an
	/// empty string.
	/// </summary>
	string RatingString
	{
		get {
			string ret = "";
			switch (rating) {
			case -1:
				ret = "Not rated";
				break;
			case 1:
				ret = "Poor";
				break;
			case 2:
				ret = "Bad";
				break;
			case 3:
				ret = "OK";
				break;
			case 4:
				ret = "Good";
				break;
			case 5:
				ret = "Excellent";
				break;
			}
			return ret;
		}
	}
}
