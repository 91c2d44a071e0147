using UnityEngine;

/// <summary>
/// Any Block that collides is exploded and removed, and the parent hierarchy is then told which
/// block hit.
/// </summary>
public class BossatronBox : MonoBehaviour 
{
	void OnCollisionEnter(Collision info)
	{
		Block block = info.gameObject.GetComponent(typeof(Block)) as Block;
		
		if (block != null)
		{
			Instantiate(GameObjects.Instance.Explosion1, block.gameObject.transform.position, block.gameObject.transform.rotation);
            block.DestroyMe();
			
			// Send a message upwards that a block was hit by a particular Bossatron Box, so that the BossatronSuperBlock can be assigned a new tag.
			this.SendMessageUpwards("HitByBlock", block);
		}
	}

}
