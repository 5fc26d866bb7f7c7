/*
 * Plays the game from launch through HostRun's scripted input and checks the printed scene
 * changes, states, events and object positions. One test covers the title and loading screens and
 * the other covers starting a run.
 */
using System.Text.RegularExpressions;
using Xunit;

// The title, loading, the main menu and the start of a run, and the cameras, played from the start.
public class StartTests
{
	[Fact]
	public void TheTitleSkipsOnATapAfterItsFirstStepsAndLoadingOpensTheMainMenu()
	{
		string output = HostRun.Play("tap 400 240\nshow\nwait 2.5\ntap 400 240\nwait 1\ndump ProgressRunner\nwait 3\ndump ProgressRunner\nwait 4\nshow\n");
		// The tap at 0.1 s leaves the title on screen, and only later does LoadingGame follow.
		Assert.Contains("scene: Loging\nt=0.1 scene=Loging\nscene: LoadingGame\n", output);
		MatchCollection runner = Regex.Matches(output, "ProgressRunner active=True pos=\\((-?[0-9.]+)");
		// Three seconds apart, the loading runner must have moved more than 100 units in x.
		Assert.True(float.Parse(runner[1].Groups[1].Value) > float.Parse(runner[0].Groups[1].Value) + 100);
		Assert.Contains("scene: RandomMap", output);
		Assert.Matches("scene=RandomMap state=Menu .*ui=MainMenu", output);
	}

	[Fact]
	public void StartBeginsARunAndTheCameraGoesToItsStartAimThenFollowsWithShadowAndDust()
	{
		string output = HostRun.Play("wait 13\ntap btnStart\nwait 3.5667\nshow\ndump Main Camera\nwait 1.5\ndump AimFollowPlayer\ndump PlayerShadow\n"
			+ "wait 1.8\nswipe up\nwait 0.8\ndump PlayerFloorLight\nwait 1\ndump Main Camera\n");
		Assert.Contains("event: StartGame", output);
		Assert.Matches("state=PrepareRun", output);
		// Expected positions in Name:x,y,z form; the Replace below turns each into a dump line, so
		// "Main Camera:6.00,7.00,24.00" becomes "Main Camera active=True pos=(6.00,7.00,24.00)".
		foreach (string s in new[] { "Main Camera:6.00,7.00,24.00", "AimFollowPlayer:0.00,2.50,40.71",
			"PlayerShadow:0.00,-0.84,40.71", "PlayerFloorLight:0.00,0.00,68.12", "Main Camera:0.00,4.54,57.26" })
			Assert.Contains(s.Replace(":", " active=True pos=(") + ")", output);
	}
}
