/*
 * Plays its sound once on the first frame, with volume limits scaled by the global effects volume.
 * It then removes its own object once the sound is no longer playing.
 */
using UnityEngine;

public class BlockBurster : MonoBehaviour {

    private bool audioCalled;

	// Update is called once per frame
	void Update () {
		if (audioCalled == false)
		{
			this.PlayAudio();
			this.audioCalled = true;
		}

		if (audio.isPlaying == false)
		{
			Destroy(gameObject);
		}
	}

    private void PlayAudio()
    {
        if (this.audio != null)
        {
            audio.volume = 0.7f * TuneHandler.Instance.SfxVolume;
            audio.minVolume = 0.2f * TuneHandler.Instance.SfxVolume;
            audio.maxVolume = 0.7f * TuneHandler.Instance.SfxVolume;
            audio.Play();
        }
    }
}
