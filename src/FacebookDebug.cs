/*
 * An on-screen test panel that is drawn only after ShowMe. It lets a tester queue a URL parameter
 * and read its stored value, and run an FQL query to see the raw reply, both through the
 * FaceBookHelper singleton. UpdateGUI has to be called from a GUI pass every frame, and the X
 * button hides the panel again.
 */
using UnityEngine;

public class FacebookDebug : IGUIScreen
{
    private bool visible = false;
    
    private string urlVariable = "Type a url variable here";
    private string urlResult = "none";
    private string fql = "Type FQL here";
    private string fqlResult = "none";
    
    public void ShowMe()
    {
        visible = true;
    }
    
    #region Ingui
    public void UpdateGUI()
    {
        if ( true == visible )
        {
            // Inset 10 pixels on every side; an 800 by 600 screen gives a 780 by 580 panel.
            Rect boundingRect = new Rect( 10, 10, Screen.width - 20, Screen.height - 20 );
    
            // The same box is drawn four times so the layered translucent boxes give a more opaque
            // background.
            GUI.Box( boundingRect, "" );
            GUI.Box( boundingRect, "" );
            GUI.Box( boundingRect, "" );
            GUI.Box( boundingRect, "Facebook Debug" );
    
            Rect labelRect = new Rect( 20, 30, 500, 30 );
            GUI.Label( labelRect, "URL Variable Test" );
            Rect urlTextBoxRect = new Rect( 20, 55, 250, 25 );
            urlVariable = GUI.TextArea(urlTextBoxRect, urlVariable );
            
            Rect urlButtonRect = new Rect( 280, 55, 100, 25 );
            if ( GUI.Button( urlButtonRect, "Test" ) )
            {
                FaceBookHelper.Instance.AddParameter( urlVariable );
                // This reads the value at once, before Update has fetched the newly queued name.
                // The first press shows the old value or "", and a later press shows the answer.
                urlResult = FaceBookHelper.Instance.GetParameter( urlVariable );
            }
            
            Rect resultRect = new Rect( 20, 85, Screen.width - 30, 25 );
            GUI.Label(resultRect, string.Format( "Current result = '{0}'", urlResult ) );
            
            Rect fqlTestLabelRect = new Rect( 20, 130, 500, 30 );
            GUI.Label( fqlTestLabelRect, "FQL Test" );
            Rect fqlTextRect = new Rect( 20, 155, 400, 100 );
            fql = GUI.TextArea(fqlTextRect, fql );
            Rect fqlButtonRect = new Rect( 430, 155, 100, 25 );
            if (GUI.Button(fqlButtonRect, "Test"))
            {
                // FqlComplete stores the reply when it arrives, and later frames show it below.
                FaceBookHelper.Instance.RunQuery( fql, FqlComplete );
            }
            
            Rect fqlResultRect = new Rect( 20, 270, Screen.width - 40, Screen.height - 290 );
            // Assigning back keeps any edits in the area until the next reply replaces them.
            fqlResult = GUI.TextArea(fqlResultRect, fqlResult);

            Rect closeButton = new Rect(Screen.width - 30, 12, 20, 20 );
            if ( GUI.Button( closeButton, "X" ) )
            {
                visible = false;
            }
        }
    }
    #endregion
    
    private void FqlComplete( string result )
    {
        fqlResult = result;
    }
}
