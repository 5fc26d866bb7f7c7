/*
 * Plain data holder of three Vector3 values: Position, EulerAngers and Scale.
 */
using UnityEngine;


public class InfoRecord
{
	public Vector3 Position;
	public Vector3 EulerAngers;
	public Vector3 Scale;
}
