/*
 * When a collider carrying a Block enters the trigger, spawns a splash effect at that collider's
 * position and rotation, sized to the block. Small, medium and large cubes, wrapped or not, each
 * pick the matching splash prefab. Colliders without a Block component are ignored and get no
 * splash.
 */
using UnityEngine;

public class RigDayWater : MonoBehaviour {
	void OnTriggerEnter(Collider other){
		Block bl = other.gameObject.GetComponent(typeof(Block)) as Block;
		Transform splashTrans = GameObjects.Instance.WaterSplashEffect.transform;
		if(bl != null){
			switch(bl.ShapeType){
			case ShapeCreator.ShapeTypes.MediumCube:
				Instantiate(GameObjects.Instance.WaterSplashEffect.transform,other.transform.position,other.transform.rotation);
				break;
			case ShapeCreator.ShapeTypes.MediumCubeWrapped:
				Instantiate(GameObjects.Instance.WaterSplashEffect.transform,other.transform.position,other.transform.rotation);
				break;
			case ShapeCreator.ShapeTypes.SmallCube:
				Instantiate(GameObjects.Instance.SmallSplashEffect.transform,other.transform.position,other.transform.rotation);
				break;
			case ShapeCreator.ShapeTypes.SmallCubeWrapped:
				Instantiate(GameObjects.Instance.SmallSplashEffect.transform,other.transform.position,other.transform.rotation);
				break;
			case ShapeCreator.ShapeTypes.LargeCube:
				Instantiate(GameObjects.Instance.LargeSplashEffect.transform,other.transform.position,other.transform.rotation);
				break;
			case ShapeCreator.ShapeTypes.LargeCubeWrapped:
				Instantiate(GameObjects.Instance.LargeSplashEffect.transform,other.transform.position,other.transform.rotation);
				break;
			// Shape types not listed above get the standard water splash, the same one medium
			// cubes use.
			default:
				Instantiate(GameObjects.Instance.WaterSplashEffect.transform,other.transform.position,other.transform.rotation);
				break;
			}
		}
	}
}
