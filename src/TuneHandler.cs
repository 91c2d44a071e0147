using UnityEngine;

/// <summary>
/// Plays the menu music and the sound effects, and holds the volumes (0 to 1) and the chosen
/// in-game track set on the options dialog.
/// </summary>
public class TuneHandler : MonoBehaviour
{
	public enum InGameSounds
	{
		ButtonClickMenu,
		PlaceMachineObjectSound,
		RemoveMachineObjectSound,
		RotateMachineObject
	}

	public enum MainTracks
	{
		InGameThemeOne,
		InGameThemeTwo,
		InGameThemeThree
	}

	// Set by the scene
	public AudioSource musicSource;
	public AudioSource soundSource;

	private static TuneHandler instance;

	private float sfxVolume = 1.0f;
	private float musicVolume = 1.0f;
	private MainTracks currentTrack = MainTracks.InGameThemeOne;

	public static TuneHandler Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(TuneHandler)) as TuneHandler;
				if (instance == null)
				{
					DebugHelper.Log("Cannot find TuneHandler item. There should be one in the scene");
				}
			}
			return instance;
		}
	}

	public float SfxVolume
	{
		get { return sfxVolume; }
		set { sfxVolume = value; }
	}

	/// <summary>
	/// Applies to the music at once, so the slider is heard while it moves.
	/// </summary>
	public float MusicVolume
	{
		get { return musicVolume; }
		set
		{
			musicVolume = value;
			musicSource.volume = musicVolume;
		}
	}

	public string TrackString
	{
		get
		{
			switch (currentTrack)
			{
				case MainTracks.InGameThemeTwo:
					return "Theme Two";
				case MainTracks.InGameThemeThree:
					return "Theme Three";
				default:
					return "Theme One";
			}
		}
	}

	public void SetCurrentTrack(MainTracks track)
	{
		currentTrack = track;
	}

	/// <summary>
	/// Steps to the next track, from the last back to the first.
	/// </summary>
	public void IncrementTrack()
	{
		int count = System.Enum.GetValues(typeof(MainTracks)).Length;
		currentTrack = (MainTracks)(((int)currentTrack + 1) % count);
	}

	public void DecrementTrack()
	{
		int count = System.Enum.GetValues(typeof(MainTracks)).Length;
		currentTrack = (MainTracks)(((int)currentTrack + count - 1) % count);
	}

	public void PlaySound(InGameSounds sound)
	{
		soundSource.volume = sfxVolume;
		soundSource.Play();
	}

	public void PlayMenuMusic()
	{
		musicSource.volume = musicVolume;
		if (!musicSource.isPlaying)
		{
			musicSource.Play();
		}
	}

	public void StopPlayingTunes()
	{
		musicSource.Stop();
	}

	/// <summary>
	/// The options dialog puts the volumes in the user notes itself; the chosen track goes in
	/// here, before the notes are saved.
	/// </summary>
	public void Save()
	{
		UserServices.Instance.UserNotes.SetValue("MusicTrack", currentTrack.ToString());
	}
}
