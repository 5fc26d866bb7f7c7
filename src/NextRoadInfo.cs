/*
 * Marks whether a road piece is a turn.
 */
using UnityEngine;

public class NextRoadInfo : MonoBehaviour {
	//对于男生来说，转进来物体
	//对于女生来说，转出去物体
	public bool IsTurn;
}
