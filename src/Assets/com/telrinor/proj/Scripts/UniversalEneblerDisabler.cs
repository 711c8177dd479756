using UnityEngine;

public class UniversalEneblerDisabler : MonoBehaviour
{
	public GameObject[] objs;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Mouse.trueUpObjName == name){
			for(int i=0;i<objs.Length;i++){
				if(objs[i] != null){
					objs[i].SetActive(!objs[i].activeSelf);
				}
			}
		}
	}
}
