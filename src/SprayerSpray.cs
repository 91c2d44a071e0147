/*
 * Drives a sprayer's particle stream. On the first running frame after any other state, it casts a
 * 0.8-unit ray forward and tells parent objects whether the path is blocked, switching emission to
 * match. Particle hits on Block objects are forwarded upward as SprayBlock.
 */
using UnityEngine;

public class SprayerSpray : MonoBehaviour {
	
	bool checkedForCollisions;
	
	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Walks parent links until reaching the top of the hierarchy; an object with no parent returns
	/// itself.
	/// </summary>
	Transform GetUltimatePartentOfTransform(Transform objectToFindParentOf){
		Transform tmpTrans = objectToFindParentOf;
		while(tmpTrans.transform.parent!=null){
			tmpTrans = tmpTrans.transform.parent;
		}
		return tmpTrans;
	}
	/// <summary>
	/// A Teleporter on the root of the hit hierarchy means the path counts as clear.
	/// </summary>
	bool IsObjectBlockable(GameObject obj){
		Transform blockRootTran = GetUltimatePartentOfTransform(obj.transform);
		Teleporter tpr = blockRootTran.GetComponent(typeof(Teleporter)) as Teleporter;
		if(tpr != null){
			return false;
		}
		return true;
	}
	// Update is called once per frame
	void Update () {
		if(GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_Running) {
			// The check runs once per entry into the running state; checkedForCollisions stays
			// true until play stops.
			if(!checkedForCollisions)
			{
				Vector3 forward = transform.forward;
				RaycastHit hit;
				forward.Scale(new Vector3(0.8f,0.8f,0.8f));
				// The mask ~(1<<10) excludes only layer 10 from the ray.
				if(Physics.Raycast(transform.position,transform.forward,out hit,0.8f,~(1<<10)))
				{
					if(IsObjectBlockable(hit.transform.gameObject))
					{
						SendMessageUpwards("SprayerBlocked",true);
						particleEmitter.emit = false;
					} else {
						SendMessageUpwards("SprayerBlocked",false);
						particleEmitter.emit = true;
					}
				}
				else{
					SendMessageUpwards("SprayerBlocked",false);
					particleEmitter.emit = true;
				}
			}

			checkedForCollisions = true;
		} else {
			// Leaving the running state stops emission and rearms the check for the next run.
			particleEmitter.emit = false;
			checkedForCollisions = false;
		}
	}
	/// <summary>
	/// Reads transform.forward at call time, so a later rotation is not reflected until this is
	/// called again.
	/// </summary>
	public void ObjectPlaced()
	{
		ParticleAnimator pa = GetComponent(typeof(ParticleAnimator)) as ParticleAnimator;
		pa.force = transform.forward;
	}
	void OnParticleCollision(GameObject obj){
		Block b = obj.GetComponent(typeof(Block)) as Block;
		if (b != null){
			SendMessageUpwards("SprayBlock",b);
		}
	}
}
