/*
 * Runs a beginner tutorial. On start it disables its object tree unless the data manager reports
 * beginner mode. It hands out prepared straight road pieces and turns in order using two step
 * counters, which ResetCurrentStep rewinds. It also plays gesture hints and a phone-shake hint,
 * whose object Update hides when its animation stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class Beginner : MonoBehaviour {
	public GameObject MobileObj;
	public GameObject GestureObj;

	public List<GestureDirection> GestureDirections;

	
	public List<GameObject> BeginnerRoads;
	
	public List<RoadTurn> TurnList;
	
	
	public int CurrentRoadStep;
	public int CurrentTurnStep;
	
	public void ResetCurrentStep()
	{
		CurrentRoadStep = 0;
		CurrentTurnStep = 0;
	}
	
	void Start () {
		DataManager dataManager = DataManager.GetInstance();
		if (!dataManager.IsBeginner())
		{
			gameObject.SetActiveRecursively( false );
		}
	}
	
	public GameObject GetCurrentStraight()
	{
		// Returns null once every straight has been handed out; the counter advances only when a
		// piece is returned.
		if (CurrentRoadStep < BeginnerRoads.Count)
		{
			GameObject ret = BeginnerRoads[ CurrentRoadStep ];
			CurrentRoadStep++;
			return ret;
		}

		return null;
	}
	
	public RoadTurn GetCurrentRoadTurn()
	{
		// Callers must not request more turns than TurnList holds, since the counter advances on
		// every call.
		RoadTurn turn = TurnList[CurrentTurnStep];
		CurrentTurnStep++;
		
		return turn;
	}

	public void PlayRightAnim()
	{
		GestureObj.animation.Play("right");
	}

	public void PlayLeftAnim()
	{
		GestureObj.animation.Play("left");
	}

	public void PlayUpAnim()
	{
		GestureObj.animation.Play("up");
	}

	public void PlayDownAnim()
	{
		GestureObj.animation.Play("down");
	}

	public void PlayMobileShake()
	{
		MobileObj.SetActiveRecursively( true );
		Vector3 pos = MobileObj.transform.localPosition;
		// Only x is reset; y and z keep their current local values.
		pos.x = 0;
		MobileObj.transform.localPosition = pos;

		MobileObj.animation.Play("mobile");
	}


	void Update() {
		// Runs every frame, so the phone stays hidden from when its animation stops until
		// PlayMobileShake reactivates it.
		if( !MobileObj.animation.isPlaying )
		{
			MobileObj.SetActiveRecursively( false );
		}
	}
}
