/*
 * Tracks a spawned block's shape type, numeric tag and colour, fades its material toward a target
 * colour, and removes the block on demand or after a delay. Callers set MaterialColor for an
 * immediate colour or call SetColor for a fade, which Update carries out frame by frame. The
 * delayed DestroyMe overloads only set a flag and a time limit. Update then adds up elapsed time
 * and calls the immediate DestroyMe once the limit is passed, which can spawn a burst effect
 * first.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
	private ShapeCreator.ShapeTypes shapeType;
	float timer = 0;
	private float secondsTillExperation = 0.0f;
	private bool destroyFlag = false;
	
	private Color destinationColor;
	private float colorTimer = 0.0f;
	
	private int blockTag = 0;
	
	private bool effectsOnDestroy = false;
	
	public int Tag
	{
		get
		{
			return blockTag;
		}
		
		set
		{
			blockTag = value;
		}
	}
	
	public ShapeCreator.ShapeTypes ShapeType
	{
		get
		{
			return this.shapeType;
		}
		
		set
		{
			this.shapeType = value;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		destinationColor = this.renderer.material.color;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(destroyFlag == true)
		{
			timer += Time.deltaTime;		
			if(timer > secondsTillExperation)
			{
				DestroyMe();
			}
		}
		
		// White hax for colour change
		if(this.renderer.material.color != destinationColor)
		{
			// The lerp factor grows by twice the frame time, and each frame lerps from the colour
			// already moved. It therefore reaches 1 and lands exactly on the target about half a
			// second after SetColor resets it.
			colorTimer += Time.deltaTime * 2.0f;
			
			Vector3 currentColor = new Vector3(this.renderer.material.color.r, this.renderer.material.color.g, this.renderer.material.color.b);
			Vector3 destinationColorVector = new Vector3(destinationColor.r, destinationColor.g, destinationColor.b);
			
			Vector3 colour = Vector3.Lerp(currentColor, destinationColorVector, colorTimer);
			
			// The three-argument Color constructor sets alpha to 1.
			this.renderer.material.color = new Color(colour.x, colour.y, colour.z);
		}
	}
	
	public void DestroyMe()
	{
        if (effectsOnDestroy)
        {
            Instantiate(GameObjects.Instance.BlockBurster, this.transform.position, this.transform.rotation);
        }
        Destroy(gameObject);
	}

	public void DestroyMe(float seconds, bool showEffectsOnDestroy)
	{
		this.destroyFlag = true;
		this.secondsTillExperation = seconds;
		this.effectsOnDestroy = showEffectsOnDestroy;
	}
	
	public void DestroyMe(float seconds)
	{
		this.destroyFlag = true;
		this.secondsTillExperation = seconds;
        this.effectsOnDestroy = false;
	}
	
	public Color MaterialColor
	{
		get
		{
			return this.destinationColor;
		}
		
		set
		{
			renderer.material.color = value;
			destinationColor = value;
		}
	}
	
	public void SetColor(Color col)
	{
		this.colorTimer = 0.0f;
		this.destinationColor = col;
	}
}
