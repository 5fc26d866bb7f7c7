/*
 * Runs the loading scene while "RandomMap" loads in the background. The player moves forward in z
 * at 10 units per second, and past z = 28 ResetScence puts it back at its start and switches to
 * the next camera in turn. Each trigger the player enters plays a random clip, either tang, fall
 * or jump. When a clip ends, Update goes back to run.
 */
using UnityEngine;

public class NewLoadingCtrl : MonoBehaviour
{
	public Camera[] Cameras;

	/// <summary>
	/// Starts at -1 so that the ResetScence call in Start picks camera 0.
	/// </summary>
	int CurrentCameraIndex = -1;
	
	public GameObject Go_Player;
	public GameObject Go_PlayerModel;
	
	CharacterMotor Motor;
	
	Vector3 PlayerStartPosition;
	
	string CurrentAnimName;
	
	// Use this for initialization
	void Start ()
	{
		PlayerStartPosition = this.Go_Player.transform.position;
		
		this.Motor = this.Go_Player.GetComponent<CharacterMotor>();
		
		CurrentCameraIndex = -1;
		this.ResetScence();
		
		this.CurrentAnimName = "run";
		
		this.Go_PlayerModel.animation["run"].speed = 1.2f;
		this.Go_PlayerModel.animation["fall"].speed = 0.8f;
		this.Go_PlayerModel.animation["tang"].speed = 0.8f;
		this.Go_PlayerModel.animation["jump"].speed = 0.8f;
	}
	
	bool startLoading;
	
	void Update ()
	{
		if(!this.startLoading)
		{
			// The load starts on the first Update, and startLoading makes sure it is started only
			// once.
			Application.LoadLevelAsync("RandomMap");
			this.startLoading = true;
		}
		
		if(!this.Go_PlayerModel.animation.isPlaying)
		{
			this.CurrentAnimName = "run";
			this.Go_PlayerModel.animation.Play("run");
		}
		
		Vector3 tmpPos = this.Go_Player.transform.position;
		tmpPos.z += Time.deltaTime * 10;
		this.Go_Player.transform.position = tmpPos;
		
		// At 10 units per second, each pass from a start near z = 0 lasts about 2.8 s before the
		// scene resets.
		if(tmpPos.z > 28)
		{
			this.ResetScence();
		}
	}
	
	void ResetScence()
	{
		CurrentCameraIndex ++;
		// Wraps back to the first camera after the last one, so the views cycle in order.
		if(CurrentCameraIndex > this.Cameras.Length - 1)
		{
			CurrentCameraIndex = 0;
		}
		
		for(int i=0; i<Cameras.Length; i++)
		{
			Cameras[i].gameObject.SetActiveRecursively(false);
		}
		
		Cameras[CurrentCameraIndex].gameObject.SetActiveRecursively(true);
		
		this.Go_Player.transform.position = this.PlayerStartPosition;
		
		// CurrentAnimName is still "jump" only while the jump clip is playing, so a reset during a
		// jump makes the motor jump again from the start position.
		if(this.CurrentAnimName == "jump")
		{
			this.Motor.inputJump = true;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// The integer form of Random.Range excludes its upper bound, so only 0, 1 and 2 occur, and
		// the default case is never reached.
		int i = Random.Range(0, 3);
		switch(i)
		{
		case 0:
			CurrentAnimName = "tang";
			this.PlayerAnim(this.CurrentAnimName);
			break;	
		case 1:
			CurrentAnimName = "fall";
			this.PlayerAnim(this.CurrentAnimName);
			break;
		case 2:
			CurrentAnimName = "jump";
			this.PlayerAnim(this.CurrentAnimName);
			break;
		default:
			break;
		}
	}
	
	void PlayerAnim(string name)
	{
		this.Go_PlayerModel.animation.Play(name);
	}
}
