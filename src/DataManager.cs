/*
 * Keeps the player's progress in PlayerPrefs behind one lazily created shared instance. Gold, the
 * activation flag and the drag count are read once in the constructor and then kept in fields,
 * while store levels, the beginner flag and the fail counter are read from storage on every call.
 * Every setter writes through to PlayerPrefs and calls Save at once, with one exception.
 * AddToTatalGoldCount only changes the cached total, so SaveTotalGoldCount must follow it to store
 * the value and raise Event_GoldChanged.
 */
using UnityEngine;

public class DataManager
{
	private DataManager()
	{
		totalGoldCount = GetSavedInt(Key_GoldCount);
		activateFlag = GetSavedInt(Key_IsActivated);
		
		// Key_DragBonused is 0 only on a device that has never run this code, so the starting
		// grant of 9 drags happens once. The flag is then set to 1 so that later launches keep the
		// stored count.
		int ori = GetSavedInt(Key_DragBonused);
		if(ori == 0)
		{
			SaveValue_int(Key_DragCount, 9);
			SaveValue_int(Key_DragBonused, 1);
		}
		
		// This read comes after the one-time grant so that a first launch loads 9 and not 0.
		currentDragCount = GetSavedInt(Key_DragCount);
	}
	
	private const string Key_Store_Baibaoxiang = "Key_Store_Baibaoxiang";
	private const string Key_Store_CiTie = "Key_Store_CiTie";
	private const string Key_Store_HongJinBi = "Key_Store_HongJinBi";
	private const string Key_GoldCount = "Key_GoldCount";
	private const string Key_IsBegin = "Key_Begin";
	private const string Key_IsActivated = "Key_Activated";
	private const string Key_Fail800Meter = "Key_Fail800Meter";
	
	private const string Key_DragCount = "Key_DragCount";
	private const string Key_DragBonused = "Key_DragBonused";
	
	private int activateFlag = 0;
	
	private int currentDragCount = 0;
	
	/// <summary>
	/// The constructor always overwrites this -1 with the stored total, or with 0 when nothing is
	/// stored.
	/// </summary>
	private int totalGoldCount = -1;
	
	public event delegate_TotalGoldCountChange Event_GoldChanged;
	
	private static bool Test = false;
	
	private static DataManager Instance;
	
	/// <summary>
	/// Locking on the type makes concurrent first calls build a single instance, and every caller
	/// shares its cached fields.
	/// </summary>
	public static DataManager GetInstance()
	{
		lock(typeof(DataManager))
		{
			if(Instance == null)
			{
				Instance = new DataManager();	
			}
			return Instance;
		}
	}
	
	/// <summary>
	/// A missing key gives 0, so on a fresh install every counter, level and flag starts at 0.
	/// </summary>
	private int GetSavedInt(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			return PlayerPrefs.GetInt(key);
		}
		else
		{
			return 0;
		}
	}
	
	private void SaveValue_int(string key, int v)
	{
		PlayerPrefs.SetInt(key, v);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Each upgrade type maps to its own key. Any other type reads as level 0, and SaveStoreLevel
	/// ignores it.
	/// </summary>
	public int GetStoreLevel(StoreItemType type)
	{
		if(type == StoreItemType.BaiBaoXiang)
		{
			return GetSavedInt(Key_Store_Baibaoxiang);
		}
		
		if(type == StoreItemType.CiTie)
		{
			return GetSavedInt(Key_Store_CiTie);
		}
		
		if(type == StoreItemType.HongJinBi)
		{
			return GetSavedInt(Key_Store_HongJinBi);
		}
		
		return 0;
	}
	
	public void SaveStoreLevel(StoreItemType type, int level)
	{
		if(type == StoreItemType.BaiBaoXiang)
		{
			SaveValue_int(Key_Store_Baibaoxiang, level);
		}
		else if(type == StoreItemType.CiTie)
		{
			SaveValue_int(Key_Store_CiTie, level);
		}
		else if(type == StoreItemType.HongJinBi)
		{
			SaveValue_int(Key_Store_HongJinBi, level);
		}
	}
	
	public int GetTotalGoldCount()
	{
		return totalGoldCount;
	}
	
	public void SaveTotalGoldCount()
	{
		SaveValue_int(Key_GoldCount, totalGoldCount);
		
		if(Event_GoldChanged != null)
		{
			Event_GoldChanged.Invoke(totalGoldCount);
		}
	}
	
	/// <summary>
	/// This changes only the in-memory total and sets no lower bound. The change is lost unless
	/// SaveTotalGoldCount runs before the app quits.
	/// </summary>
	public void AddToTatalGoldCount(int addedGoldCount)
	{
		totalGoldCount = totalGoldCount + addedGoldCount;
	}
	
	public bool IsBeginner()
	{
		// The player counts as a beginner until BeginnerEnd writes 1 to Key_IsBegin. Any nonzero
		// value stored there counts as finished.
		int beginFlag = GetSavedInt(Key_IsBegin);
		if(beginFlag == 0)
		{
			return true;	
		}
		return false;
	}
	
	public void SetFail800MeterAdd()
	{
		int failCount = GetSavedInt(Key_Fail800Meter);
		failCount++;
		SaveValue_int(Key_Fail800Meter, failCount);
	}
	
	public void ClearFail800Meter()
	{
		SaveValue_int(Key_Fail800Meter, 0);
	}
	
	public void BeginnerEnd()
	{
		SaveValue_int(Key_IsBegin, 1);
		
		ClearFail800Meter();
	}
	
	public bool IsActived()
	{
		if(activateFlag == 0)
		{
			return false;
		}
		else
		{
			return true;	
		}
	}
	
	public void ActivateGame()
	{
		activateFlag = 1;
		
		SaveValue_int(Key_IsActivated, activateFlag);
	}
	
	public int GetCurrentDragCount()
	{
		return currentDragCount;
	}
	
	/// <summary>
	/// Counts above 9 are capped, so 12 is stored as 9, but nothing stops values at or below zero.
	/// </summary>
	public void SaveCurrentDragCount(int newCount)
	{
		if(newCount > 9)
		{
			newCount = 9;
		}
		
		currentDragCount = newCount;
		SaveValue_int(Key_DragCount, newCount);
	}
}
