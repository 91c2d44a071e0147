/*
 * Draws the centred end-of-game panel shown after the boss is beaten. Its only button records the
 * current level as completed, with cash spent plus cash wasted as the cost. It saves the user's
 * notes when signed in and returns the game to the main menu.
 */
using UnityEngine;

public class BeatBossatronDialog : IGUIDialog {
	
	public BeatBossatronDialog ()
	{
	}
	
	
	public bool UpdateGUI()
	{
		bool closeDialog = false;
		
		GUISkin oldSkin = GUI.skin;
		GUI.skin = GameObjects.Instance.LevelCompleteSkin;
		
		// Centres the texture using integer division, e.g. a 500x300 texture on a 1024x768 screen
		// starts at (262, 234).
		Rect textureRect = new Rect( (Screen.width / 2) - (GameObjects.Instance.endOfLevelTexture.width / 2),
									 (Screen.height / 2) - (GameObjects.Instance.endOfLevelTexture.height / 2),
									 GameObjects.Instance.endOfLevelTexture.width,
									 GameObjects.Instance.endOfLevelTexture.height );
		
		GUI.DrawTexture( textureRect, GameObjects.Instance.endOfLevelTexture );
		
		// Label and button offsets are relative to the texture's top-left, so they stay aligned
		// wherever the texture lands.
		Rect labelRect = new Rect( textureRect.xMin + 115,
								   textureRect.yMin + 90,
								   279, 66 );
		
		GUI.Label( labelRect, "THANK YOU" );
		
		Rect mmRect = new Rect( textureRect.xMin + 157,
							    textureRect.y + 154,
								106, 77 );
		
		if (GUI.Button( mmRect, "Main Menu" )) {
			GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
			closeDialog = true;
			// Mark this level as completed
			GameManager.Instance.UserData.CompletedLevel( GameManager.Instance.CurrentLevel.LevelData.LevelNumber,
															GameManager.Instance.CurrentLevel.LevelData.CashSpent + GameManager.Instance.CurrentLevel.LevelData.CashWasted );
			
			// Notes are only saved for a signed-in user; otherwise the completion is recorded
			// locally without saving notes.
			if (UserServices.Instance.IsUserSignedIn) {
				UserServices.Instance.UserNotes.SaveNotes();
			}
		}
		
		GUI.skin = oldSkin;
		
		return closeDialog;
	}
}
