/*
 * Plays sound effects through a pool of AudioSources that Start adds to this object, and keeps a
 * background clip going on a separate object. Each Play method takes the first idle source from
 * GetFreeSource and drops the sound if every source is busy; the jump, slide, run and coin sounds
 * are also skipped while SystemControlIns reports Pause. Coin and run sounds step through clip
 * arrays, and Update counts down timers so the coin sequence restarts from its first clip after 2
 * seconds without a pickup, and run steps sound at most once per 0.3 seconds. Start must run
 * before any Play call, because it sets Instance and fills AudioSources.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
	public static MusicManager Instance;

	public AudioClip Audio_Run;
	public AudioClip[] Audio_Runs;
	public AudioClip Audio_Jump;
	public AudioClip Audio_Slide;
	public AudioClip Audio_RenWuJianJiao;
	public AudioClip Audio_FallInWater;
	public AudioClip Audio_DaoJiShi;
	public AudioClip Audio_ButtonClick;
	public AudioClip Audio_BeginnerComplete;
	public AudioClip Audio_BaiBaoXiang;
	
	public AudioClip[] Audio_Golds;
	
	public AudioClip Audio_BackgroundSound;
	
	/// <summary>
	/// Index into Audio_Golds of the next coin clip; PlayGold advances it and wraps it, and Update
	/// sets it back to 0 when GoldChangeTime runs out.
	/// </summary>
	private int CurrentGoldIndex;
	private float GoldChangeTimeInterval = 2.0f; 
	private float GoldChangeTime;
	/// <summary>
	/// Minimum seconds between run sounds; PlayRun plays nothing while RunChangeTime is above zero.
	/// </summary>
	private float RunChangeTimeInterval = 0.3f;
	private float RunChangeTime;

	private int CurrentRunIndex;
	
	
	/// <summary>
	/// GetComponents also returns any AudioSource already on this object, so the pool holds
	/// AudioCount plus those.
	/// </summary>
	public int AudioCount;
	AudioSource[] AudioSources;
	AudioSource AudioSource_Run;
	AudioSource AudioSource_Background;
	public SystemControl SystemControlIns;
	
	// Use this for initialization
	void Start () 
	{
		for(int i=0; i<AudioCount; ++i)
		{
			gameObject.AddComponent(typeof(AudioSource));
		}
		AudioSources = gameObject.GetComponents<AudioSource>();
		GoldChangeTime = GoldChangeTimeInterval;
		Instance = this;
		
		// The background source sits on its own object, so GetFreeSource never hands it out to
		// effect sounds.
		GameObject empty = new GameObject();
		empty.AddComponent(typeof(AudioSource));
		AudioSource_Background = empty.GetComponent<AudioSource>();
	}
	
	
	private void ClearState()
	{
		CurrentGoldIndex = 0;
	}
	
	public void PlayRun()
	{
		if(SystemControlIns.CurrentState != GameState.Pause)
		{
			AudioSource audio = GetFreeSource();
			if(audio != null)
			{
				// Calls inside the throttle are dropped, not queued: at 60 frames per second the
				// 0.3 second countdown takes about 18 frames, so calling PlayRun every frame plays
				// about one step in 18.
				if(RunChangeTime <= 0)
				{
					audio.clip = Audio_Runs[CurrentRunIndex];
					audio.Play();
					CurrentRunIndex++;
					if(CurrentRunIndex >= Audio_Runs.Length)
					{
						CurrentRunIndex = 0;
					}
					RunChangeTime = RunChangeTimeInterval;
				}
			}
		}
	}
	
	public void PlayGold()
	{
		if(SystemControlIns.CurrentState != GameState.Pause)
		{
			AudioSource audio = GetFreeSource();
			if(audio != null)
			{
				
				// Each pickup within 2 seconds of the previous one plays the next clip in the
				// array, so a chain of coins walks through the clips and wraps to the first after
				// the last.
				audio.clip = Audio_Golds[CurrentGoldIndex];
				audio.Play();
				CurrentGoldIndex++;
				if(CurrentGoldIndex >= Audio_Golds.Length)
				{
					CurrentGoldIndex = 0;
				}
				GoldChangeTime = GoldChangeTimeInterval;
				
			}
		}
	} 
	
	public void PlayJump()
	{
		if(SystemControlIns.CurrentState != GameState.Pause)
		{
			AudioSource audio = GetFreeSource();
			if(audio != null)
			{
				audio.clip = Audio_Jump;
				audio.Play();
			}
		}
	}
	
	public void PlayButtonClick()
	{
		AudioSource audio = GetFreeSource();
		if(audio != null)
		{
			audio.clip = Audio_ButtonClick;
			audio.Play();
		}
	}
	
	
	public void PlaySlide()
	{
		if(SystemControlIns.CurrentState != GameState.Pause)
		{
			AudioSource audio = GetFreeSource();
			if(audio != null)
			{
				audio.clip = Audio_Slide;
				audio.Play();
			}
		}
	}
	
	public void PlayDaoShu()
	{
		AudioSource audio = GetFreeSource();
		if(audio != null)
		{
			audio.clip = Audio_DaoJiShi;
			audio.Play();
		}
	}
	
	public void PlayFallInWater()
	{
		AudioSource audio = GetFreeSource();
		if(audio != null)
		{
			audio.clip = Audio_FallInWater;
			audio.Play();
		}
	}
	
	public void PlayPlayDieSound()
	{
		AudioSource audio = GetFreeSource();
		if(audio != null)
		{
			audio.clip = Audio_RenWuJianJiao;
			audio.Play();
		}
	}
	
	public void PlayBeginnerComplete()
	{
		AudioSource audio = GetFreeSource();
		if(audio != null)
		{
			audio.clip = Audio_BeginnerComplete;
			audio.Play();
		}
	}
	
	public void PlayBaiBaoXiang()
	{
		AudioSource audio = GetFreeSource();
		if(audio != null)
		{
			audio.clip = Audio_BaiBaoXiang;
			audio.Play();
		}
	}
	
	/// <summary>
	/// Scans in component order and returns null when every source is playing, which each caller
	/// treats as skipping the sound.
	/// </summary>
	private AudioSource GetFreeSource()
	{
		foreach(AudioSource source in AudioSources)
		{
			if(!source.isPlaying)
			{
				return source;
			}
		}
		return null;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The timers are frozen during Pause, so a pause does not reset the coin chain.
		if(SystemControlIns.CurrentState != GameState.Pause)
		{
			if(GoldChangeTime > 0)
			{
				GoldChangeTime -= Time.deltaTime;
				if(GoldChangeTime <= 0)
				{
					GoldChangeTime = 0;
					CurrentGoldIndex = 0;
				}
			}
			
			if(RunChangeTime > 0)
			{
				RunChangeTime -= Time.deltaTime;
				if(RunChangeTime <= 0)
				{
					RunChangeTime = 0;
				}
			}
		}
		
		// The background is restarted whenever it is not playing, which also repeats it after it
		// ends; after a Pause in another state, isPlaying is false, so returning to Normal calls
		// Play again.
		if(SystemControlIns.CurrentState == GameState.Normal)
		{
			if(Audio_BackgroundSound != null)
			{
				if(!AudioSource_Background.isPlaying)
				{
					AudioSource_Background.clip = Audio_BackgroundSound;
					AudioSource_Background.Play();
				}
			}
			
		}
		else if(AudioSource_Background != null && AudioSource_Background.isPlaying)
		{
			AudioSource_Background.Pause();
		}
	}
}
