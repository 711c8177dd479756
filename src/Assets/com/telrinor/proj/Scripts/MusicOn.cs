using UnityEngine;
using System;
using UnityTimer;

public class MusicOn : MonoBehaviour {
	static Action dm;
	// Use this for initialization
	void Start () {
		new UnityTimer.FrameTimer(()=>{
			
			Sounds.Self.Source.clip = Sounds.Self.Music[1];
			Sounds.Self.Source.Play();
		}, 4);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
