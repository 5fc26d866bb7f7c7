/*
 * Spins the object about its local z axis at 400 degrees per second, scaled by frame time.
 */
using UnityEngine;

public class LoadingAnim : MonoBehaviour
{	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 tmpRot = transform.localEulerAngles;
		tmpRot.z += Time.deltaTime * 400;
		transform.localEulerAngles = tmpRot;	
	}
}
