/*
 * Plays a frame-counted success sequence. It first waits about 0.8 seconds' worth of frames,
 * measured with FPS.CurrentFPS, then lowers Door by 0.9 units per frame until its y is no longer
 * above 2. After that it counts down WaitingFrame2. Separately, once three frames have passed, the
 * object is jittered every frame by up to 0.5 units in x and z around the local position it had at
 * Start.
 */
using UnityEngine;

public class SeeSucessAnim : MonoBehaviour {
	public GameObject SucessParent;
	public GameObject Door;
	Vector3 DoorPosition;
	public SystemControl SystemControl;
	
	Vector3 CurrentSucessParentScale;
	
	int CurrentStep;
	Vector3 MyPos;
	float WaitingFrame2=60;
	float WaitingFrame1=20;
	int ShakeFrame=3;

	// Use this for initialization
	void Start () {
		SucessParent.gameObject.SetActiveRecursively(true);
		CurrentSucessParentScale=SucessParent.transform.localScale;
		MyPos=transform.localPosition;
		DoorPosition=Door.transform.position;
		WaitingFrame1=FPS.CurrentFPS*0.8f;
		WaitingFrame2=FPS.CurrentFPS*3;
	}
	
	// Update is called once per frame
	void Update () {
		//1，2步走
		if(CurrentStep==0){	//等待步骤
			WaitingFrame1=WaitingFrame1-1;
			if(WaitingFrame1<=1){
				CurrentStep=1;
			}
			
		}else if(CurrentStep==1){//下降步骤
			if(DoorPosition.y>2){
				DoorPosition.y=DoorPosition.y-0.9f;
				Door.transform.position=DoorPosition;
			}else{
				CurrentStep=2;
			}
		}else if(CurrentStep==2){	//停顿3秒
			WaitingFrame2=WaitingFrame2-1;
			if(WaitingFrame2<=1){
			}
		}
		
		ShakeFrame=ShakeFrame-1;
		//摇晃
		if(ShakeFrame==0){
			Vector3 shakePos=MyPos;
			shakePos.x=MyPos.x+Random.Range(-0.5f,0.5f);
			shakePos.z=MyPos.z+Random.Range(-0.5f,0.5f);
			transform.localPosition=shakePos;
			ShakeFrame=1;
		}
	}
}
