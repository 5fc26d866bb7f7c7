/*
 * Plays the tutorial, saved progress and sound from launch through HostRun, then builds a
 * MusicManager by hand to check how sounds pick their sources. Some scripted tests share one prefs
 * file between two plays to show what a restart keeps. The hand-built tests set Time.deltaTime and
 * Time.realtimeSinceStartup directly to end clips and step the manager.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The tutorial, saved progress and sound, played from the start, then the rules of sound.
public class TutorialSavesAndSoundTests
{
	static TutorialSavesAndSoundTests()
	{
		// Gives the class a new prefs file before any of its tests runs.
		Environment.SetEnvironmentVariable("PLAYERPREFS", HostRun.NewPrefs());
	}

	[Fact]
	public void FirstRunIsTheTutorialAndTheNextLaunchHidesIt()
	{
		string prefs = HostRun.NewPrefs();
		string first = HostRun.Play("seed 1\nwait 13\ntap btnStart\nwait 1\ndump Beginner_Jump\nwait 5.8333\nswipe up\nwait 3.2333\nswipe right\n"
			+ "wait 1.5333\nswipe down\nwait 1.2\ndump BeginnerMobile\nwait 1.4333\nswipe left\ndump BeginnerGesture\n"
			+ "wait 1.5\nswipe up\ndump BeginnerGesture\nwait 1.5\ndump SystemControl\n", prefs);
		Assert.Contains("Beginner_Jump active=True", first);
		Assert.Contains("BeginnerMobile active=True pos=(0.00,0.00,0.00) tex=BeginnerMobile clip=mobile", first);
		Assert.Contains("clip=left", first);
		Assert.Contains("clip=up", first);
		Assert.Contains("sound=beginnercomplete", first);
		// Replaying with the same prefs shows the tutorial was recorded as done: Beginner is
		// inactive and Beginner_Jump no longer exists.
		string next = HostRun.Play("wait 13\ndump Beginner\ntap btnStart\nwait 1\ndump Beginner_Jump\n", prefs);
		Assert.Contains("Beginner active=False", next);
		Assert.Contains("dump: no object Beginner_Jump", next);
	}

	[Fact]
	public void ANewGameAfterDyingInTheTutorialStartsItsFirstLessonAgain()
	{
		// Dying in the tutorial, giving up and starting a new game brings back the first lesson.
		string output = HostRun.Play("wait 13\ntap btnStart\nwait 10\ntap btnGiveUp\ntap btnFailNewGame\nwait 1\ndump Beginner_Jump\n");
		Assert.Contains("event: ReStartGame", output);
		Assert.Contains("Beginner_Jump active=True", output);
	}

	[Fact]
	public void GoldStoreLevelsAndPotionsSurviveARestart()
	{
		string prefs = HostRun.NewPrefs();
		File.WriteAllText(prefs, "Key_GoldCount=600\n");
		string first = HostRun.Play("wait 13\nshow\ntap btnStore\ntap storeMagnet\ntap btnCloseStore\ntap btnStart\n"
			+ "wait 10\ntap btnRevive\nwait 10\ntap btnGiveUp\nwait 2\nshow\n", prefs);
		// Before buying, the saved 600 gold and 9 potions are shown.
		Assert.Contains("total=600 potions=9", first);
		// The total and potion line seen after the revive is kept, to look for in the next launch.
		string saved = Regex.Matches(first, "total=[0-9]+ potions=8")[0].Value;
		string next = HostRun.Play("wait 13\nshow\ntap btnStore\nwait 1\ndump storeMagnetPrice\n", prefs);
		Assert.Contains(saved, next);
		// The magnet price shows digit1 again, so the bought level was kept too.
		Assert.Contains("digit1(Clone) active=True", next);
	}

	[Fact]
	public void SoundsPlayOnFreeSourcesAndMusicOnlyInNormal()
	{
		string output = HostRun.Play("seed 1\nwait 13\ntap Btn3DStart\ndump SystemControl\nwait 3.1\ndump SystemControl\nwait 2.8\n"
			+ "dump New Game Object\ntap btnPause\nshow\ndump New Game Object\ntap btnResume\nwait 0.1\ndump SystemControl\nwait 4.7\ndump SystemControl\n");
		Assert.Contains("sound=click sound=jump", output);
		Assert.Matches("sound=run[1-3]", output);
		Assert.Contains("New Game Object active=True pos=(0.00,0.00,0.00) sound=background", output);
		Assert.Contains("state=Pause", output);
		// While paused the music object carries no sound, so its line ends right after the
		// position.
		Assert.Contains("New Game Object active=True pos=(0.00,0.00,0.00)\n", output);
		Assert.Contains("sound=countdown", output);
		Assert.Contains("sound=scream", output);
	}

	/// <summary>
	/// Builds a MusicManager with its own SystemControl set to Normal, the given number of sources
	/// and short named clips, runs Start, and returns the AudioSources on the object.
	/// </summary>
	static MusicManager Music(int sources, out AudioSource[] all)
	{
		GameObject go = new GameObject("Music");
		MusicManager m = go.AddComponent<MusicManager>();
		m.SystemControlIns = go.AddComponent<SystemControl>();
		m.SystemControlIns.CurrentState = GameState.Normal;
		m.AudioCount = sources;
		m.Audio_Runs = new AudioClip[] { new AudioClip("run0", 0.25f), new AudioClip("run1", 0.25f), new AudioClip("run2", 0.25f) };
		m.Audio_Jump = new AudioClip("jump", 0.4f);
		m.Audio_ButtonClick = new AudioClip("click", 0.2f);
		HostRun.Call(m, "Start");
		all = go.GetComponents<AudioSource>();
		return m;
	}

	[Fact]
	public void EachSoundTakesTheFirstFreeSourceOrIsDropped()
	{
		AudioSource[] all;
		MusicManager m = Music(2, out all);
		m.PlayButtonClick();
		m.PlayJump();
		m.PlayButtonClick();
		// The click and the jump take one source each, and the third sound, a click, is dropped
		// because both are busy.
		Assert.Equal("click jump", all[0].clip.name + " " + all[1].clip.name);
		// A second of real time outlasts every clip, the longest being 0.4 s, so both sources are
		// free.
		Time.realtimeSinceStartup += 1;
		m.SystemControlIns.CurrentState = GameState.Pause;
		m.PlayJump();
		m.PlayButtonClick();
		// In Pause the jump is not played but the click is, on the first free source.
		Assert.True(all[0].isPlaying && all[0].clip.name == "click");
		Assert.False(all[1].isPlaying);
	}

	[Fact]
	public void RunStepsPlayInTurn()
	{
		AudioSource[] all;
		MusicManager m = Music(1, out all);
		string steps = "";
		// Each step advances real time by 1 s, past the 0.25 s run clip, so the single source is
		// free for the next step.
		Time.deltaTime = 0.4f;
		for (int i = 0; i < 4; i++)
		{
			m.PlayRun();
			steps += all[0].clip.name + " ";
			Time.realtimeSinceStartup += 1;
			HostRun.Call(m, "Update");
		}
		Time.deltaTime = 0;
		// The run clips play in turn and wrap: run0, run1, run2, then run0 again; deltaTime is
		// reset first so later tests start from 0.
		Assert.Equal("run0 run1 run2 run0 ", steps);
	}
}
