/*
 * Shows a full-screen panel that asks for a promotional code, with Activate and Close buttons;
 * UpdateGUI runs once per frame and returns true when the panel should go. Activate hands the
 * typed code to a new PromoCodeActivationDialog and queues it, so this panel closes as the
 * activation one opens.
 */
using UnityEngine;

public class PromoCodeDialog : IGUIDialog {

    /// <summary>
    /// Kept across frames because the immediate-mode text area returns the edited text on each
    /// call; without storing it back, typing is lost.
    /// </summary>
    private string promoCode = "";

    public bool UpdateGUI()
    {
        bool retVal = false;

        // Every panel box keeps a 100-pixel margin on each side of the screen, so it scales with
        // screen size.
        Rect shadowRect2 = new Rect(100, 100, Screen.width - 200, Screen.height - 200);
        GUI.Box(shadowRect2, "");
        Rect shadowRect = new Rect(100, 100, Screen.width - 200, Screen.height - 200);
        GUI.Box(shadowRect, "");
        Rect boxRect = new Rect(100, 100, Screen.width - 200, Screen.height - 200);
        GUI.Box(boxRect, "");

        Rect headingRect = new Rect(100, 100, Screen.width - 200, Screen.height - 200);
        GUI.Box(headingRect, "Upgrade");

        Rect heading2Rect = new Rect(130, 110, Screen.width - 260, 100);
        GUI.Label(heading2Rect, "This version of the Machine is currently in beta testing so it cannot yet be purchased.\n\nIf you've been given a promotional code to access the machine please enter it below.", GUI.skin.customStyles[0]);


        Rect codeLabel = new Rect(115, 210, 150, 25);
        GUI.Label(codeLabel, "Enter Promotional Code :");
        promoCode = GUI.TextArea(new Rect(260, 208, 150, 25), promoCode);
        Rect activateButton = new Rect(415, 208, 75, 25);
        if(GUI.Button(activateButton, "Activate"))
        {
            PromoCodeActivationDialog dlg = new PromoCodeActivationDialog();
            // Process runs before the dialog is queued, so the activation dialog already has the
            // code when it is added.
            dlg.Process(promoCode);
            GUIManager.Instance.AddDialog(dlg);
            retVal = true;
        }

        Rect contactUs = new Rect(130, 220, Screen.width - 260, 100);
        GUI.Label(contactUs, "If you would like a promotional code to access The Machine please contact us at support@studio.example or via Facebook.", GUI.skin.customStyles[0]);

        Rect closeRect = new Rect(200, 310, Screen.width - 400, 30);
        if (GUI.Button(closeRect, "Close"))
        {
            retVal = true;
        }


        return retVal;
    }
}
