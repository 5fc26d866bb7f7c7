using System.Text.RegularExpressions;
using Xunit;

// J1 to J3, played from the start.
public class StartTests
{
	[Fact]
	public void TitleOpensTheLoadingScreenOnATap()
	{
		string output = HostRun.Play("wait 0.5\nshow\ntap 400 240\nwait 0.2\nshow\n");
		Assert.Contains("t=0.5 scene=Loging", output);
		Assert.Contains("scene=LoadingGame", output);
	}

	[Fact]
	public void LoadingScreenOpensTheGameAtTheMainMenu()
	{
		string output = HostRun.Play("tap 400 240\nwait 1\ndump ProgressRunner\nwait 3\ndump ProgressRunner\nwait 4\nshow\n");
		MatchCollection runner = Regex.Matches(output, "ProgressRunner active=True pos=\\((-?[0-9.]+)");
		Assert.True(float.Parse(runner[1].Groups[1].Value) > float.Parse(runner[0].Groups[1].Value) + 100);
		Assert.Contains("scene: RandomMap", output);
		Assert.Matches("scene=RandomMap state=Menu .*ui=MainMenu", output);
	}

	[Fact]
	public void TappingStartBeginsARun()
	{
		string output = HostRun.Play("wait 13\ntap btnStart\nwait 0.5\nshow\n");
		Assert.Contains("event: StartGame", output);
		Assert.Matches("state=PrepareRun", output);
	}
}
