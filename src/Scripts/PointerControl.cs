/*
 * Turns a click on this object into a body-zone pick. The pointer rotates to face the mouse, its Z
 * angle is scaled to a zone number, and GetBodyPart lights one highlight object and builds a label
 * for bodyPartText. SetZone turns a zone number back into a rotation, and enabling or disabling
 * the object toggles related objects and clears the highlights.
 */
using UnityEngine;

public class PointerControl : MonoBehaviour
{
	Vector2 position;
	
	Transform thisTransform;
	// Use this for initialization
	void Start ()
	{
		thisTransform = transform;
		for(int i = 0; i < massActiveZone.Length;i++){
			massActiveZone[i].SetActive(false);
		}
	}
	
	public int zone;
	public TextMesh bodyPartText;
	
	public GameObject[] massActiveZone;
	public GameObject[] enabledObjs;
	public GameObject[] disabledObjs;
	
	void OnEnable(){
		for(int i=0;i<enabledObjs.Length;i++){
			if(enabledObjs[i] != null){
				enabledObjs[i].SetActive(true);
			}
		}
		for(int i=0;i<disabledObjs.Length;i++){
			if(disabledObjs[i] != null){
				disabledObjs[i].SetActive(false);
			}
		}
	}
	
	string GetBodyPart(int point){
		string str = string.Empty;
		if(StartGame.UserType == 1){
			str += point.ToString();
		}
		
		// Zones of 186 and above or 13 and below wrap around to index 0; UserType 1 puts the zone
		// number before the label.
		if(point >= 186 || point <= 13){
			massActiveZone[0].SetActive(true);
			str += "голова";
		}
		if(point >= 14 && point <= 41){
			massActiveZone[1].SetActive(true);
			str += "л. рука";
		}
		if(point >= 42 && point <= 70){
			massActiveZone[2].SetActive(true);
			str += "л. бок";
		}
		if(point >= 71 && point <= 99){
			massActiveZone[3].SetActive(true);
			str += "л. нога";
		}
		if(point >= 100 && point <= 128){
			massActiveZone[4].SetActive(true);
			str += "п. нога";
		}
		if(point >= 129 && point <= 157){
			massActiveZone[5].SetActive(true);
			str += "п. бок";
		}
		if(point >= 158 && point <= 185){
			massActiveZone[6].SetActive(true);
			str += "п. рука";
		}
		
		return str;
	}
	
	public void OnDisable(){
		for(int i = 0; i < massActiveZone.Length;i++){
			massActiveZone[i].SetActive(false);
		}
		transform.eulerAngles = Vector3.zero;
		GetBodyPart(0);
		zone = 0;
	}
	
	public void SetZone(float zone){
		transform.eulerAngles = Vector3.back * zone/0.555555f;
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		if(Mouse.onceDownObjName == name){			
			for(int i = 0; i < massActiveZone.Length;i++){
				massActiveZone[i].SetActive(false);
			}
			position = (Mouse.worldMousePosition - (Vector2)thisTransform.position).normalized;
			// Unity reads eulerAngles.z back in the range 0 to 360, so a mouse straight up gives
			// zone 0, to the right gives 270 × 0.555555 ≈ 149, and to the left gives 90 × 0.555555
			// ≈ 49.
			transform.eulerAngles = Vector3.back * Vector3.Angle(position, Vector3.up) * (position.x<0?-1:1);
			zone = (int)(transform.eulerAngles.z * 0.555555f);
			bodyPartText.text = GetBodyPart(zone);
		}
	}
}
