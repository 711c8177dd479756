/*
 * Tracks one pointer each frame (mouse button 0 on desktop platforms, a single touch on iPhone and
 * Android) and publishes its state through static fields that other scripts read directly. Update
 * records the press position and the current position, derives drag deltas from them, then casts
 * rays from the camera to find the 3D object under the pointer on press and on release. A click is
 * reported through trueUpObj and trueUpObjName only when the release ray hits an object whose name
 * matches the object hit on the first frame of that press. The static fields are shared, so every
 * instance of this component writes to the same values, and Awake must run before thisCamera is
 * used.
 */
using UnityEngine;


public class Mouse : MonoBehaviour
{
	public static Vector3 mouseDownCoord;
	public static string downObjName;
	public static string upObjName;
	
	/// <summary>
	/// Name of the object hit on the first pressed frame; it is compared with the release hit and
	/// then reset to "null".
	/// </summary>
	public static string onceDownObjName;
	public static string mouseOverObjName;
	
	public static GameObject downObj;
	public static GameObject upObj;
	public static GameObject onceDownObj;
	
	public static string trueUpObjName;
	public static GameObject trueUpObj;
	
	/// <summary>
	/// Per-instance flag; when true, Update also casts a ray every frame to fill mouseOverObjName.
	/// </summary>
	public bool mouseOver;
	
	public static Vector2 worldCoord;
	public static Transform cameraTransform;
	public static bool isMouseMoved;
	public static bool isMouseButtonDown;
	public static bool isMouseButtonUp;
	private static Vector2 _worldMousePosition;
	public static float startMousePositionX;
	public static float startMousePositionY;
	public static float curentMousePositionX;
	public static float curentMousePositionY;
	public static float deltaClickMousePositionX;
	public static float deltaClickMousePositionY;
	
	public static float deltaFrameMousePositionX;
	public static float deltaFrameMousePositionY;
	/// <summary>
	/// When false, Update does nothing and every static value keeps its last state.
	/// </summary>
	public static bool enable = true;

	public static float x;
	public static float y;
	public static bool isRotationMode;
	public static bool isSlideMode;
	public static bool isLevelRotatedNow;
	public static bool rayShooting = true;
	
	public static Camera thisCamera;
	
	/// <summary>
	/// True between presses; it is cleared after the first pressed frame so onceDownObj keeps the
	/// first hit, and it is restored on release.
	/// </summary>
	bool once = true;
	
	public static Vector2 worldMousePosition {
		get {
			return _worldMousePosition;
		}
	}

	
	void Awake ()
	{
		cameraTransform = this.transform;
		
		x = 0f;
		y = 0f;
		thisCamera = camera;
		// Uses Camera.main for the near plane distance, which can be a different camera from
		// thisCamera.
		worldCoord = thisCamera.ScreenToWorldPoint (new Vector3 (0, 0, Camera.main.nearClipPlane));
		
	}

	/// <summary>
	/// The depth component returned by WorldToScreenPoint is dropped by the Vector2 conversion.
	/// </summary>
	public static Vector2 ConvertWorldToScreen(Vector3 coords){
		return thisCamera.WorldToScreenPoint(coords);
	}
	
	/// <summary>
	/// The Vector2 is widened with z = 0. Example: if the point maps to world (4, 2) and xyFactor
	/// is (0.5, -1), the result is (2, -2).
	/// </summary>
	public static Vector2 ConvertScreenToWorld(Vector2 coords, Vector2 xyFactor){
		Vector2 result = thisCamera.ScreenToWorldPoint(coords) ;
		result.x *= xyFactor.x;
		result.y *= xyFactor.y;
		return result;
	}
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		if (enable) {
			// Cleared every frame, so it is true only on the frame of release.
			isMouseButtonUp = false;
			if (Application.platform == RuntimePlatform.OSXEditor
				|| Application.platform == RuntimePlatform.OSXPlayer
				|| Application.platform == RuntimePlatform.LinuxPlayer
				|| Application.platform == RuntimePlatform.WindowsPlayer
				|| Application.platform == RuntimePlatform.WindowsEditor
				|| Application.platform == RuntimePlatform.OSXWebPlayer
				|| Application.platform == RuntimePlatform.WindowsWebPlayer
				|| Application.platform == RuntimePlatform.MetroPlayerARM
				|| Application.platform == RuntimePlatform.MetroPlayerX64
				|| Application.platform == RuntimePlatform.MetroPlayerX86) {
				if (Input.GetKeyDown (KeyCode.Mouse0)) {
					isMouseButtonDown = true;
					isMouseButtonUp = false;
					startMousePositionX = Input.mousePosition.x;
					startMousePositionY = Input.mousePosition.y;
				} else if (Input.GetKeyUp (KeyCode.Mouse0)) {
					isMouseButtonDown = false;
					isMouseButtonUp = true;
					isMouseMoved = false;
				}
	
				curentMousePositionX = Input.mousePosition.x;
				curentMousePositionY = Input.mousePosition.y;
			}
			if (Application.platform == RuntimePlatform.IPhonePlayer
			    || Application.platform == RuntimePlatform.Android) {
				// With zero or several touches, the pointer state is left unchanged.
				if (Input.touchCount == 1) {
					if (Input.GetTouch (0).phase == TouchPhase.Began) {
						isMouseButtonDown = true;
						isMouseButtonUp = false;
						startMousePositionX = Input.GetTouch (0).position.x;
						startMousePositionY = Input.GetTouch (0).position.y;
					}
					if (Input.GetTouch (0).phase == TouchPhase.Ended) {
						isMouseButtonDown = false;
						isMouseButtonUp = true;
						isMouseMoved = false;
					} else if (isMouseMoved || isMouseButtonDown) {
						curentMousePositionX = Input.GetTouch (0).position.x;
						curentMousePositionY = Input.GetTouch (0).position.y;
					}
				}
			}
	
			if (isMouseButtonUp) {
				deltaClickMousePositionX = 0;
				deltaClickMousePositionY = 0;
				deltaFrameMousePositionX = 0;
				deltaFrameMousePositionY = 0;
			}
			// On the first pressed frame where the pointer differs from the press position,
			// dragging starts and the deltas are zeroed.
			if (isMouseButtonDown) {
				if ((startMousePositionX != curentMousePositionX && (!isMouseMoved))
				    || (startMousePositionY != curentMousePositionY) && (!isMouseMoved)) {
					isMouseMoved = true;
					deltaClickMousePositionX = 0;
					deltaClickMousePositionY = 0;
					deltaFrameMousePositionX = 0;
					deltaFrameMousePositionY = 0;
				}
			}
			if (isMouseMoved) {
				// Example: start x 100, last frame's deltaClick 10, current 115 gives deltaFrame 5
				// and deltaClick 15.
				deltaFrameMousePositionX = curentMousePositionX - startMousePositionX - deltaClickMousePositionX;
				deltaFrameMousePositionY = curentMousePositionY - startMousePositionY - deltaClickMousePositionY;
				deltaClickMousePositionX = curentMousePositionX - startMousePositionX;
				deltaClickMousePositionY = curentMousePositionY - startMousePositionY;
			}
	
			_worldMousePosition = thisCamera.ScreenToWorldPoint (new Vector3 (curentMousePositionX, curentMousePositionY, 0));
	
	
	
			if (mouseOver) {
				RaycastHit hit;
				Ray ray = new Ray ();
				ray = thisCamera.ScreenPointToRay (new Vector3 (curentMousePositionX, curentMousePositionY, -10));
				// On a miss, hit.transform is null, so the string "null" is stored.
				Physics.Raycast (ray, out hit, 1000.0f);

				if (hit.transform) {
					mouseOverObjName = hit.transform.name;
				} else {
					mouseOverObjName = "null";
				}
			}

			// Runs on every pressed frame, so downObj follows the pointer while the button is
			// held, and results from the previous release are cleared.
			if (isMouseButtonDown && rayShooting) {
				upObj = null;
				upObjName = "null";
				trueUpObjName = "null";
				trueUpObj = null;
				RaycastHit hit;
				Ray ray = new Ray ();
				ray = thisCamera.ScreenPointToRay (new Vector3 (curentMousePositionX, curentMousePositionY, -10));
				Physics.Raycast (ray, out hit, 1000.0f);

				if (hit.transform) {
					mouseDownCoord = hit.point;
					downObj = hit.transform.gameObject;
					downObjName = downObj.name;
				} else {
					downObjName = "null";
					downObj = null;
				}
				if (once) {
					if (hit.transform) {
						onceDownObj = hit.transform.gameObject;
					} else {
						onceDownObj = null;
					}
					onceDownObjName = downObjName;
				}
				once = false;
			} else {
				downObj = null;
			}
			// Once is true on the frame after a release, so trueUpObjName lasts a single frame.
			if (once) {
				trueUpObjName = "null";
			}
			trueUpObj = null; 
			if (isMouseButtonUp && rayShooting) {

				{
					RaycastHit hit;
					Ray ray = new Ray ();
					ray = thisCamera.ScreenPointToRay (new Vector3 (curentMousePositionX, curentMousePositionY, -10));
					Physics.Raycast (ray, out hit, 1000.0f);

					if (hit.transform) {
						upObj = hit.transform.gameObject;
						upObjName = upObj.name;
						// Names are compared, not references, so a different object that shares
						// the name also counts as a click.
						if (upObjName == onceDownObjName) {
							trueUpObjName = upObjName;
							trueUpObj = hit.transform.gameObject;
						}
						onceDownObjName = "null";
					} else {
						upObj = null;
						upObjName = "null";
						onceDownObjName = "null";
					}
					
					once = true;
				}
			}
		}
	}
}
