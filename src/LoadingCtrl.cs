/*
 * Loads RandomMap asynchronously while a running player model slides from the start marker toward
 * the end marker and a bar shows the progress.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class LoadingCtrl : MonoBehaviour
{
	public GameObject GO_StartPos;
	public GameObject GO_EndPos;
	public GameObject GO_PlayerModel;
	
	public UIProgressBar ProgressBar;
	
	private AsyncOperation async;
	
	void Start()
	{
		// The coroutine runs up to its yield at once, so async is set before Update reads it.
		StartCoroutine(loadScene());
		
		GO_PlayerModel.transform.position = GO_StartPos.transform.position;
	}
	
	IEnumerator loadScene()
	{
		async = Application.LoadLevelAsync("RandomMap");
		yield return async;
	}
	
	void Update()
	{
		if(!GO_PlayerModel.animation.isPlaying)
		{
			GO_PlayerModel.animation.Play("run");
		}
		
		float progress = async.progress;
		if(progress<0.1f)
			progress =0.1f;
		
		Vector3 playerModelPos = GO_PlayerModel.transform.position;
		
		// With start x 0, end x 10 and progress 0.4, x becomes 4.
		playerModelPos.x = (GO_EndPos.transform.position.x - GO_StartPos.transform.position.x)*progress + GO_StartPos.transform.position.x;
		GO_PlayerModel.transform.position = playerModelPos;
		
		ProgressBar.Value = progress;
	}
}
