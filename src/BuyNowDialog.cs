/*
 * Draws the purchase panel, with buttons that depend on the user service type. Every position goes
 * through CalcRect, which centres a 480x380 layout on the screen. On Facebook the panel offers a
 * purchase redirect and a back button. Standalone gets a back button and an external store link.
 * Only the back buttons finish the dialog.
 */
using UnityEngine;

public class BuyNowDialog : IGUIDialog
{
	public BuyNowDialog ()
	{
	}
	
	
	/// <summary>
	/// Maps layout coordinates, whose panel origin is (60, 35), to screen space; on a 1024x768
	/// screen CalcRect(60, 35, 480, 380) gives (272, 194), which centres the 480x380 box.
	/// </summary>
	private Rect CalcRect( int x, int y, int width, int height )
	{
		int centerX = Screen.width / 2 - 240 + x ;
		int centerY = Screen.height / 2 - 190 + y; 
		return new Rect( centerX - 60, centerY - 35, width, height );
	}
	
	
    public bool UpdateGUI()
	{
		bool dialogFinished = false;
		
		GUISkin oldSkin = GUI.skin;
		GUI.skin = GameObjects.Instance.BuyNowSkin;
		
		GUI.Box( CalcRect( 60, 35, 480, 380 ), "" );
		
		// For any service type other than Facebook or Standalone only the empty box is drawn, and
		// the method keeps returning false.
		if (UserServices.Instance.ServiceType == UserServices.UserServiceTypes.Facebook) {
		
			// Default button click
			if (GUI.Button( CalcRect( 80, 330, 270, 67 ), "" )) {
				FaceBookHelper.Instance.RedirectToURL(  string.Format( "https://vault1.secured-url.com/dalvolin/TheMachine/Purchase.aspx?UID={0}&AID={1}", UserServices.Instance.UserReference, UserServices.Instance.ApplicationID ) );
			}

			// The skin is switched before the back button so it draws with the menu style rather
			// than the purchase style.
			GUI.skin = GameObjects.Instance.BuyNowMenuSkin;
			
			if (GUI.Button( CalcRect( 380, 330, 132, 69 ), "" )) {
				GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
				dialogFinished = true;
			}
		}
		
		if (UserServices.Instance.ServiceType == UserServices.UserServiceTypes.Standalone) {
			
			GUI.skin = GameObjects.Instance.BuyNowMenuSkin;
			
			if (GUI.Button( CalcRect( 370, 340, 132, 69 ), "" )) {
				GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
				dialogFinished = true;
			}
			
			GUI.skin = GameObjects.Instance.ImpulseSkin;
			
			// Opening the store link does not close the dialog; only the back button sets
			// dialogFinished.
			if (GUI.Button( CalcRect( 70, 340, 250, 69 ), "" ) ) {
				Application.OpenURL( "http://www.impulsedriven.com/themachine" );
			}
		}
		
		GUI.skin = oldSkin;
		
		return dialogFinished;
	}
}
