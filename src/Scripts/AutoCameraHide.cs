/*
 * Hides this object's renderer while the main camera is within Disrtance of it on the horizontal
 * X-Z plane, ignoring height; all instances share one camera transform cached in a static field.
 */
using UnityEngine;

public class AutoCameraHide : MonoBehaviour
{
	Transform thisTransform;
	static Transform cameraTransform;
	public float Disrtance = 2f;
	// Use this for initialization
	void Start ()
	{
		if(cameraTransform == null && Camera.main != null){
			cameraTransform = Camera.main.transform;
		}
		thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(cameraTransform != null){
			if(Vector2.Distance(new Vector2(cameraTransform.position.x, cameraTransform.position.z), new Vector2(thisTransform.position.x, thisTransform.position.z))< Disrtance){
				renderer.enabled = false;
			}else{
				renderer.enabled = true;
			}
		}else{
			renderer.enabled = true;
		}
	}
}
