/*
 * Drives the intro scene through the test host and checks three things: the timed logo and intro
 * sounds followed by a level load, the one-time copy of a bundled file into the save folder, and
 * the calls the Umeng object reports on resume, pause and quit.
 */
using System.IO;
using Xunit;

public class IntroTests
{
	[Fact]
	public void LogoSoundPlaysThenLoadingIsAskedForASecondLater()
	{
		// Twenty-five frames are enough for the logo sound but not for the level request, and ten
		// more frames bring both.
		string start = TestHost.Run("scene intro", "frames 25");
		Assert.Contains("[sound] play logo", start);
		Assert.DoesNotContain("[level]", start);
		string later = TestHost.More("frames 10", "show");
		Assert.Contains("[sound] play intro", later);
		Assert.Contains("[level] Loading", later);
		Assert.Contains("level: Loading", later);
	}

	[Fact]
	public void CheckDocumentCopiesABundledFileOnce()
	{
		TestHost.Run("scene intro", "send Intro CheckDocument skills.txt", "frames 1");
		string copy = Path.Combine(TestHost.SaveFolder, "skills.txt");
		Assert.Equal(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "StreamingAssets", "skills.txt")), File.ReadAllText(copy));
		// Overwriting the copy and asking again shows that a file already in the save folder is
		// left alone.
		File.WriteAllText(copy, "changed by the player");
		TestHost.More("send Intro CheckDocument skills.txt");
		Assert.Equal("changed by the player", File.ReadAllText(copy));
	}

	[Fact]
	public void UmengReportsResumePauseAndQuit()
	{
		Assert.Contains("[umeng] resume", TestHost.Run("scene intro"));
		string pauses = TestHost.More("send Umeng OnApplicationPause", "send Umeng OnApplicationPause", "send Umeng OnApplicationQuit");
		Assert.Equal(new[] { "[umeng] pause", "[umeng] resume stand-in-key stand-in-channel", "[umeng] kill" },
			pauses.Trim().Split('\n'));
	}
}
