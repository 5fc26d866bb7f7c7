/*
 * Plays scripted runs in a child process, then checks road building, turning and speed on one
 * RandomMap scene built in this process, and swipe reading on the Gesture singleton. The RoadRules
 * fields are filled once by its static constructor and shared by every test there, so each test
 * sets the heading, restarts or overwrites map fields before checking. Private members are reached
 * through HostRun.Set and HostRun.Call.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static HostRun;

// Running and the endless road, and steering, played from the start.
public class RunningTests
{
	// A number waits that many frames and shows, u d l r swipe, N is a new game.
	static string Script(string tokens)
	{
		// "216" becomes wait 7.2 and show, as 216 / 30 = 7.2; invariant culture keeps the decimal
		// point a dot.
		string c = "seed 4\nwait 13\ntap btnStart\n";
		foreach (string t in tokens.Split(' '))
			c += t == "N" ? "key Escape\nwait 0.5\ntap btnNewGame\n" : char.IsLetter(t[0]) ? "swipe " + new[] { "up", "down", "left", "right" }["udlr".IndexOf(t)] + "\n"
				: "wait " + (int.Parse(t) / 30.0).ToString(CultureInfo.InvariantCulture) + "\nshow\n";
		return c;
	}

	[Fact]
	public void RoadKeepsComingOverTwoRuns()
	{
		string output = HostRun.Play(Script("216 u 97 r 51 d 94 l 48 u 97 r 150 r 48 u 97 l 48 u 93 l 81 l 136 r 56 u 25 N "
			+ "229 u 82 r 150 l 48 u 97 r 48 u 97 l 48 u 97 r 146 r 29 u 53 d 44 r 29 u 53 d 44 l 29"));
		Assert.Contains("event: ReStartGame", output);
		foreach (string run in output.Split("event: ReStartGame"))
		{
			Match[] s = Regex.Matches(run, "state=Normal .* heading=([0-9]+) meters=([0-9]+)").ToArray();
			// Every state line must be Normal, and the run must change heading at least six times
			// between shows and reach 400 meters.
			Assert.Equal(s.Length, Regex.Matches(run, "state=").Count);
			Assert.True(Enumerable.Range(1, s.Length - 1).Count(i => s[i].Groups[1].Value != s[i - 1].Groups[1].Value) >= 6);
			Assert.True(int.Parse(s[s.Length - 1].Groups[2].Value) >= 400);
		}
	}

	[Fact]
	public void SwipesTurnOnlyTowardARoadJumpSlideAndTiltWithinTheLane()
	{
		string output = HostRun.Play("seed 1\nwait 13\ntap btnStart\nwait 6.8667\nswipe up\nwait 3.25\nswipe left\nshow\nswipe right\nwait 1.1\nswipe down\nwait 1\n"
			+ "tilt 0.5\nwait 0.5\nshow\ntilt -0.5\nwait 0.5\nshow\ntilt 0\nwait 1.1\nswipe left\nshow\nwait 0.5\nshow\n");
		// The early left swipe is refused at heading 0; between the tilt shows x grows by 5.0
		// while z moves from 96.2 to 93.8, shifting sideways at heading 90.
		Assert.Contains("pos=(0.0,0.0,94.1) heading=0 ", output);
		Assert.Contains("pos=(28.3,-0.0,96.2) heading=90 ", output);
		Assert.Contains("pos=(33.3,-0.0,93.8) heading=90 ", output);
		Assert.Matches("Normal pos=\\(46.0,0.0,93.8\\) heading=90 .*\\n.*Normal pos=\\(51.2,0.0,97.1\\) heading=0 ", output);
	}
}

// The rules of running and steering, on the RandomMap scene built in this process.
public class RoadRules
{
	static MapUpdate map;
	static Player pl;
	static PlayerControl pc;

	static RoadRules()
	{
		// Runs once for the whole class: start, one frame, then the Normal state forced.
		SystemControl sc = HostRun.RandomMap();
		sc.DoStartGame();
		Engine.Frame();
		sc.CurrentState = GameState.Normal;
		map = MapUpdate.Instance;
		pl = sc.Trans_Player.GetComponent<Player>();
		pc = pl.GetComponent<PlayerControl>();
	}

	static Vector3 Dir(float y) { return Quaternion.Euler(0, y, 0) * Vector3.forward; }
	/// <summary>
	/// Integer division: StraightLength 40 gives (40 + 5) / 2 = 22.
	/// </summary>
	static int Half(GameObject road) { return (road.GetComponent<Straight>().StraightLength + 5) / 2; }

	[Fact]
	public void NextTurnSitsAtTheRoadEndAndItsBranchesAtItsExits()
	{
		int h = 90;
		foreach (RoadTurn turn in new[] { RoadTurn.Left, RoadTurn.Right, RoadTurn.TwoDirection })
		{
			pl.transform.eulerAngles = new Vector3(0, h, 0);
			Set(map, "CreateTurnPlayerDir", Dir(h));
			Set(map, "BeginnerTurn", turn);
			Call(map, "DoCreateTurn", Vector3.zero);
			Vector3 t = map.go_NextTurn.transform.position;
			Assert.True(Vector3.Distance(t, Dir(h) * Half(map.go_CurrentRoad)) < 0.01f);
			foreach ((GameObject road, int y, bool has) in new[] { (map.go_NexeLeftRoad, h + 270, turn != RoadTurn.Right), (map.go_NextRightRoad, h + 90, turn != RoadTurn.Left) })
				Assert.True(has ? Vector3.Distance(road.transform.position, t + Dir(y) * Half(road)) < 0.01f && Mathf.RoundToInt(road.transform.eulerAngles.y) % 360 == y % 360 : road == null);
		}
	}

	[Fact]
	public void ATurnTowardNoBranchIsRefusedAndAnEarlySwipeRunsOut()
	{
		foreach (int dx in new[] { -100, 100 })
		{
			pl.transform.eulerAngles = Vector3.zero;
			pc.Restart();
			// dx -100 swipes left with turning allowed but no left road; dx 100 swipes right with
			// turning disabled; neither may turn.
			pl.enableDirection = dx < 0;
			map.go_NexeLeftRoad = null;
			Gesture.GetInstance().TouchBegan(Vector2.zero);
			Gesture.GetInstance().TouchMoved(new Vector2(dx, 0));
			Call(pc, "doDirAction");
			Assert.True(pl.transform.TransformDirection(Vector3.forward) == Vector3.forward);
		}
		Assert.Equal(0.4f, pc.GetType().GetField("PreviousDirTime", Members).GetValue(pc));
		Set(pc, "PreviousDirTime", 0.001f);
		// With the 0.4 timer nearly run out, one Update sets AutoMoveRight, the side of the last
		// swipe, without turning.
		Call(pc, "Update");
		Assert.True(pc.AutoMoveRight && !pc.AutoMoveLeft && pl.transform.TransformDirection(Vector3.forward) == Vector3.forward);
	}

	[Fact]
	public void SpeedAndSceneStepAtTheirDifficultyMetersAndANewRunStartsOverWithTheOldRoadsFreed()
	{
		for (int run = 0; run < 2; run++)
		{
			pl.Restart();
			pl.SetMaxSpeed(10);
			foreach ((int meters, float speed) in new[] { (299, 10f), (300, 11f), (800, 12f), (1500, 13f) })
			{
				map.MeterCurrentRun = meters;
				Call(pl, "CheckMaxForwardSpeed");
				Assert.Equal(speed, pl.GetMaxSpeed());
			}
			Set(map, "MeterStartCalculate", true);
			Call(map, "CalculateRunMeters");
			Assert.Equal(1, map.ScenceDiffcultyCurrentIndex);
			for (int turn = 0; turn < 2; turn++)
			{
				Call(map, "Event_ChangeDirection", map.go_NexeLeftRoad != null ? SlideDirction.Left : SlideDirction.Right, Vector3.zero, true);
				Engine.Frame();
			}
			GameObject[] expired = map.go_ExpiredRoads.Where(go => go.GetComponent<Straight>() != null).ToArray();
			map.Restart();
			Assert.Equal(0, map.ScenceDiffcultyCurrentIndex);
			// The straight roads expired by the two turns must all be destroyed within 90 frames
			// of Restart.
			for (int i = 0; i < 90 && expired.Any(go => go != null); i++)
				Engine.Frame();
			Assert.True(expired.Length >= 2 && expired.All(go => go == null));
		}
	}
}

// Swipes read from a finger's drag.
public class GestureTests
{
	static SlideDirction Drag(float dx, float dy)
	{
		Gesture g = Gesture.GetInstance();
		g.TouchBegan(new Vector2(400, 240));
		g.TouchMoved(new Vector2(400 + dx, 240 + dy));
		g.TouchEnded(new Vector2(400 + dx, 240 + dy));
		return g.GetRestult();
	}

	[Fact]
	public void EachSwipeDirectionComesFromItsAngle()
	{
		Assert.Equal(SlideDirction.Left, Drag(-100, 0));
		Assert.Equal(SlideDirction.Right, Drag(100, 0));
		Assert.Equal(SlideDirction.Up, Drag(0, 100));
		Assert.Equal(SlideDirction.Down, Drag(0, -100));
		// (100, 60) is mostly horizontal and still reads Right.
		Assert.Equal(SlideDirction.Right, Drag(100, 60));
	}

	[Fact]
	public void ShortMovesGiveNothingAndAResultIsHandedOutOnce()
	{
		Assert.Equal(SlideDirction.None, Drag(10, 10));
		Gesture g = Gesture.GetInstance();
		g.TouchBegan(new Vector2(0, 0));
		g.TouchMoved(new Vector2(0, 50));
		// The result is given while the finger is down; the further move then yields None.
		Assert.Equal(SlideDirction.Up, g.GetRestult());
		g.TouchMoved(new Vector2(0, 90));
		Assert.Equal(SlideDirction.None, g.GetRestult());
	}
}
