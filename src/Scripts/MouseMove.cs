/*
 * Drives an orbiting camera rig. The mouse wheel sets a zoom value from 0 to 1 that moves the
 * child camera along its local forward axis and tilts the rig, and a right-button drag yaws the
 * rig. oldAngles holds the user's rotation without the compass offset, and
 * CurrentScene.Self.CompassAngle is added back each time the angle is applied. Self is set in
 * Awake for static access.
 */
using UnityEngine;

public class MouseMove : MonoBehaviour
{
	public Transform ThisTransform;
	public Transform CameraTransform;
	public float DistanceFrom = -29f;
	public float DistanceTo = -6f;
	public float AngleFrom = 55f;
	public float AngleTo = 40f;
	public static float currentCameraPos;	
	
	public static MouseMove Self = null;
	void Awake(){
		Self = this;
	}
	// Use this for initialization
	void Start ()
	{
		ThisTransform = transform;
		currentCameraPos = 0f;
		SetZoom();
		oldAngles = ThisTransform.eulerAngles;
	}
	
	void SetZoom(){
		// With the defaults, a zoom of 0.5 puts the camera at z -17.5 with a pitch of 47.5.
		CameraTransform.localPosition = Vector3.forward * Mathf.Lerp(DistanceFrom, DistanceTo, currentCameraPos);
		
		
		Vector3 ther = ThisTransform.eulerAngles;
		ther.x = Mathf.Lerp(AngleFrom, AngleTo, currentCameraPos);
		ThisTransform.eulerAngles = ther;
	}
	
	Vector3 oldMouseCoord;
	Vector3 oldAngles;
	
	public void SetNewAngle(){
		ThisTransform.eulerAngles = oldAngles + Vector3.up * CurrentScene.Self.CompassAngle;
	}
	
	Vector2 mouseWorldPosOld;
	
	Vector2 deltaWorlMousePosition;
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetAxis("Mouse ScrollWheel") > 0){
			currentCameraPos += Input.GetAxis("Mouse ScrollWheel");
			if(currentCameraPos > 1f){
			
				currentCameraPos = 1f;
			}
			SetZoom();
		}
		if(Input.GetAxis("Mouse ScrollWheel") < 0){
			currentCameraPos += Input.GetAxis("Mouse ScrollWheel");
			if(currentCameraPos < 0f){
			
				currentCameraPos = 0f;
			}
			SetZoom();
		}
		
		if(Input.GetKeyDown(KeyCode.Mouse1)){
			oldMouseCoord = Input.mousePosition;
		}
		if(Input.GetKey(KeyCode.Mouse1) && CurrentScene.Self != null){
			Vector3 ther = oldAngles;
			
			// Moving the mouse 10 pixels to the right lowers the yaw by 10 degrees.
			ther += new Vector3(0f, oldMouseCoord.x - Input.mousePosition.x,0f);
			oldAngles = ther;
			
			ThisTransform.eulerAngles = ther + Vector3.up * CurrentScene.Self.CompassAngle;
			
			oldMouseCoord = Input.mousePosition;
		}
	}
}
