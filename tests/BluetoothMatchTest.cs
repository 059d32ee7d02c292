using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

/// <summary>
/// A Bluetooth match on two phones: two processes of the host (tests/Phone, each given its coins by
/// the store's test-only GiveItem), linked over loopback. Ann's phone hosts, Bob's joins; both go
/// through the title's Bluetooth button, team select and the lobby.
/// </summary>
public class BluetoothMatchTest : IDisposable
{
	sealed class Phone
	{
		readonly Process process;
		readonly List<string> lines = new List<string>();

		public Phone(string name, int port, int timeLimit)
		{
			string prefs = Path.GetTempFileName();
			string settings = "{\"musicOn\":true,\"soundFxOn\":true,\"difficulty\":1,\"timeLimit\":" + timeLimit + ",\"showTutorial\":false}";
			File.WriteAllText(prefs, "Settings\t" + Uri.EscapeDataString(settings) + "\n");
			ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
			foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Phone.dll"), "--prefs", prefs, "--link", "localhost:" + port }) {
				start.ArgumentList.Add(arg);
			}
			process = Process.Start(start);
			process.OutputDataReceived += (sender, e) => { lock (lines) { lines.Add(e.Data ?? string.Empty); } };
			process.BeginOutputReadLine();
			Do("click BluetoothGameControl", "wait 0.2", "type PlayerName " + name, "click StartGameControl", "wait 0.2");
		}

		public void Do(params string[] commands)
		{
			foreach (string command in commands) {
				process.StandardInput.WriteLine(command);
			}
		}

		int Count { get { lock (lines) { return lines.Count; } } }

		// Waits until a line after the given one holds the text; returns its index.
		public int WaitFor(string text, int from = 0, double seconds = 30)
		{
			for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(50)) {
				lock (lines) {
					int found = lines.FindIndex(from, line => line.Contains(text));
					if (found >= 0) {
						return found;
					}
				}
			}
			throw new TimeoutException("no \"" + text + "\" in:\n" + string.Join("\n", lines));
		}

		/// <summary>The host's print of the screen (its indented lines).</summary>
		public string Show()
		{
			int from = Count;
			Do("show", "wait 0");
			int end = WaitFor("> wait 0", from);
			lock (lines) {
				return string.Join("\n", lines.GetRange(from, end - from).Where(line => line.StartsWith("  ") || line.StartsWith("== ")));
			}
		}

		// Shows until the screen holds every text.
		public string ShowUntil(params string[] texts)
		{
			for (DateTime end = DateTime.Now.AddSeconds(60); ; Thread.Sleep(200)) {
				string screen = Show();
				if (texts.All(screen.Contains) || DateTime.Now > end) {
					Assert.All(texts, text => Assert.Contains(text, screen));
					return screen;
				}
			}
		}

		// Ends the phone; no script may have thrown. (Logged errors stay: game over broadcasts
		// StopPlaySimulations, which only the computer's team receives, as Unity logs it.)
		public void Kill()
		{
			if (!process.HasExited) {
				process.Kill();
			}
			process.WaitForExit();
			Assert.DoesNotContain(lines, line => line.StartsWith("[exception]"));
		}
	}

	readonly Phone ann, bob;

	public BluetoothMatchTest()
	{
		int port = GameTest.FreePort();
		// Only the hosting phone's time limit counts: it sends the match clock to the other.
		ann = new Phone("Ann", port, 45);
		bob = new Phone("Bob", port, 300);
		ann.Do("click HostButton");
		ann.ShowUntil("Status: Waiting for the other phone...");
		bob.Do("click JoinButton");
		foreach (Phone phone in new[] { ann, bob }) {
			phone.WaitFor("Team Controller: Bob  Added");
			phone.ShowUntil("== BTGameScene ==", "team Ann: 0 (to play)", "team Bob : 0\n", "Next Play: Ann");
		}
	}

	public void Dispose()
	{
		try {
			ann.Kill();
		}
		finally {
			bob.Kill();
		}
	}

	static string Line(string screen, string start)
	{
		return screen.Split('\n').First(line => line.StartsWith("  " + start));
	}

	[Fact]
	public void ShotsTurnsCountdownPauseAndTheEndOnBothPhones()
	{
		string lineup = Line(bob.Show(), "Player1:");
		Assert.Contains("Timer: 0:", bob.Show());

		// Ann's press shows her marker on Bob's phone; her shot is played on hers and seen on his.
		ann.Do("press -2 1.5", "wait 0.1");
		bob.ShowUntil("target marker at (-2.0, 1.5, 0.0)");
		ann.Do("drag -4.4 3.3", "wait 0.1", "release");
		string bobScreen = bob.ShowUntil("Next Play: Bob ", "team Bob : 0 (to play)");
		string annScreen = ann.ShowUntil("Next Play: Bob ", "team Bob : 0 (to play)");
		Assert.NotEqual(lineup, Line(bobScreen, "Player1:"));
		Assert.Equal(Line(annScreen, "Player1:"), Line(bobScreen, "Player1:"));
		Assert.Equal(Line(annScreen, "ball:"), Line(bobScreen, "ball:"));

		// Bob's shot goes to Ann's phone, is played out there and seen on his.
		string before = Line(bobScreen, "Player2:");
		bob.Do("press 2 1.5", "wait 0.1");
		ann.ShowUntil("target marker at (2.0, 1.5, 0.0)");
		bob.Do("drag 4.4 3.3", "wait 0.1", "release");
		annScreen = ann.ShowUntil("Next Play: Ann", "team Ann: 0 (to play)");
		bobScreen = bob.ShowUntil("Next Play: Ann", "team Ann: 0 (to play)");
		Assert.NotEqual(before, Line(annScreen, "Player2:"));
		Assert.Equal(Line(annScreen, "Player2:"), Line(bobScreen, "Player2:"));

		// Ann lets her countdown run out: the turn passes on both phones.
		foreach (Phone phone in new[] { ann, bob }) {
			phone.WaitFor("MsgName: CountDownExhausted");
			phone.ShowUntil("team Bob : 0 (to play)", "team Ann: 0\n");
		}

		// Pausing on one phone pauses the other; resuming there resumes both.
		ann.Do("click PauseButton");
		bob.ShowUntil("Paused: Paused");
		bob.Do("click ResumeButton");
		ann.WaitFor("MsgName: ResumeGame");
		ann.Do("wait 1");
		Assert.DoesNotContain("Paused", ann.Show());

		// The match clock, sent by Ann's phone, ends the match on both: a draw, each its own stats.
		foreach (Phone phone in new[] { ann, bob }) {
			phone.ShowUntil("Title: Game Over", "ScoreLine: 0 - 0", "Winner: Draw!!!");
			phone.Do("click GoToLBControl", "wait 0.5");
			phone.ShowUntil("LBGamesPlayed: 1", "LBDraws: 1");
		}
	}

	[Fact]
	public void ExitingOnOnePhoneTellsTheOther()
	{
		bob.Do("click PauseButton", "wait 0.5", "click ExitButton");
		ann.ShowUntil("Paused: Bob  has exited the game...");
		Assert.DoesNotContain("ResumeButton", ann.Show());
		bob.ShowUntil("== TitleScene ==");
	}
}
