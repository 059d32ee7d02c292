using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part. It loads the title scene, runs frames every 0.02 s of real
/// time and takes typed commands from standard input or a script file.
/// </summary>
public static class Program {
	static readonly BlockingCollection<string> commands = new BlockingCollection<string> ();

	public static int Main (string[] args) {
		string prefs = "tablesoccer.prefs";
		string script = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--prefs" && i + 1 < args.Length) {
				prefs = args[++i];
			}
			else if (args[i] == "--link" && i + 1 < args.Length) {
				// The Bluetooth link's setting, address:port.
				string[] link = args[++i].Split (':');
				Scenes.linkAddress = link[0];
				Scenes.linkPort = int.Parse (link[1], CultureInfo.InvariantCulture);
			}
			else {
				script = args[i];
			}
		}
		PlayerPrefs.UseFile (prefs);
		// The leaderboard server's stand-in, unless one (another host's) already listens on the setting's port.
		ChopUPServer.Start (new Uri (ChopUPProfileManager.serverUrl).Port);
		Scenes.Register ();
		TextReader input = script == null ? Console.In : new StreamReader (script);
		new Thread (() => {
			string line;
			while ((line = input.ReadLine ()) != null) {
				commands.Add (line);
			}
			commands.Add ("quit");
		}) { IsBackground = true }.Start ();

		Application.LoadLevel ("TitleScene");
		// One frame builds the title scene, the next starts it.
		Engine.Step (2);
		int waitFrames = 0;
		DateTime next = DateTime.UtcNow;
		while (!Application.quitRequested) {
			string command;
			if (waitFrames == 0 && commands.TryTake (out command)) {
				Console.WriteLine ("> " + command);
				try {
					if (!Execute (command.Trim (), ref waitFrames)) {
						break;
					}
				}
				catch (Exception e) {
					Console.WriteLine ("[command failed] " + e.Message);
				}
			}
			Engine.Step ();
			waitFrames = Math.Max (0, waitFrames - 1);
			next = next.AddMilliseconds (Engine.FrameTime * 1000);
			TimeSpan ahead = next - DateTime.UtcNow;
			if (ahead > TimeSpan.Zero) {
				Thread.Sleep (ahead);
			}
		}
		Console.WriteLine ("[quit]");
		return 0;
	}

	static float Number (string text) {
		return float.Parse (text, CultureInfo.InvariantCulture);
	}

	static GameObject Named (string name) {
		// Objects made at run time carry Unity's "(Clone)" suffix; either name finds them.
		GameObject go = GameObject.Find (name) ?? GameObject.Find (name + "(Clone)");
		if (go == null) {
			throw new ArgumentException ("no active object named " + name);
		}
		return go;
	}

	static Vector3 Screen (string x, string y) {
		return Camera.main.WorldToScreenPoint (new Vector3 (Number (x), Number (y), 0));
	}

	/// <summary>
	/// Runs one typed command; false for quit. A wait sets how many frames pass before the next.
	/// </summary>
	public static bool Execute (string line, ref int waitFrames) {
		string[] words = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith ("#")) {
			return true;
		}
		switch (words[0]) {
		case "click":
			// As NGUI's camera does: OnClick to the object, then the button's delegates.
			GameObject button = Named (words[1]);
			button.SendMessage ("OnClick", null, SendMessageOptions.DontRequireReceiver);
			UIButton ui = button.GetComponent<UIButton> ();
			if (ui != null) {
				EventDelegate.Execute (ui.onClick);
			}
			break;
		case "type":
			Named (words[1]).GetComponent<UIInput> ().text = line.Substring (line.IndexOf (words[1]) + words[1].Length).Trim ();
			break;
		case "slide":
			Named (words[1]).GetComponent<UISlider> ().value = Number (words[2]);
			break;
		case "press":
			Input.Press (Screen (words[1], words[2]));
			break;
		case "drag":
			Input.Move (Screen (words[1], words[2]));
			break;
		case "release":
			Input.Release ();
			break;
		case "key":
			KeyCode key = (KeyCode)Enum.Parse (typeof (KeyCode), words[1]);
			Input.SetKey (key, true);
			Engine.Step ();
			Input.SetKey (key, false);
			break;
		case "wait":
			waitFrames = (int)Math.Round (Number (words[1]) / Engine.FrameTime);
			break;
		case "show":
			Console.Write (Show ());
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine ("commands: click Name | type Name text | slide Name value | press x y | drag x y | release | key Escape | wait seconds | show | quit");
			break;
		}
		return true;
	}

	/// <summary>
	/// The screen as text: scene, the visible labels and sliders, team scores, counters and ball.
	/// </summary>
	public static string Show () {
		StringBuilder text = new StringBuilder ();
		text.AppendLine ("== " + Application.loadedLevelName + " ==");
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel> ()) {
			if (label.transform.lossyScale.x != 0 && label.text != string.Empty) {
				string name = label.name == "Label" ? label.transform.parent.name : label.name;
				text.AppendLine ("  " + name + ": " + label.text);
			}
		}
		foreach (UISlider slider in UnityEngine.Object.FindObjectsOfType<UISlider> ()) {
			text.AppendLine ("  " + slider.name + " = " + slider.value.ToString ("0.00", CultureInfo.InvariantCulture));
		}
		foreach (TeamController team in UnityEngine.Object.FindObjectsOfType<TeamController> ()) {
			text.AppendLine ("  team " + team.playerName + ": " + team.Score + (team.myTurn ? " (to play)" : string.Empty));
		}
		foreach (LineRenderer line in UnityEngine.Object.FindObjectsOfType<LineRenderer> ()) {
			text.AppendLine ("  shot line: " + line.positions[0] + " -> " + line.positions[1]);
		}
		foreach (GameObject target in GameObject.FindGameObjectsWithTag ("target")) {
			// A ghost's copy of a marker has no sprite: nobody sees it.
			if (target.GetComponent<SpriteRenderer> ().sprite != null) {
				text.AppendLine ("  target marker at " + target.transform.position);
			}
		}
		foreach (string tag in new[] { "Player1", "Player2", "ball" }) {
			StringBuilder line = new StringBuilder ();
			foreach (GameObject go in GameObject.FindGameObjectsWithTag (tag)) {
				if (go.layer != LayerMask.NameToLayer ("GhostBall")) {
					line.Append (" " + go.transform.position);
				}
			}
			if (line.Length > 0) {
				text.AppendLine ("  " + tag + ":" + line);
			}
		}
		return text.ToString ();
	}
}
