using UnityEngine;


public class BaoXiangAnim : MonoBehaviour {
	public ParticleEmitter Emitter;
	
	// Use this for initialization
	void Start () {
		Emitter.emit=true;
	}
	
	public void Play(){
		Emitter.emit=true;
	}
}
