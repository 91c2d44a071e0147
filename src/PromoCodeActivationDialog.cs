/*
 * Shows a "please wait" panel while a promo code is checked by a web service, then queues an OK
 * dialog with the result. Process fills the shared WebServiceCaller with the code, user reference
 * and app key and starts the call. OnProcessComplete clears active, so UpdateGUI returns true, and
 * raises the member level to 1 on success.
 */
using UnityEngine;

public class PromoCodeActivationDialog : IGUIDialog
{
	/// <summary>
	/// Stays true until the web call completes.
	/// </summary>
	private bool active = true;

	public PromoCodeActivationDialog ()
	{
	}
	
	public bool UpdateGUI ()
	{
		Rect boxRect = new Rect (100, 100, Screen.width - 200, Screen.height - 200);
		GUI.Box (boxRect, "");
		GUI.Box (boxRect, "");

		GUI.Box (boxRect, "");

		GUI.Box (boxRect, "Upgrade");

		GUI.Label (new Rect (130, 150, Screen.width - 260, 100), "Please wait.", GUI.skin.customStyles [0]);
		return !active;
	}
	
	public void Process (string PromoCode)
	{
		// The caller is shared through Instance, so it is reset before this call's parameters are
		// added.
		WebServiceCaller.Instance.Reset ();
		WebServiceCaller.Instance.AddParameter ("promocode", PromoCode);
		WebServiceCaller.Instance.AddParameter ("userref", UserServices.Instance.UserReference);
		WebServiceCaller.Instance.AddParameter ("appkey", UserServices.Instance.ApplicationID.ToString ());
		WebServiceCaller.Instance.BeginCall ("http://www.gamestudio.example/DataServices/UsePromoCode.aspx", new WebServiceCaller.CallComplete (OnProcessComplete));
	}

	private void OnProcessComplete ()
	{
		active = false;
		if (WebServiceCaller.Instance.Errored == true) {
			QuickOKDialog q = new QuickOKDialog ();
			q.DialogText = "There was a problem autorizing your code.  Please try again or\ncontact support@gamestudio.example for help";
			q.Header = "Error during promo authorization";
			GUIManager.Instance.AddDialog (q);
		} else {
			QuickOKDialog q = new QuickOKDialog ();
			q.Header = "Authorization complete";
			q.DialogText = "Welcome to the full beta version of The Machine\n\nEnjoy your stay!";
			GUIManager.Instance.AddDialog (q);
			// Only a call that did not error upgrades the member level.
			UserServices.Instance.UserNotes.MemberLevel = 1;
		}
	}
}
