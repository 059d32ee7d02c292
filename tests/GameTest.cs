using System;
using System.Net;
using System.Net.Sockets;
using Soomla.Store;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts every test from a fresh install: no objects, empty preferences, default settings and
/// flags. Tests drive the game with the host's own typed commands and frames, and fail when a
/// script logged an error or threw.
/// </summary>
public abstract class GameTest : IDisposable
{
	static GameTest()
	{
		Debug.echo = false;
		Scenes.Register();
	}

	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		Debug.errors.Clear();
		Restart();
	}

	/// <summary>A new start of the program: engine and statics as a new process has them, the preferences kept.</summary>
	protected static void Restart()
	{
		Engine.Reset();
		GameManager.settings = new Settings();
		GameManager.isBluetooth = GameManager.isServer = GameManager.isLeague = GameManager.isOnline = false;
		TeamSelectController.selectedTeam = 0;
		GameManager.PlayerTeamAttributes = GameManager.AITeamAttributes = null;
		TeamList.teams = null;
		LeaguePlayer.SetID(0);
		LeaguePlayer.SetTeamName(null);
		typeof(FB).GetProperty("IsLoggedIn").SetValue(null, false);
		FB.userCancels = OneSignal.offline = false;
		// The store keeps its balances in memory: take back the coins and goods a test gave or bought.
		StoreInfo.Goods.ForEach(good => StoreInventory.TakeItem(good.ItemId, int.MaxValue));
		StoreInfo.Currencies.ForEach(currency => StoreInventory.TakeItem(currency.ItemId, int.MaxValue));
	}

	public void Dispose()
	{
		Assert.Empty(Debug.errors);
	}

	/// <summary>Runs host commands, each followed by a frame (a wait by its frames).</summary>
	protected static void Do(params string[] commands)
	{
		foreach (string command in commands) {
			int frames = 0;
			Program.Execute(command, ref frames);
			Engine.Step(Math.Max(1, frames));
		}
	}

	/// <summary>A loopback port nothing listens on, for a server a test starts.</summary>
	internal static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	/// <summary>Loads a scene as the start loads the title: one frame builds it, the next starts it.</summary>
	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Engine.Step(2);
	}

	/// <summary>
	/// Presses on a frame that runs no physics step: at half speed two frames share a step, as on a
	/// phone that draws faster than its physics runs. The frame after it has the step.
	/// </summary>
	protected static void PressBetweenPhysicsSteps(string press)
	{
		Time.timeScale = 0.5f;
		for (float step = Time.fixedTime; Time.fixedTime == step; ) {
			Engine.Step();
		}
		Do(press);
	}

	protected static T Find<T>(string name) where T : Component
	{
		GameObject go = GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");
		return go == null ? null : go.GetComponent<T>();
	}

	protected static string Text(string label)
	{
		return Find<UILabel>(label).text;
	}
}
