/*
 * Colours blocks passed to SprayBlock with SprayColor and plays a sound, unless the last
 * SprayerBlocked message reported an obstruction.
 */
using UnityEngine;

public class Sprayer : MonoBehaviour {
	
	public Color SprayColor;
	private bool blocked;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void SprayBlock(Block b){
		if(!blocked)
		{
			b.SetColor(SprayColor);
			PlayAudio();
		}
	}
	
	void SprayerBlocked(bool result)
	{
		blocked = result;
	}
		
	void PlayAudio(){
		if(audio != null)
		{
			// Volumes scale with the global effects level; at level 1 the volume is 0.5 within a
			// 0.2 to 0.5 range.
			audio.volume = 0.5f * TuneHandler.Instance.SfxVolume;
			audio.minVolume = 0.2f * TuneHandler.Instance.SfxVolume;
			audio.maxVolume = 0.5f * TuneHandler.Instance.SfxVolume;
			audio.Play();
		}
	}
}
