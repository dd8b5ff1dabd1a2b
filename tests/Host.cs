using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example host's commands on a fresh save folder and returns what printed.</summary>
public static class TestHost
{
	/// <summary>Starts a new game (empty save) and runs the commands.</summary>
	public static string SaveFolder;

	public static string Run(params string[] commands)
	{
		SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Commands.Init(SaveFolder);
		return More(commands);
	}

	/// <summary>Runs more commands in the same game.</summary>
	public static string More(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string command in commands)
			Commands.Run(command, output);
		string text = output.ToString();
		Assert.DoesNotContain("error: ", text);
		foreach (string fault in new[] { "Exception", "no script named", "has no receiver", "couldn't be started" })
			Assert.DoesNotContain(fault, text);
		return text;
	}
}
