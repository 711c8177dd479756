/*
 * Reshapes a character by scaling bones, then freezes the result. Start maps each name in
 * bonesNamesMass at index j to bones[j+1], with bones[0] the object itself, and collects every
 * transform whose name contains "@". Set stores Scales on its first call only and requests a bake.
 * LateUpdate applies the scales, Bake records the resulting bone scales, and later frames restore
 * those recorded values until UnBake.
 */
using UnityEngine;
using System.Collections.Generic;

public class BodyCustom : MonoBehaviour
{
	public Transform[] bones = new Transform[14];
	
	static string[] bonesNamesMass = new string[]{"Bn_Head01",
			 "Bn_Chest01",
			"Bn_L_Shild01",
			 "Bn_R_Shild01",
			 "Bn_Neck01",
			 "Bn_R_Sternoh01",
			 "Bn_L_Sternoh01",
			 "Bn_L_Arm_A01",
			"Bn_R_Arm_A01",
			 "Bn_SpB01",
			"Bn_SpC01",
			"Bn_Hip01",
			 "Bn_Mouth01"};
	
	public float[] Scales =  new float[]{1f,1f,1f,1f,1f,1f,1f};
	
	
	List<Transform> nonScaleObjs = new List<Transform>();
	
	// Use this for initialization
	void Start ()
	{
		bones[0] = transform;
		Transform[] ths = gameObject.GetComponentsInChildren<Transform>();
		for(int i=0;i<ths.Length;i++){
			for(int j=0;j<bonesNamesMass.Length;j++){
				if(ths[i].name == bonesNamesMass[j]){
					bones[j+1] = ths[i];
				}
			}
			
			if(ths[i].name.Contains("@")){
				nonScaleObjs.Add(ths[i]);
			}
		}
	}
	
	public bool StartBake;
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	
	int status;
	
	Vector3[] bakeScales;
	
	void Bake(){
		bakeScales = new Vector3[bones.Length-1];
		for(int i=0;i<bakeScales.Length;i++){
			bakeScales[i] = bones[i+1].localScale;
		}
		status = 1;
	}
	
	public void UnBake(){
		status = 0;
	}
		
	bool setLock;
	
	public void Set(float[] mass){
		if(!setLock){
			Scales = mass;
			status = 0;
			StartBake = true;
			setLock = true;
		}
	}
	
	void LateUpdate(){
		if(status == 0){
		// Scales[0] and Scales[1] set bones[0] and bones[1] uniformly. Scales[2] grows bones[2]
		// and shrinks bones[5] and bones[6] by the same factor, so 1.2 gives ×1.2 and ÷1.2.
		// Scales[4] to Scales[6] change only some axes of bones[10] to bones[13].
		for(int i=0;i<Scales.Length;i++){
			if(i == 0){
				bones[i].localScale = Vector3.one * Scales[i];
			}
			if(i == 1){
				bones[i].localScale = Vector3.one * Scales[i];
			}
			if(i == 2){
				bones[2].localScale *= Scales[i];
				bones[5].localScale /= Scales[i];
				bones[6].localScale /= Scales[i];
			}
			if(i == 4){
				Vector3 ther = bones[10].localScale;
				ther.y *= Scales[i];ther.z *= Scales[i];
				bones[10].localScale = ther;
				
				ther = bones[11].localScale;
				ther.y /= Scales[i];ther.z /= Scales[i];
				bones[11].localScale = ther;
			}
			if(i == 5){
				Vector3 ther = bones[12].localScale;
				ther.y *= Scales[i];ther.z *= Scales[i];
				bones[12].localScale = ther;
			}
			if(i == 6){
				Vector3 ther = bones[13].localScale;
				ther.z *= Scales[i];
				bones[13].localScale = ther;
			}
		}
		
		// Dividing local scale by lossy scale cancels inherited scaling: with lossy 2 and local 1,
		// local becomes 0.5.
		for(int i=0;i<nonScaleObjs.Count;i++){
			Vector3 scale = nonScaleObjs[i].lossyScale;
			Vector3 lscale = nonScaleObjs[i].localScale;
			lscale.x /= scale.x;
			lscale.y /= scale.y;
			lscale.z /= scale.z;
			nonScaleObjs[i].localScale = lscale;
		}
		}else{
			for(int i=1;i<bones.Length;i++){
				bones[i].localScale = bakeScales[i-1];
			}	
		}
		
		
		
		
		// Baking runs after scaling in the same LateUpdate, so the recorded values include the
		// applied scales.
		if(StartBake){
			StartBake = false;
			Bake();
		}
	}
}
