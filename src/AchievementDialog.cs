/*
 * Shows a modal achievement notice and optionally shares it to Facebook. UpdateGUI draws the panel
 * with the name from AchievementName for CurrentAchievment. Its two buttons differ only in that
 * "Tell The World" calls PostAchievement first. Both buttons then hand control on: they queue
 * NextDialog with the GUI manager when one is set, or switch the game to the main menu otherwise.
 * Callers pick the achievement, and optionally a follow-up dialog, by setting the two public
 * fields before the dialog is drawn.
 */
using UnityEngine;

public class AchievementDialog : IGUIDialog {
	
	/// <summary>
	/// The first member is pinned to 0 and the rest count up from it, so inserting or reordering
	/// members changes the numeric value of every later one. None has no case in either switch
	/// below, so it posts nothing and has an empty name.
	/// </summary>
	public enum Achievements {
		GraduatedMachinist = 0,
		Splitter,
		Sprayer,
		OneOfEmAll,
		LotsOfBlocks,
		NeedALift,
		Bangers,
		Combiner,
		AndysSpecial,
		Mixer,
		BeatTheDevs,
		PuzzleModeComplete,
		None
	}
	
	/// <summary>
	/// Read by both switches on every draw and post, so it must be set before the dialog is shown;
	/// it defaults to the first achievement.
	/// </summary>
	public Achievements CurrentAchievment = Achievements.GraduatedMachinist;
	
	/// <summary>
	/// Optional dialog to chain to after this one closes; null means both buttons return the player
	/// to the main menu instead.
	/// </summary>
	public IGUIDialog NextDialog = null;
	
	public AchievementDialog ()
	{
	}
	
	/// <summary>
	/// Immediate-mode draw; GUI.Button is true only on the call in which it was clicked, and the
	/// returned flag becomes true only then.
	/// </summary>
	public bool UpdateGUI()
	{
		bool closeDialog = false;
		
		// GUI.skin is global, so the previous skin is kept and restored at the end to avoid
		// leaking the achievement skin into whatever draws next.
		GUISkin oldSkin = GUI.skin;
		GUI.skin = GameObjects.Instance.AchievementSkin;
		
		Rect achievementRect = new Rect( 99, 99, 403, 252 );
		GUI.Box( achievementRect, "" );
		
		Rect labelRect = new Rect( 90, 110, 500, 200 );
		GUI.Label( labelRect, string.Format( "You have unlocked the\n'{0}'\nachievement", AchievementName() ) );
		
		Rect postRect = new Rect( 335, 265, 141, 56 );
		
		if (GUI.Button( postRect, "Tell The World" )) {
			
			// Posting happens before the state change or dialog hand-off, so the story is
			// requested while this dialog's field still holds the achievement.
			PostAchievement();
			
			if (NextDialog == null) {
				GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
			} else {
				GUIManager.Instance.AddDialog( NextDialog );
			}
			closeDialog = true;
		}
		
		Rect closeRect = new Rect( 120, 265, 141, 56 );
		
		if (GUI.Button( closeRect, "Do Not Post" )) {
			closeDialog = true;
			if (NextDialog == null) {
				GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.MainMenu;
			} else {
				GUIManager.Instance.AddDialog( NextDialog );
			}
		}
		
		GUI.skin = oldSkin;
		
		return closeDialog;
	}
	
	/// <summary>
	/// Each case sends a fixed title, a description with the {*actor*} placeholder, an image and
	/// the canvas link; any value without a case, such as None, sends nothing.
	/// </summary>
	public void PostAchievement()
	{
		switch (CurrentAchievment) {
		case Achievements.GraduatedMachinist:
			FaceBookHelper.Instance.PostStoryLong( "", "Graduated Machinist.", FaceBookHelper.Instance.CanvassURL, "{*actor*} has completed the tutorial level of The Machine.", "", "http://www.zalravex.example/themachinefb/ac/M01.png", FaceBookHelper.Instance.CanvassURL );
			break;
		case Achievements.Sprayer:
			FaceBookHelper.Instance.PostStoryLong( "", "Master of color.", FaceBookHelper.Instance.CanvassURL, "{*actor*} has used a sprayer in The Machine.", "", "http://www.zalravex.example/themachinefb/ac/M02.png", FaceBookHelper.Instance.CanvassURL );
			break;
		case Achievements.Splitter:
			FaceBookHelper.Instance.PostStoryLong( "", "Big bad block chopper.", FaceBookHelper.Instance.CanvassURL, "{*actor*} has been using a splitter in The Machine.", "", "http://www.zalravex.example/themachinefb/ac/M03.png", FaceBookHelper.Instance.CanvassURL );
			break;
		case Achievements.OneOfEmAll:
			FaceBookHelper.Instance.PostStoryLong( "", "3 color wonder.", FaceBookHelper.Instance.CanvassURL, "{*actor*} has created a machine that creates all three colored blocks.", "", "http://www.zalravex.example/themachinefb/ac/M04.png", FaceBookHelper.Instance.CanvassURL );
			break;
		
		case Achievements.LotsOfBlocks:
			
			FaceBookHelper.Instance.PostStoryLong( "", "Managers Special.", FaceBookHelper.Instance.CanvassURL, "{*actor*} is a complete machine making genius.  Congratulations from Mr. Boss.", "", "http://www.zalravex.example/themachinefb/ac/M05.png", FaceBookHelper.Instance.CanvassURL );
			break;
		case Achievements.NeedALift:
			FaceBookHelper.Instance.PostStoryLong( "", "Need a lift?", FaceBookHelper.Instance.CanvassURL, "{*actor*} has complete a level in The Machine using a lift.", "", "http://www.zalravex.example/themachinefb/ac/M01.png", FaceBookHelper.Instance.CanvassURL );
			break;
		case Achievements.Bangers:
			FaceBookHelper.Instance.PostStoryLong( "", "Bangers!", FaceBookHelper.Instance.CanvassURL, "{*actor*} has used a cannon in The Machine.", "", "http://www.zalravex.example/themachinefb/ac/M07.png", FaceBookHelper.Instance.CanvassURL );
			break;
		case Achievements.Combiner:
			FaceBookHelper.Instance.PostStoryLong( "", "Bringing it together.", FaceBookHelper.Instance.CanvassURL, "{*actor*} has used a combiner in The Machine.", "", "http://www.zalravex.example/themachinefb/ac/M08.png", FaceBookHelper.Instance.CanvassURL );
			break;
		case Achievements.AndysSpecial:
			FaceBookHelper.Instance.PostStoryLong( "", "Milo is devious.", FaceBookHelper.Instance.CanvassURL, "{*actor*} has completed a level in The Machine that was created by Milo and Owen found really hard. So he thought you should get an achievement for completing it.", "", "http://www.zalravex.example/themachinefb/ac/M10.png", FaceBookHelper.Instance.CanvassURL );
			break;
		case Achievements.Mixer:
			FaceBookHelper.Instance.PostStoryLong( "", "Cocktail maker.", FaceBookHelper.Instance.CanvassURL, "{*actor*} just showed off fantastic mixing skill in The Machine.", "", "http://www.zalravex.example/themachinefb/ac/M9.png", FaceBookHelper.Instance.CanvassURL );
			break;
		case Achievements.BeatTheDevs:
			FaceBookHelper.Instance.PostStoryLong( "", "Beat the developers.", FaceBookHelper.Instance.CanvassURL, "{*actor*} has just completed a level in The Machine without using all the pieces.", "", "http://www.zalravex.example/themachinefb/ac/M11.png", FaceBookHelper.Instance.CanvassURL );
			break;
		case Achievements.PuzzleModeComplete:
			FaceBookHelper.Instance.PostStoryLong( "", "Puzzle mode complete.", FaceBookHelper.Instance.CanvassURL, "{*actor*} has completed puzzle mode in The Machine.", "", "http://www.zalravex.example/themachinefb/ac/M01.png", FaceBookHelper.Instance.CanvassURL );
			break;
		}
	}
	
	/// <summary>
	/// Returns the on-screen title, which mostly matches the posted title without its full stop;
	/// PuzzleModeComplete is worded differently here from its posted title. Values without a case
	/// return an empty string.
	/// </summary>
	public string AchievementName()
	{
		string ret = "";
		
		switch (CurrentAchievment) {
		case Achievements.GraduatedMachinist:
			ret = "Graduated Machinist";
			break;
		case Achievements.Sprayer:
			ret = "Master of color";
			break;
		case Achievements.Splitter:
			ret = "Big bad block chopper";
			break;
		case Achievements.OneOfEmAll:
			ret = "3 color wonder";
			break;
		case Achievements.LotsOfBlocks:
			ret = "Managers Special";
			break;
		case Achievements.NeedALift:
			ret = "Need a lift?";
			break;
		case Achievements.Bangers:
			ret = "Bangers!";
			break;
		case Achievements.Combiner:
			ret = "Bringing it together";
			break;
		case Achievements.AndysSpecial:
			ret = "Milo is devious";
			break;
		case Achievements.Mixer:
			ret = "Cocktail maker";
			break;
		case Achievements.BeatTheDevs:
			ret = "Beat the developers";
			break;
		case Achievements.PuzzleModeComplete:
			ret = "Completed puzzle mode";
			break;
		}
		return ret;
	}
}
