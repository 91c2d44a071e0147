using UnityEngine;

public class DumperTrigger : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
        gameObject.layer = 2; // this is so block ignore is working effectively
	}
		
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Each block is reported to the level once on entry, then removed after one second with the
	/// burst effect.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		Block block = other.gameObject.GetComponent(typeof(Block)) as Block;

		if (block != null)
		{
			GameManager.Instance.CurrentLevel.BlockRecieved(block);
			this.PlayAudio();
			
			// Getting rid of the cubes since they wont fit inside the pipe.
			block.DestroyMe(1.0f, true);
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
