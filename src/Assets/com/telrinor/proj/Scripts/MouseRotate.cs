/*
 * Turns this object around its Y axis by horizontal mouse drag while the left button is held
 * inside Limit, a rectangle given as fractions of the screen.
 */
using UnityEngine;

public class MouseRotate : MonoBehaviour
{
	Vector3 oldMouseCoord;
	Transform thisTransform;
	public Rect Limit;
	
	
	
	// Use this for initialization
	void Start ()
	{
		thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Limit.x and Limit.y are lower bounds and width and height are upper bounds. Example:
		// (0.2, 0, 0.8, 1) on a 1000-pixel-wide screen accepts x from 200 to 800.
		if(Screen.width * Limit.x < Input.mousePosition.x){
			if(Screen.height * Limit.y  < Input.mousePosition.y){
				if(Screen.width * Limit.width > Input.mousePosition.x){
					if(Screen.height * Limit.height > Input.mousePosition.y){
						if(Input.GetKeyDown(KeyCode.Mouse0)){
							oldMouseCoord = Input.mousePosition;
						}
						if(Input.GetKey(KeyCode.Mouse0)){
							Vector3 ther = thisTransform.eulerAngles;
							ther += new Vector3(0f, oldMouseCoord.x - Input.mousePosition.x,0f);
							thisTransform.eulerAngles = ther;
							oldMouseCoord = Input.mousePosition;
						}
					}
				}
			}
		}
		// Updated every frame, so leaving the area and coming back causes no jump.
		oldMouseCoord = Input.mousePosition;
	}
}
