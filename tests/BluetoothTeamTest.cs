using UnityEngine;
using Xunit;

/// <summary>
/// The hosting phone's side of a Bluetooth match in this process: Ann's team and the proxy that
/// builds Bob's team from the data his phone sends.
/// </summary>
public class BluetoothTeamTest : GameTest
{
	BTTeamController ann;
	BTTeamControllerProxy bob;

	public BluetoothTeamTest()
	{
		Load("TitleScene");
		GameManager.isBluetooth = true;
		Load("TeamSelect");
		Do("type PlayerName Ann", "click StartGameControl", "wait 0.1");
		// The lobby's link is up and this phone hosts.
		typeof(Network).GetProperty("isServer").SetValue(null, true);
		GameManager.isServer = true;
		Load("BTGameScene");
		ann = Find<BTTeamController>("BTTeamController");
		bob = Find<BTTeamControllerProxy>("BTTeamControllerProxy");
		// Bob's phone registers his team, as its BTTeamController sends it.
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("playerName", "Bob ");
		data.AddField("attribID", TeamList.ORANGE_TEAM_INDEX);
		data.AddField("teamJersey", "OrangeTeam");
		data.AddField("weight", 4);
		data.AddField("friction", 2);
		data.AddField("power", 4);
		data.AddField("spin", 3);
		bob.RequestRegisterTeam(data.print());
		Do("wait 2");
	}

	[Fact]
	public void EachTeamScalesItsKickByItsPowerOnce()
	{
		Assert.True(ann.myTurn);
		Assert.Equal(5, ann.players.Length);
		Assert.Equal(5, bob.players.Length);
		Assert.Equal((int)(200 * GameManager.PlayerTeamAttributes.GetAttributeValue("power")), ann.forceMultiplier);
		Assert.Equal((int)(200 * Team.GetAttributeValue("power", 4)), bob.forceMultiplier);
	}

	[Fact]
	public void APressOnAFrameWithoutAPhysicsStepSelectsAtTheNextStep()
	{
		PressBetweenPhysicsSteps("press -2 1.5");
		Engine.Step();
		Assert.True(ann.teamHasFocus);
	}
}

/// <summary>The Bluetooth lobby on one phone: hosting, then leaving before another phone joins.</summary>
public class BluetoothLobbyTest : GameTest
{
	[Fact]
	public void LeavingAHostedLobbyForANewGameEndsTheLink()
	{
		Scenes.linkPort = FreePort();
		Load("TitleScene");
		Soomla.Store.StoreInventory.GiveItem("coins", 20);
		Do("click BluetoothGameControl", "wait 0.1", "click StartGameControl", "wait 0.1", "click HostButton");
		Assert.Equal("Waiting for the other phone...", Text("Status"));
		Assert.True(Network.isServer);
		Do("click BTLobbyBackBtn", "wait 0.1", "click TMBackButton", "wait 0.1", "click NewGameControl", "wait 0.5");
		Assert.False(Network.isServer);
		Assert.Equal("TeamSelect", Application.loadedLevelName);
	}
}
