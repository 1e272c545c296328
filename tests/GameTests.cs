/*
 * Runs the built game as a child process, types a scripted list of answers into it, and checks
 * what it prints. Play starts "dotnet deergame.dll" in the test output folder and sends every
 * answer at once. It then closes input and requires the game to exit with code 0. Each Fact passes
 * its answers and the line starts it expects, in order, and some also count exact lines in the
 * returned output.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Each expected string must begin some printed line after the line matched before it, so order
	/// matters and other lines may come between; a string listed twice needs two separate lines.
	/// </summary>
	private static string[] Play(string[] typed, params string[] expected)
	{
		var start = new ProcessStartInfo("dotnet", "deergame.dll")
		{
			WorkingDirectory = AppContext.BaseDirectory,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		using var game = Process.Start(start);
		// The read starts before any input is written so that a full output pipe cannot block the
		// game while the test waits on it.
		var output = game.StandardOutput.ReadToEndAsync();
		game.StandardInput.Write(string.Join("\n", typed) + "\n");
		// Closing input is how the game learns the answers have run out; without it the game would
		// wait for more and hit the timeout.
		game.StandardInput.Close();
		// The game gets 20000 ms, 20 seconds, and is killed if it is still running so that no
		// process outlives the test.
		var ended = game.WaitForExit(20000);
		if (!ended)
		{
			game.Kill();
		}
		Assert.True(ended, "the game did not end when its input ended");
		Assert.Equal(0, game.ExitCode);
		var lines = output.Result.Split('\n');
		var next = 0;
		foreach (var line in expected)
		{
			// FindIndex gives -1 when nothing matches, which makes next 0 and fails the assert; a
			// match at index 4 sets next to 5, where the search for the following string starts.
			next = Array.FindIndex(lines, next, printed => printed.StartsWith(line, StringComparison.Ordinal)) + 1;
			Assert.True(next > 0, $"expected \"{line}\" next in:\n{output.Result}");
		}
		return lines;
	}

	[Fact]
	public void OpeningAsksUntilItch()
	{
		var lines = Play(new[] { "scratch", "nothing", "itch" },
			"ITCH or NOTHING", "Invalid choice.", "ITCH or NOTHING", "ITCH or NOTHING",
			"Your nose stops itching. :) You are in a forest.", "LEFT or RIGHT");
		// The intro line is printed once per round of the prompt: once before the refused
		// "scratch", once before "nothing", and once before "itch".
		Assert.Equal(3, lines.Count(line => line == "You are a deer. Your nose is itchy."));
		Assert.Single(lines, "Invalid choice.");
	}

	[Fact]
	public void ForestAndClearingLeadToTheFoal()
	{
		// The final empty answer stands for pressing enter at the continue prompt.
		Play(new[] { "itch", "left", "go_back", "left", "listen", "investigate", "eat", "" },
			"INVESTIGATE LISTEN or GO_BACK", "You are in a forest. To the left", "You turn left into a clearing.",
			"You can't hear anything anymore", "INVESTIGATE or LEAVE", "You don't find the source", "EAT or LEAVE",
			"You feel full.", "***press any enter to continue***", "You turn around to see a young foal.");
	}

	[Fact]
	public void FoalAnswersEachApproach()
	{
		Play(new[] { "itch", "left", "investigate", "leave", "stay_back", "approach", "nuzzle", "approach", "play", "", "approach", "lick" },
			"You turn around to see a young foal.", "APPROACH or STAY_BACK", "The foal bleats at you but stays where he is.",
			"The foal is nervous", "LICK NUZZLE or PLAY", "The foal jumps backwards", "You turn around to see a young foal.",
			"The foal is nervous", "The foal prances", "You feel full.", "You turn around to see a young foal.",
			"The foal is nervous", "The foal lets you lick him", "You move deeper into the woods.");
	}

	[Fact]
	public void CarryOnNeedsTheStream()
	{
		Play(new[] { "itch", "right", "carry_on", "right", "find_stream", "go_back", "carry_on" },
			"You move deeper into the woods.", "FIND_STREAM CARRY_ON or GO_BACK", "You are too thirsy to carry on.",
			"You are in a forest. To the left", "You move deeper into the woods.", "You find a stream and drink from it.",
			"CARRY_ON or GO_BACK", "You move deeper into the woods.",
			"You carry on into the woods but the trail leads back where you started..", "GO_BACK");
	}

	[Fact]
	public void ChoicesIgnoreCaseAndRefuseOthers()
	{
		// An empty answer and "fly" are both refused, and each refusal shows the current scene
		// again before asking.
		Play(new[] { "Itch", "", "Left", "fly", "LISTEN" },
			"Your nose stops itching.", "Invalid choice.", "Your nose stops itching.", "You turn left into a clearing.",
			"Invalid choice.", "You turn left into a clearing.", "You can't hear anything anymore");
	}
}
