/*
 * Reports each Block in its trigger by sending BlockRevieved upwards and playing a sound. It then
 * ignores further blocks for lockTime seconds.
 */
using UnityEngine;

public class ObjectReciever : MonoBehaviour 
{
	public float lockTime;
	
	private bool locked = false;
	
	private float counter = 0.0f;
	
	void Start () 
	{
        gameObject.layer = 2; // this is so block ignore is working effectively
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(counter > 0.0f)
		{
			counter -= Time.deltaTime;
			
			if(counter <= 0.0f)
			{
				locked = false;
			}
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if(!locked)
		{
			Block block = other.gameObject.GetComponent(typeof(Block)) as Block;

			if (block != null)
			{
				if(lockTime > 0.0f)
				{
					// With a lockTime of zero the receiver never locks, so a block that stays
					// inside is reported on every physics step.
					locked = true;
				}
				
				counter = lockTime;
				
				
				this.SendMessageUpwards("BlockRevieved", block);
				this.PlayAudio();
			}
		}
	}

    private void PlayAudio()
    {
        if (this.audio != null)
        {
            audio.volume = 0.6f * TuneHandler.Instance.SfxVolume;
            audio.minVolume = 0.2f * TuneHandler.Instance.SfxVolume;
            audio.maxVolume = 0.6f * TuneHandler.Instance.SfxVolume;
            audio.Play();
        }
    }
}
