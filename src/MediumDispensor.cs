/*
 * While the game is running, spawns a white medium cube every DelayBetweenBlocks seconds by
 * broadcasting CreateObject to this object and its children; any other state resets the timer.
 */
using UnityEngine;

public class MediumDispensor : MonoBehaviour {
	
	private float timer;
	public float DelayBetweenBlocks = 0.1f;
	
	// Use this for initialization
	void Start () {
		timer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.Instance.StateManager.CurrentGameState == StateManager.GameState.Playing_Running) {
			timer += Time.deltaTime;
			if(timer > DelayBetweenBlocks)
			{
				timer = 0;
				ShapeData s = ScriptableObject.CreateInstance("ShapeData") as ShapeData;

				s.ShapeType = ShapeCreator.ShapeTypes.MediumCube;
				s.Color = Color.white;

				BroadcastMessage("CreateObject",s);
			}
		} else {
			// Resetting here means a pause restarts the full delay when play resumes.
			timer = 0;
		}
	}
	void OnGUI() {
	}
}
