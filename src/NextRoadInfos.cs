/*
 * Holds candidate next road pieces and a flag for random choice.
 */
using UnityEngine;

public class NextRoadInfos : MonoBehaviour {
	public bool RandomRoad;
	public NextRoadInfo[] RoadRandomRoads;
}
