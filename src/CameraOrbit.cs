/*
 * Orbits the camera around Target, zooming with the Zoom axis and mouse scroll and rotating with
 * the Horizontal and Vertical axes. The camera is placed Distance units behind the target along
 * the current rotation. In debug mode, holding CameraDebug pans the target instead of rotating.
 * Other code finds the component through the lazily cached Instance and can set the orbit angles
 * with SetAngles.
 */
using UnityEngine;

public class CameraOrbit : MonoBehaviour {
	
	public Transform Target;
	public float Distance = 11f;
	public float xSpeed = 250f;
	public float ySpeed = 120f;
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	/// <summary>
	/// Used as the lower bound of the zoom clamp while minZoomLimit is the upper bound, so the
	/// defaults keep Distance between 10 and 20.
	/// </summary>
	public float maxZoomLimit = 10f;
	public float minZoomLimit = 20f;
	public float zoomSpeed = 10f;
	
	/// <summary>
	/// Accumulated yaw (x) and pitch (y) in degrees; pitch is clamped each frame but yaw is not.
	/// </summary>
	private float x = 0f;
	private float y = 0f;
	private Vector3 distanceVector;
	private Vector3 positionVector;
	
	private static CameraOrbit instance;
	/// <summary>
	/// Looks the object up once and caches it; when no CameraOrbit exists it logs and returns null,
	/// so the lookup repeats on later calls.
	/// </summary>
	public static CameraOrbit Instance
	{
		get 
		{	
			if (instance == null) {
				instance = FindObjectOfType(typeof(CameraOrbit)) as CameraOrbit;

				if (instance == null) {
					DebugHelper.Log( "Cannot find CameraOribit object - there should be one attached to the camera" );
				}				
			}
			return instance;
		}
	}
	
	
	/// <summary>
	/// Sets yaw and pitch directly; pitch is brought into its limits on the next LateUpdate.
	/// </summary>
	public void SetAngles( float x, float y ) 
	{
		this.x = x;
		this.y = y;
	}
	
	void Update(){
		
	}
	
	/// <summary>
	/// Runs in LateUpdate, so the camera follows Target after other scripts have moved it this
	/// frame.
	/// </summary>
	void LateUpdate () {

		
		if (GUIManager.Instance.GUIScreensEnabled && ( Target != null ) ){
			Distance += (Input.GetAxis( "Zoom" ) * zoomSpeed * Time.deltaTime);
			Distance -= (Input.GetAxis( "Mouse Scroll" ) * 350f * Time.deltaTime);
			
			// Zoom is applied even while paused or after the game ends; only rotation and panning
			// are blocked below.
			Distance = Mathf.Clamp( Distance, maxZoomLimit, minZoomLimit );
			
			if (!PauseScreen.Instance.Visible && GameManager.Instance.StateManager.CurrentGameState != StateManager.GameState.GameComplete) {
			
				if (GameObjects.Instance.InDebugMode) {
					if (Input.GetButton( "CameraDebug" ) && GameObjects.Instance.InDebugMode) {
						float horizontalInc = Input.GetAxis( "Horizontal" ) * 2f * Time.deltaTime;
						float verticalInc = Input.GetAxis( "Vertical" ) * 2f * Time.deltaTime;	
						
						// Translating in Space.Self pans along the target's own axes, which the
						// last line of this method aligns with the camera.
						Target.Translate( horizontalInc, verticalInc, 0f, Space.Self);
					} else {
						// Dividing by timeScale offsets the scaling already in deltaTime, so
						// rotation speed follows real time when the game is slowed or sped up.
						x += Input.GetAxis( "Horizontal" ) * (xSpeed / Time.timeScale) * Time.deltaTime;
						y -= Input.GetAxis( "Vertical" ) * (ySpeed / Time.timeScale) * Time.deltaTime;
					}
				} else {
					x += Input.GetAxis( "Horizontal" ) * (xSpeed / Time.timeScale) * Time.deltaTime;
					y -= Input.GetAxis( "Vertical" ) * (ySpeed / Time.timeScale) * Time.deltaTime;			
				}
			}
			
			
			y = ClampAngle( y, yMinLimit, yMaxLimit );
			
			// With x = 0, y = 0 and Distance = 11 the camera ends up at the target position plus
			// (0, 0, -11), looking at it along +z.
			Quaternion rotation = Quaternion.Euler( y, x, 0 );
			distanceVector.z = -Distance;
			positionVector = rotation * distanceVector + Target.position;
			
			transform.rotation = rotation;
			transform.position = positionVector;
			Target.transform.rotation = rotation;
		}
	}
	
	/// <summary>
	/// Wraps once by 360 before clamping, e.g. 400 becomes 40 and then stays within -20..80.
	/// </summary>
	float ClampAngle ( float angle, float min, float max ) {
		
		if ( angle < -360 )
			angle += 360;
		if ( angle > 360 )
			angle -= 360;
		
		return Mathf.Clamp (angle, min, max);
	}
	
	
}
