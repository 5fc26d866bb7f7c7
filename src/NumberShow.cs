/*
 * Draws an integer as a row of digit objects, reusing hidden copies per digit and instantiating
 * from GoldNumbers only when none is free. DrawNumbers first hides every digit drawn before, then
 * lays out the digits from CommonFuns.GetNumbers left to right from a start point, scaled by
 * currentZoom. DoZoomAnim starts a pulse in which Update raises currentZoom to 1.5 and back to 1,
 * redrawing the stored number at the default position each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumberShow : MonoBehaviour {
	
	private class NumberList
	{
		public List<GameObject> Numbers;
		public NumberList()
		{
			Numbers = new List<GameObject>();
		}
	}
	/// <summary>
	/// Ten lists, one per digit value 0 to 9; list i holds every copy of GoldNumbers[i] made so
	/// far.
	/// </summary>
	List<NumberList> CurrentNumbers;
	public GameObject[] GoldNumbers;
	public GameObject NumberParent;
	public GameObject NumberPosition;

	public float NumberWidth;
	public float NumberHeight;
	public float NumberInterval;
	private StoreManager StoreMgr;
	private DataManager DataMgr;
	private bool zoomAnim;
	private int zoomDir;
	private float currentZoom;
	
	// Use this for initialization
	void Start () {
		InitNumbersContainer();
	}
	
	private void InitNumbersContainer()
	{
		if(CurrentNumbers == null)
		{
			CurrentNumbers = new List<NumberList>();
			for(int i=0; i<10; ++i)
			{
				NumberList list = new NumberList();
				CurrentNumbers.Add(list);
			}
			zoomAnim = false;
			currentZoom = 1;
		}
	}
	
	public void ClearCurrentNumbers()
	{
		if(CurrentNumbers != null)
		{
			foreach(NumberList lt in CurrentNumbers)
			{
				foreach(GameObject go in lt.Numbers)
				{
					go.active = false;
				}
			}
		}
		else
		{
			InitNumbersContainer();
		}
	}
	
	private GameObject GetNumberGameObject(int i)
	{
		
		GameObject response = null;
		if(CurrentNumbers == null)
		{
			InitNumbersContainer();
		}
		
		// i is a digit value and indexes both CurrentNumbers and GoldNumbers, so GoldNumbers needs
		// at least ten entries.
		NumberList lt = CurrentNumbers[i]; 
		if(lt.Numbers.Count > 0)
		{
			foreach(GameObject go in lt.Numbers)
			{
				if(!go.active)
				{
					response = go;
					response.active = true;
					break;
				}
			}
		}
		
		if(response == null)
		{
			response = (GameObject)GameObject.Instantiate(GoldNumbers[i]);
			lt.Numbers.Add(response);
		}	
		
		return response;
	}
	
	public void DrawNumbers_DefaultPos(int number)
	{
		
		DrawNumbers(number, NumberPosition.transform.localPosition.x, NumberPosition.transform.localPosition.y, NumberParent);
	}

	public void DrawNumbers(int number, float startx, float starty, GameObject goparent)
	{
		ClearCurrentNumbers();
		List<int> numbers = CommonFuns.GetNumbers(number);
		for(int i=0; i<numbers.Count; ++i)
		{
			int n = numbers[i];
			GameObject go = GetNumberGameObject(n);
			go.transform.parent = goparent.transform;
			go.transform.localScale = new Vector3(NumberWidth * currentZoom, NumberHeight * currentZoom, 0);
			
			Vector3 pos = go.transform.localPosition;
			// Spacing scales with the zoom: at zoom 1.5 digit i sits at startx plus 1.5 times i
			// times NumberInterval, while starty stays fixed.
			pos.x = startx + i*NumberInterval*currentZoom;
			pos.y = starty;
			pos.z = -0.02f;
			go.transform.localPosition = pos;
			go.transform.localEulerAngles = Vector3.zero;
			

		}
		
	}
	// Update is called once per frame
	void Update () {
		
		if(zoomAnim)
		{
			// Zoom changes by one unit per second, so the pulse lasts about a second: half a
			// second up to 1.5 and half back down.
			currentZoom += zoomDir * Time.deltaTime;
			
			if(currentZoom >= 1.5f) zoomDir = -1;
			if(zoomDir < 0 && currentZoom <= 1.0f)
			{
				currentZoom = 1.0f;
				zoomAnim = false;
			}
			
			DrawNumbers_DefaultPos(animnumber);
		}
	}
	private int animnumber;
	public void DoZoomAnim(int animnum)
	{
		animnumber = animnum;
		// A call during a running pulse only changes the number shown; the pulse is not restarted.
		if(zoomAnim) return;
		
		zoomAnim = true;
		zoomDir = 1;
		currentZoom = 1;
	}
	
}
