/*
 * Draws the centred defeat panel shown when the boss wins, with two exits. "Main Menu" switches
 * the game state. "Try Again" tears down the current level before loading level 51 again. Either
 * button makes UpdateGUI report the dialog as finished.
 */
using UnityEngine;

public class BossATronWinsDialog : IGUIDialog {
	
	public BossATronWinsDialog ()
	{
	}
	
	public bool UpdateGUI()
	{
		bool closeDialog = false;
		
		GUISkin oldSkin = GUI.skin;
		GUI.skin = GameObjects.Instance.LevelCompleteSkin;
		
		// Same centring scheme as the other end-of-level panels: half the screen minus half the
		// texture, using integer division.
		Rect textureRect = new Rect( (Screen.width / 2) - (GameObjects.Instance.bossatronWinsTexture.width / 2),
									 (Screen.height / 2) - (GameObjects.Instance.bossatronWinsTexture.height / 2),
									 GameObjects.Instance.bossatronWinsTexture.width,
									 GameObjects.Instance.bossatronWinsTexture.height );
		
		GUI.DrawTexture( textureRect, GameObjects.Instance.bossatronWinsTexture );
		
		Rect labelRect = new Rect( textureRect.xMin + 105,
								   textureRect.yMin + 95,
								   279, 66 );
		
		GUI.Label( labelRect, "BOSSATRON POWNED YOU" );
		
		Rect mmRect = new Rect( textureRect.xMin + 239,
							    textureRect.yMin + 160,
								106, 77 );
		
		if (GUI.Button( mmRect, "Main Menu" )) {
			closeDialog = true;
			GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
		}
		
		Rect tryAgainRect = new Rect( textureRect.xMin + 70,
							    textureRect.yMin + 160,
								106, 77 );
		
		if (GUI.Button( tryAgainRect, "Try Again" ) ) {
			
			// The current level is destroyed before the reload, so the old level's objects are
			// gone when the new one is built.
			GameManager.Instance.CurrentLevel.DestroyLevel();
			// Level 51 is the boss level, so this button retries the same fight.
			GameManager.Instance.LoadLevel( 51 );
			
			closeDialog = true;
		}
		
		
		
		GUI.skin = oldSkin;
		
		return closeDialog;
	}
}
