using UnityEngine;

public class AntiRotate : MonoBehaviour
{
	Transform thisTransforn;
	
	public Vector3 locRot = Vector3.zero;
	// Use this for initialization
	void Start ()
	{
		thisTransforn = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		thisTransforn.eulerAngles = locRot;
	}
}
