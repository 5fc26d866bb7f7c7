/*
 * Begins loading the RandomMap scene asynchronously when the object starts.
 */
using UnityEngine;

public class LoadingGameScence : MonoBehaviour
{	
	void Start()
	{
		Application.LoadLevelAsync("RandomMap");
	}
}
