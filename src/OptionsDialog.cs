/*
 * Draws the options popup one immediate-mode GUI pass at a time and returns true only on the pass
 * where OK is pressed. The panel is centred using the size of the OptionsSkin box background, and
 * every label, slider and button sits at a fixed pixel offset from its corner. The volume sliders
 * and arrow buttons change TuneHandler and EnvironmentalSystem straight away, so changes take
 * effect while the dialog is open. Values are written to UserNotes and saved only by OK. The
 * caller's GUI.skin is saved first and restored before returning.
 */
using UnityEngine;

public class OptionsDialog : IGUIDialog 
{	
	#region IGUIDialog implementation
	public bool UpdateGUI ()
	{
		bool closeWindow = false;
		
		GUISkin guiSkin = GUI.skin;
		GUI.skin = GameObjects.Instance.OptionsSkin;

		// Centres a rectangle the size of the box background texture. For example, with a 1280 by
		// 720 screen and a 466 by 470 texture, x = 640 - 233 = 407 and y = 360 - 235 = 125. The
		// divisions are on ints, so odd sizes round down.
		Rect popupRect = new Rect(Screen.width / 2 - GUI.skin.box.normal.background.width / 2, Screen.height / 2 - GUI.skin.box.normal.background.height / 2, GUI.skin.box.normal.background.width, GUI.skin.box.normal.background.height);
		GUI.Box(popupRect, "");
		
		// Sound
		Rect soundFXLabelRect = new Rect(popupRect.xMin + 196, popupRect.yMin + 95, 100, 30);
		GUI.Label(soundFXLabelRect, "SOUND FX");
		
		Rect musicLabelRect = new Rect(popupRect.xMin + 213, popupRect.yMin + 142, 100, 30);
		GUI.Label(musicLabelRect, "MUSIC");
		
		// Backgrounds
		Rect backgroundLabelRect = new Rect(popupRect.xMin + 177, popupRect.yMin + 195, 200, 30);
		GUI.Label(backgroundLabelRect, "BACKGROUND");
		
		Rect backgroundSelectionPlane = new Rect(popupRect.xMin + 93, popupRect.yMin + 218, 279, 32);
		// The selection planes show the current names from EnvironmentalSystem and TuneHandler, so
		// a change made by an arrow button further down appears on the next pass.
		GUI.Label(backgroundSelectionPlane, EnvironmentalSystem.Instance.CurrentBackground, GUI.skin.customStyles[0]);
		
		Rect blockLabelRect = new Rect(popupRect.xMin + 213, popupRect.yMin + 252, 200, 30);
		GUI.Label(blockLabelRect, "GRID");
		
		Rect blockLabelSelectionPlane = new Rect(popupRect.xMin + 93, popupRect.yMin + 270, 279, 32);
		GUI.Label(blockLabelSelectionPlane, EnvironmentalSystem.Instance.CurrentBlock, GUI.skin.customStyles[0]);

        Rect backdropLabelRect = new Rect(popupRect.xMin + 179, popupRect.yMin + 300, 200, 30);
        GUI.Label(backdropLabelRect, "ENVIRONMENT");

        Rect backdropLabelSelectionPlane = new Rect(popupRect.xMin + 93, popupRect.yMin + 319, 279, 32);
        GUI.Label(backdropLabelSelectionPlane, EnvironmentalSystem.Instance.CurrentBackdrop, GUI.skin.customStyles[0]);

        Rect musicModeLabelRect = new Rect(popupRect.xMin + 210, popupRect.yMin + 349, 200, 30);
        GUI.Label(musicModeLabelRect, "MUSIC");

        Rect musicModeLabelSelectionPlane = new Rect(popupRect.xMin + 93, popupRect.yMin + 367, 279, 32);
        GUI.Label(musicModeLabelSelectionPlane, TuneHandler.Instance.TrackString, GUI.skin.customStyles[0]);
		
        // Sliders
		TuneHandler.Instance.SfxVolume = GUI.HorizontalSlider(new Rect(popupRect.xMin + 131, popupRect.yMin + 116, 217, 27), TuneHandler.Instance.SfxVolume, 0, 1);
		TuneHandler.Instance.MusicVolume = GUI.HorizontalSlider(new Rect(popupRect.xMin + 131, popupRect.yMin + 165, 217, 27), TuneHandler.Instance.MusicVolume, 0, 1);
		
		// Ok
		Rect okRect = new Rect(popupRect.xMin + 252, popupRect.yMin + 401, 99, 32);
		bool status = GUI.Button(okRect, "OK");
		if(status == true)
		{
			// Volumes are stored as floats and the three environment choices as their enum names
			// via ToString. TuneHandler.Save runs whether or not a user is signed in, while
			// SaveNotes pushes the notes only for a signed-in user.
			UserServices.Instance.UserNotes.SetValue("MusicVolume", TuneHandler.Instance.MusicVolume);
			UserServices.Instance.UserNotes.SetValue("SFXVolume", TuneHandler.Instance.SfxVolume);
			UserServices.Instance.UserNotes.SetValue("BackgroundColor", EnvironmentalSystem.Instance.BackgroundColor.ToString());
			UserServices.Instance.UserNotes.SetValue("BlockColor", EnvironmentalSystem.Instance.BlockColor.ToString());
            UserServices.Instance.UserNotes.SetValue("BackDrop", EnvironmentalSystem.Instance.Backdrop.ToString());
			TuneHandler.Instance.Save();
			
			if(UserServices.Instance.IsUserSignedIn == true)
			{
				UserServices.Instance.UserNotes.SaveNotes();
			}
			closeWindow = true;
		}
		
		// RESET restores full volumes, grey background, white grid, no backdrop and the first
		// in-game theme. It neither stores these values nor closes the dialog; they are kept only
		// if OK is pressed afterwards.
		Rect resetRect = new Rect(popupRect.xMin + 55, popupRect.yMin + 401, 99, 32);
		bool resetStatus = GUI.Button(resetRect, "RESET");
		if(resetStatus == true)
		{
			TuneHandler.Instance.MusicVolume = 1.0f;
			TuneHandler.Instance.SfxVolume = 1.0f;
			EnvironmentalSystem.Instance.BackgroundColor = EnvironmentalSystem.EnvironmentalBackrounds.Grey;
			EnvironmentalSystem.Instance.BlockColor = EnvironmentalSystem.EnvironmentalBlocks.White;
            EnvironmentalSystem.Instance.Backdrop = EnvironmentalSystem.EnvironmentalBackdrop.None;
			
            TuneHandler.Instance.SetCurrentTrack(TuneHandler.MainTracks.InGameThemeOne);
		}
        
        // Buttons
        GUI.skin = GameObjects.Instance.OptionsControls;

		// Backgorund
		Rect nextBackgroundRect = new Rect(popupRect.xMin + 332, popupRect.yMin + 222, 20, 20);
		if(GUI.Button (nextBackgroundRect, ">"))
		{
			EnvironmentalSystem.Instance.IncrementBackground ();
			TuneHandler.Instance.PlaySound (TuneHandler.InGameSounds.ButtonClickMenu);
		}
		
		Rect prevBackgroundRect = new Rect(popupRect.xMin + 118, popupRect.yMin + 222, 20, 20);
		if(GUI.Button (prevBackgroundRect, "<"))
		{
			EnvironmentalSystem.Instance.DecrementBackground();
			TuneHandler.Instance.PlaySound (TuneHandler.InGameSounds.ButtonClickMenu);
			
		}
		
		// Grid
		Rect nextGridRect = new Rect(popupRect.xMin + 332, popupRect.yMin + 274, 20, 20);
		if(GUI.Button (nextGridRect, ">"))
		{
			EnvironmentalSystem.Instance.IncrementBlockColor ();
			TuneHandler.Instance.PlaySound (TuneHandler.InGameSounds.ButtonClickMenu);
		}
		
		Rect prevGridRect = new Rect(popupRect.xMin + 118, popupRect.yMin + 274, 20, 20);
		if(GUI.Button (prevGridRect, "<"))
		{
			EnvironmentalSystem.Instance.DecrementBlockColor();
			TuneHandler.Instance.PlaySound (TuneHandler.InGameSounds.ButtonClickMenu);
		}

        // Backdrop
        Rect nextBackDropRect = new Rect(popupRect.xMin + 332, popupRect.yMin + 322, 20, 20);
        if (GUI.Button(nextBackDropRect, ">"))
        {
            EnvironmentalSystem.Instance.IncrementBackdrop();
            TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
        }

        Rect prevBackDropRect = new Rect(popupRect.xMin + 118, popupRect.yMin + 322, 20, 20);
        if (GUI.Button(prevBackDropRect, "<"))
        {
            EnvironmentalSystem.Instance.DecrementBackdrop();
            TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);

        }

        // Music Control Type
        Rect trackAccessButtonrect = new Rect(popupRect.xMin + 332, popupRect.yMin + 369, 20, 20);
        if (GUI.Button(trackAccessButtonrect, ">"))
        {
            TuneHandler.Instance.IncrementTrack();
            TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);
        }

        Rect trackAccessButtonrect2 = new Rect(popupRect.xMin + 118, popupRect.yMin + 369, 20, 20);
        if (GUI.Button(trackAccessButtonrect2, "<"))
        {
            TuneHandler.Instance.DecrementTrack();
            TuneHandler.Instance.PlaySound(TuneHandler.InGameSounds.ButtonClickMenu);

        }
		
		// Restoring the saved skin keeps this dialog's skins from carrying over into GUI code
		// drawn after it.
		GUI.skin = guiSkin;
		
		return closeWindow;
	}
	#endregion
}
