using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// J4 running and the endless road, J5 steering, J17 cameras and followers, played from the start.
public class Issue4Tests
{
	static readonly Regex ShowLine = new Regex("t=([0-9.]+) .*state=(\\w+) pos=\\((-?[0-9.]+),(-?[0-9.]+),(-?[0-9.]+)\\) heading=([0-9]+) meters=([0-9]+)");

	// Tokens: a number waits that many frames (1 s before the next move shown at both ends), S starts,
	// u d l r swipe, N pauses and starts a new game.
	static string Script(string tokens)
	{
		List<string> c = new List<string> { "seed 4" };
		foreach (string t in tokens.Split(' '))
		{
			int f;
			if (int.TryParse(t, out f))
				c.AddRange(f >= 60 && f < 390 ? new[] { "wait " + Num((f - 30) / 30.0), "show", "wait 1", "show" } : new[] { "wait " + Num(f / 30.0) });
			else if (t == "S")
				c.Add("tap btnStart");
			else if (t == "N")
				c.AddRange(new[] { "key Escape", "wait 0.5", "tap btnNewGame" });
			else
				c.Add("swipe " + new Dictionary<string, string> { { "u", "up" }, { "d", "down" }, { "l", "left" }, { "r", "right" } }[t]);
		}
		return string.Join("\n", c) + "\n";
	}

	static string Num(double v) { return v.ToString(CultureInfo.InvariantCulture); }
	static double D(Match m, int g) { return double.Parse(m.Groups[g].Value, CultureInfo.InvariantCulture); }

	[Fact]
	public void RoadKeepsComingAndANewGameSpeedsUpAtTheSameMeters()
	{
		string output = HostRun.Play(Script("390 S 203 u 98 r 44 d 92 l 37 u 98 r 140 l 29 d 47 r 43 d 93 l 39 d 84 r 128 l 20 u 55 N "
			+ "305 r 53 u 83 l 140 r 53 u 82 l 29 d 47 r 52 u 84 l 48 u 75 r 39 d 84 r 78"));
		string[] runs = output.Split("event: ReStartGame");
		Assert.Equal(2, runs.Length);
		foreach (string run in runs)
		{
			List<Match> shows = ShowLine.Matches(run).Cast<Match>().ToList();
			Assert.All(shows, m => Assert.Equal("Normal", m.Groups[2].Value));
			Assert.True(shows.Where((m, i) => i > 0 && m.Groups[6].Value != shows[i - 1].Groups[6].Value).Count() >= 4);
			List<(int meters, double speed)> pairs = new List<(int, double)>();
			for (int i = 0; i + 1 < shows.Count; i += 2)
			{
				double dx = D(shows[i + 1], 3) - D(shows[i], 3);
				double dz = D(shows[i + 1], 5) - D(shows[i], 5);
				pairs.Add((int.Parse(shows[i].Groups[7].Value), Math.Sqrt(dx * dx + dz * dz)));
			}
			Assert.Contains(pairs, p => p.meters < 290 && Math.Abs(p.speed - 10) < 0.3);
			Assert.Contains(pairs, p => p.meters > 305 && Math.Abs(p.speed - 11) < 0.3);
			Assert.DoesNotContain(pairs, p => p.meters > 305 && p.speed < 10.7);
		}
	}

	[Fact]
	public void SwipesTurnOnlyTowardARoadJumpSlideAndTiltWithinTheLane()
	{
		string output = HostRun.Play("seed 1\nwait 13\ntap btnStart\nwait 6.8\nswipe up\nwait 3.25\nswipe left\nshow\nswipe right\nwait 1.1\nswipe down\nwait 1\n"
			+ "tilt 0.5\nwait 0.5\nshow\ntilt -0.5\nwait 0.5\nshow\ntilt 0\nwait 1.1\nswipe left\nshow\nwait 0.5\nshow\n");
		Assert.Contains("pos=(0.0,0.0,94.0) heading=0 ", output);
		Assert.Contains("pos=(28.3,-0.0,96.2) heading=90 ", output);
		Assert.Contains("pos=(33.3,-0.0,93.8) heading=90 ", output);
		Assert.Matches("state=Normal pos=\\(46.0,0.0,93.8\\) heading=90 [^\\n]*\\n[^\\n]*state=Normal pos=\\(51.2,0.0,97.1\\) heading=0 ", output);
	}

	[Fact]
	public void CameraGoesToItsStartAimThenFollowsWithShadowAndDust()
	{
		string output = HostRun.Play("wait 13\ntap btnStart\nwait 3.5\ndump Main Camera\nwait 1.5\ndump Main Camera\ndump AimFollowPlayer\ndump PlayerShadow\n"
			+ "wait 1.8\nswipe up\nwait 0.8\ndump PlayerFloorLight\nwait 1\ndump Main Camera\ndump AimFollowPlayer\n");
		Assert.Contains("Main Camera active=True pos=(6.00,7.00,24.00)", output);
		Assert.Contains("Main Camera active=True pos=(3.14,5.39,27.61)", output);
		Assert.Contains("AimFollowPlayer active=True pos=(0.00,2.50,40.36)", output);
		Assert.Contains("PlayerShadow active=True pos=(0.00,-0.84,40.36)", output);
		Assert.Contains("PlayerFloorLight active=True pos=(0.00,0.00,68.03)", output);
		Assert.Contains("Main Camera active=True pos=(0.00,4.50,69.01)", output);
		Assert.Contains("AimFollowPlayer active=True pos=(0.00,2.50,78.03)", output);
	}
}
