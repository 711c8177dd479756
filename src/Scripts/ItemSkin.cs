using UnityEngine;

public class ItemSkin : MonoBehaviour
{
	
	public Material[] Skins;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	public void SetSkin(int skinIndex){
		if(Skins.Length > skinIndex){
			renderer.material = Skins[skinIndex];
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
