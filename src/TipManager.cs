/*
 * Shows one tip picked at random from Tips and swaps it every 5 seconds. All tips are hidden
 * first, so exactly one is visible at a time, and the same tip may be picked twice in a row.
 */
using UnityEngine;

public class TipManager : MonoBehaviour
{
	public GameObject[] Tips;
	
	float CurrentTime;
	
	float TimeInterval = 5;
	// Use this for initialization
	void Start ()
	{
		this.CurrentTime = this.TimeInterval;
		this.ResetTip();
	}
	
	// Update is called once per frame
	void Update ()
	{
		this.CurrentTime -= Time.deltaTime;
		
		if(this.CurrentTime < 0)
		{
			this.ResetTip();
			this.CurrentTime = this.TimeInterval;
		}
	}
	
	void ResetTip()
	{
		for(int i=0; i<this.Tips.Length; i++)
		{
			this.Tips[i].active = false;
		}
		
		// The integer form of Random.Range excludes its upper bound, so j is always a valid index
		// into a non-empty Tips array.
		int j = Random.Range(0, this.Tips.Length);
		
		this.Tips[j].active = true;
	}
}
