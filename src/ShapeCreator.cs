/*
 * Spawns block prefabs at this object's position for shape requests whose Tag matches its own,
 * either at once or after a delay. CreateObject queues a request whose secondsToCreation is above
 * zero. Update counts each queued request down and passes it back to CreateObject once it reaches
 * zero. CreateObject then instantiates the prefab for the shape type, sets the new Block's shape,
 * colour and tag, plays a sound and spawns optional particle effects. The static helpers turn a
 * shape type into a display label.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Wrapper that keeps a delayed shape request in the queue.
/// </summary>
public class FutureObject
{
	public ShapeData Data;
	
	public FutureObject()
	{
		
	}
}

public class ShapeCreator : MonoBehaviour 
{
	public enum ShapeTypes
	{
		MediumCube,
		SmallCube,
		LargeCube,
		MediumCubeWrapped,
		SmallCubeWrapped,
		LargeCubeWrapped,
		
	}
	
	/// <summary>
	/// Only requests whose Tag equals this value are handled; creators with another Tag ignore the
	/// call.
	/// </summary>
	public int Tag;
	
	public List<FutureObject> futureObjects;
	/// <summary>
	/// Collects requests that fired during the Update loop so they can be removed after iterating,
	/// since a List cannot be changed inside its own foreach.
	/// </summary>
	public List<FutureObject> futureObjectsToDestroy;
	
	public bool CreateGlitter;
	public bool CreateTeleportEffect;
	
	/// <summary>
	/// Wrapped types return the same words as their plain types except for a capital C. Any value
	/// not listed returns an empty string.
	/// </summary>
	public static string StringForShapeType(ShapeTypes shapeType)
	{
		string str = "";
		
		switch(shapeType)
		{
			case ShapeTypes.MediumCube:
				str = "Medium cube";
				break;
				
			case ShapeTypes.SmallCube:
				str =  "Small cube";
				break;
				
			case ShapeTypes.LargeCube:
				str =  "Large cube";
				break;
				
			case ShapeTypes.MediumCubeWrapped:
				str =  "Medium Cube";
				break;
				
			case ShapeTypes.SmallCubeWrapped:
				str =  "Small Cube";
				break;
				
			case ShapeTypes.LargeCubeWrapped:
				str =  "Large Cube";
				break;
		}
		
		return str;
	}

	/// <summary>
	/// Works like StringForShapeType but marks wrapped types with (wrap).
	/// </summary>
	public static string LongStringForShapeType(ShapeTypes shapeType)
	{
		string str = "";
		
		switch(shapeType)
		{
			case ShapeTypes.MediumCube:
				str = "Medium cube";
				break;
				
			case ShapeTypes.SmallCube:
				str =  "Small cube";
				break;
				
			case ShapeTypes.LargeCube:
				str =  "Large cube";
				break;
				
			case ShapeTypes.MediumCubeWrapped:
				str =  "Medium Cube (wrap)";
				break;
				
			case ShapeTypes.SmallCubeWrapped:
				str =  "Small Cube (wrap)";
				break;
				
			case ShapeTypes.LargeCubeWrapped:
				str =  "Large Cube (wrap)";
				break;
		}
		
		return str;
	}
	
	
	// Use this for initialization
	void Start () 
	{
		// The lists exist only after Start, so CreateObject must not be called before it.
		futureObjects = new List<FutureObject>();
		futureObjectsToDestroy = new List<FutureObject>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(futureObjects.Count > 0)
		{
			foreach(FutureObject futureObject in futureObjects)
			{
				futureObject.Data.secondsToCreation -= Time.deltaTime;
			
				if(futureObject.Data.secondsToCreation <= 0.0f)
				{
					futureObjectsToDestroy.Add(futureObject);
					// secondsToCreation is zero or below here, so CreateObject takes the immediate
					// branch and never adds to futureObjects while that list is being iterated.
					this.CreateObject(futureObject.Data);
				}
			}
			
			if(futureObjectsToDestroy.Count > 0)
			{
				foreach(FutureObject futureObject in futureObjectsToDestroy)
				{
					futureObjects.Remove(futureObject);
				}
				
				futureObjectsToDestroy.Clear();
			}

		}
	}
	
	public void CreateObject(ShapeData shapeData)
	{
		if(shapeData.Tag == this.Tag)
		{
			if(shapeData.secondsToCreation > 0.0f)
			{
				FutureObject futureObject = new FutureObject();
				
				futureObject.Data = shapeData;
				
				futureObjects.Add(futureObject);
			}
			else
			{
				Transform prefabToInstantiate = null;
			
				switch(shapeData.ShapeType)
				{
					case ShapeTypes.MediumCube:
						prefabToInstantiate = GameObjects.Instance.MediumBlock;
						break;
						
					case ShapeTypes.SmallCube:
						prefabToInstantiate = GameObjects.Instance.SmallBlock;
						break;
						
					case ShapeTypes.LargeCube:
						prefabToInstantiate = GameObjects.Instance.LargeBlock;
						break;
						
					case ShapeTypes.MediumCubeWrapped:
						prefabToInstantiate = GameObjects.Instance.MediumBlockWrapped;
						break;
						
					case ShapeTypes.SmallCubeWrapped:
						prefabToInstantiate = GameObjects.Instance.SmallBlockWrapped;
						break;
						
					case ShapeTypes.LargeCubeWrapped:
						prefabToInstantiate = GameObjects.Instance.LargeBlockWrapped;
						break;
				}
				
				Transform newTransform = Instantiate(prefabToInstantiate, this.transform.position, this.transform.rotation) as Transform;
				
				if(shapeData.explode)
				{
					Rigidbody rigidbody = newTransform.rigidbody;
					
					// The launch velocity is the new object's forward direction scaled by
					// explosionForce: forward (0,0,1) with a force of 8 gives (0,0,8).
					Vector3 velocity = new Vector3(newTransform.forward.x*shapeData.explosionForce, newTransform.forward.y*shapeData.explosionForce, newTransform.forward.z*shapeData.explosionForce);
					
					rigidbody.velocity = velocity;
				}
				
				Block block = newTransform.gameObject.GetComponent(typeof(Block)) as Block;
				
				block.ShapeType = shapeData.ShapeType;
				// MaterialColor sets the colour at once, with no fade.
				block.MaterialColor = shapeData.Color;
				block.Tag = shapeData.BlockTag;
				
				PlayAudio();
				CreateParticles();
			}
		}
	}
	
	private void CreateParticles()
	{
		if(CreateGlitter)
		{
			Instantiate(GameObjects.Instance.GlitterEmitter, gameObject.transform.position, gameObject.transform.rotation);
		}
	
		if(CreateTeleportEffect)
		{
			Instantiate(GameObjects.Instance.BlockTeleported, gameObject.transform.position, gameObject.transform.rotation);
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
	
	public void OnDrawGizmos()
	{
	}
}
