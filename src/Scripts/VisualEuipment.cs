/*
 * Dresses a character model from a list of item ids. Set hides all equipment objects, shows all
 * body parts and calls SetEquipment. SetEquipment activates one matching equipment object per
 * item, applies its skin, hides the body parts it covers, and picks a sword animation before
 * starting it. Start swaps the default body and head materials for the SkinMaterialIndex variants
 * when the index is above 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class VisualEuipment : MonoBehaviour
{
	public List<GameObject> EquipmentList;
	public GameObject[] BodyParts;
	
	public bool IsPlayer = true;
	public BattleScene AnimationControl;
	
	public int SkinMaterialIndex;
	public Material[] BodyMaterials;
	public Material[] HeadMaterials;
	
	// Use this for initialization
	void Awake ()
	{	
	}
	
	void Start(){
		if(SkinMaterialIndex > 0){
			Renderer[] mr = gameObject.GetComponentsInChildren<Renderer>();
			for(int i=0;i<mr.Length;i++){
				if(mr[i].sharedMaterial.name.Contains("BodyNaked_Def")){
					mr[i].material = BodyMaterials[SkinMaterialIndex];
				}else if(mr[i].sharedMaterial.name.Contains("Head_Def")){
					mr[i].material = HeadMaterials[SkinMaterialIndex];
				}
			}
		}
	}
	
	void RemoveAll(){
		foreach(GameObject g in EquipmentList){
			g.SetActive(false);
		}
	}
	
	void SetActiveBodyParts(){
		foreach(GameObject g in BodyParts){
			g.SetActive(true);
		}
	}
	
	public void SetEquipment(int[] equipList){
		
		AnimationControl.SetAnimationType(BattleScene.AnimationTypes.OneHandSword);
		foreach (int i in equipList) {
			ItemTemplate it = VirtualItemDB.GetItem (i);
			// The animation defaults to one-handed, and the last sword item in equipList decides
			// the final type.
			if (it.Type2 == ItemTemplate.ItemAdvansedType.OneHandSword ){
				AnimationControl.SetAnimationType(BattleScene.AnimationTypes.OneHandSword);
			} else if (it.Type2 == ItemTemplate.ItemAdvansedType.TwoHandSword ){
				AnimationControl.SetAnimationType(BattleScene.AnimationTypes.TwoHandSword);
			}
			
			foreach (GameObject g in EquipmentList) {
				// Only the first object whose name contains the item's VisualObjectPath is used.
				// When BodyParts isn't empty, its name must contain "(", or Substring receives -1
				// and throws.
				if (g.name.Contains (it.VisualObjectPath)) {
					g.SetActive (true);
					
					ItemSkin itsk = g.GetComponent<ItemSkin>();
					if(itsk != null){
						itsk.SetSkin(it.SkinIndex);
					}
					
					if (g.rigidbody != null) {
						g.rigidbody.isKinematic = true;
								
					}
					foreach (GameObject bp in BodyParts) {
						if (g.name.Substring (g.name.IndexOf ("(")).Contains (bp.name) ||
							g.name.Substring (g.name.IndexOf ("(")).Replace ("LR", "R").Contains (bp.name)) {
							bp.SetActive (false);
						}	
					}
					break;
				}
			}			
		}
		
		
		// Since Set hides everything first, any object not activated above is destroyed for
		// non-players.
		if(!IsPlayer){
			foreach (GameObject g in EquipmentList) {
				if(g.activeSelf == false){
					Destroy(g);
				}
			}
		}
		
		AnimationControl.StartAnimation();
	}
	
	public void Set(int[] equipList)
	{
		RemoveAll ();
		SetActiveBodyParts ();
		SetEquipment(equipList);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
