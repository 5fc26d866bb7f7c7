/*
 * Draws Statistics.CurrentMeter and CurrentGoldCount every frame as sprites copied from the ten
 * digit prefabs. Each value sits centred on its background, and a background grows wider when the
 * value has more digits. Digit objects come from one pool per digit value. ClearCurrentNumbers
 * hides them all, then GetNumberGameObject reuses a hidden copy or makes a new one, so each pool
 * grows to the most copies of that digit shown at once. Start records the original scales and then
 * calls Update, so the HUD is drawn before the first frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Distance : MonoBehaviour
{
	public GameObject LeftPos;
	public GameObject RightPos;
	public GameObject LeftGo;
	public GameObject RightGo;
	public GameObject BackGo;
	public Statistics3d Statistics;
	
	public GameObject[] NumberPrefabs;
	
	public float Dis_NumberWidth;
	public float Dis_NumberHeight;
	
	public Anchor AnchorInstanceForBackground;
	
	Vector3 OriScale;
	
	/// <summary>
	/// Holds every instance made so far from one digit prefab, both active and hidden.
	/// </summary>
	private class NumberList
	{
		public List<GameObject> Numbers;
		
		public NumberList()
		{
			Numbers = new List<GameObject>();
		}
	}
	
	public float Dis_NumberInterval;
	
	List<NumberList> CurrentNumbers;
	
	public GameObject GoldBackgroundGo;
	public GameObject GoldLeftGo;
	
	public GameObject GoldBackgroundRightPos;
	public GameObject GoldLeftGoPos;
	
	Vector3 Gold_OriScale_Background;
	
	void Start()
	{
		InitNumber();
		
		// The original widths must be recorded before the first Update, because the widening steps
		// measure from them.
		OriScale = this.BackGo.transform.localScale;
		
		Gold_OriScale_Background = this.GoldBackgroundGo.transform.localScale;
		
		this.Update();
	}
	
	void InitNumber()
	{
		CurrentNumbers = new List<NumberList>();

		// The list at index i pools digit i and copies NumberPrefabs[i], so ten lists are needed
		// to cover 0 to 9.
		for(int i = 0; i < 10; i++)
		{
			NumberList list = new NumberList();
			
			CurrentNumbers.Add(list);
		}
	}
	
	void Update()
	{
		int digitCount = CommonFuns.GetNumberLength(this.Statistics.CurrentMeter);
		
		// Update Width
		if(digitCount > 5)
		{
			// Up to 5 digits fit the original width, and each extra digit adds one interval. A
			// 7-digit meter gives OriScale.x + 2 * Dis_NumberInterval.
			float newWidth = OriScale.x + (digitCount - 5) * this.Dis_NumberInterval;
			// The background only ever widens, and Anchor.ReMove is called only when it actually
			// changes.
			if(newWidth > this.BackGo.transform.localScale.x)
			{
				this.BackGo.transform.localScale = new Vector3(newWidth, OriScale.y, OriScale.z);
				this.AnchorInstanceForBackground.ReMove();
			}
		}
		
		
		Vector3 leftPos = this.LeftPos.transform.position;
		leftPos.z = this.LeftGo.transform.position.z;
		this.LeftGo.transform.position = leftPos;
		
		Vector3 rightPos = this.RightPos.transform.position;
		rightPos.z = this.RightGo.transform.position.z;
		this.RightGo.transform.position = rightPos;
		
		
		// Update Numbers
		this.ClearCurrentNumbers();
				
		Vector3 tmp = BackGo.transform.localPosition;
		
		float bx = tmp.x;
		float by = tmp.y;
		
		// Moves the start left by half the span of the digits so they sit centred. With 3 digits
		// and an interval of 0.5, the start is bx - 0.5 - 0.12.
		bx = bx - (digitCount - 1) * 0.5f * Dis_NumberInterval - 0.12f;
		
		this.DrawNumbers(Statistics.CurrentMeter, bx, by, this.gameObject);
		
		
		Vector3 goldBackPos = this.GoldBackgroundGo.transform.position;
		Vector3 goldBackRightPos = this.GoldBackgroundRightPos.transform.position;
		
		digitCount = CommonFuns.GetNumberLength(this.Statistics.CurrentGoldCount);
		
		// Update Width
		if(digitCount > 3)
		{
			// The gold background fits 3 digits before it widens, by one interval per extra digit.
			float newWidth = Gold_OriScale_Background.x + (digitCount - 3) * this.Dis_NumberInterval;
			if(newWidth > this.GoldBackgroundGo.transform.localScale.x)
			{
				this.GoldBackgroundGo.transform.localScale = new Vector3(newWidth, Gold_OriScale_Background.y, Gold_OriScale_Background.z);
			}
		}
		
		Vector3 scale = this.GoldBackgroundGo.transform.localScale;
		// The right edge is pinned to GoldBackgroundRightPos by placing the centre 0.8 of half the
		// scale to its left, so extra width grows leftward.
		goldBackPos.x = goldBackRightPos.x - scale.x / 2 * 0.8f;
		goldBackPos.y = goldBackRightPos.y;
		this.GoldBackgroundGo.transform.position = goldBackPos;
		
		this.GoldLeftGo.transform.position = this.GoldLeftGoPos.transform.position;
		
		tmp = this.GoldBackgroundGo.transform.localPosition;
		
		bx = tmp.x;
		by = tmp.y - 0.12f;
		
		bx = bx - (digitCount - 1) * 0.5f * Dis_NumberInterval + 0.1f;
		
		this.DrawNumbers(this.Statistics.CurrentGoldCount, bx, by, this.gameObject);
	}
	
	/// <summary>
	/// Both numbers draw from the same pools each frame, so every digit is hidden first and only
	/// the ones placed this frame show again.
	/// </summary>
	void ClearCurrentNumbers()
	{
		if(CurrentNumbers == null)
		{
			InitNumber();
		}
		
		foreach(NumberList list in CurrentNumbers)
		{
			foreach(GameObject obj in list.Numbers)
			{
				obj.active = false;
			}
		}
	}
	
	GameObject GetNumberGameObject(int i)
	{
		if(CurrentNumbers == null)
		{
			InitNumber();
		}
		
		GameObject obj = null;
		
		// i is a digit value and must be 0 to 9, because it indexes both CurrentNumbers and
		// NumberPrefabs.
		NumberList list = CurrentNumbers[i];
		
		if(list.Numbers.Count > 0)
		{
			foreach(GameObject temp in list.Numbers)
			{
				if(temp.active == false)
				{
					obj = temp;
					obj.active = true;
					break;
				}
			}
		}
		
		if(obj == null) // not exist
		{
			// New copies are made only when every pooled copy of this digit is already showing
			// this frame.
			obj = Instantiate(this.NumberPrefabs[i]) as GameObject;
			
			list.Numbers.Add(obj);
		}
		
		return obj;
	}
	
	/// <summary>
	/// Places the entries from CommonFuns.GetNumbers in list order, one interval apart from startx,
	/// under goparent. Scale and rotation are reset because reused objects keep their old
	/// transforms.
	/// </summary>
	void DrawNumbers(int number, float startx, float starty, GameObject goparent)
	{
		List<int> numbers = CommonFuns.GetNumbers(number);
		
		for(int i = 0; i < numbers.Count; i++)
		{
			int digit = numbers[i];
			
			GameObject obj = GetNumberGameObject(digit);
			obj.transform.parent = goparent.transform;
			
			obj.transform.localScale = new Vector3(this.Dis_NumberWidth, this.Dis_NumberHeight, 0);
			
			Vector3 tmp = obj.transform.localPosition;
			
			tmp.x = startx + i*this.Dis_NumberInterval;
			tmp.y = starty;
			tmp.z = 0;
			
			obj.transform.localPosition = tmp;
			
			obj.transform.localEulerAngles = Vector3.zero;
		}
	}
	
	
}
