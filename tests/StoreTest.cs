/*
 * Drives the store from the title menu: unlocking a team with coins, the coin label, the coin gate
 * for Bluetooth play and closing popups. Every test starts with zero balances because Restart
 * takes back all goods and currencies. Popups are read by scale and presence: a scale of one is
 * shown, zero is closing, and a missing object has been removed.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>
/// The store's jobs: unlocking teams with coins, the coin label, the Bluetooth gate and closing
/// popups. The store answers unpaid; coins come only from each test's own GiveItem call.
/// </summary>
public class StoreTest : GameTest
{
	public StoreTest()
	{
		Load("TitleScene");
	}

	[Fact]
	public void UnlockIsRefusedWithoutCoinsAndWithThemBuysTheTeamThatPlayThenStarts()
	{
		// The right arrow moves from Blue to Green, a locked team, and its unlock button is
		// clicked with no coins.
		Do("click NewGameControl", "wait 0.1", "click RightArrowControl", "click UnlockItemControl", "wait 0.6");
		Assert.Equal("You do not have sufficient coins to purchase this team.", Text("Message"));
		Assert.Equal(Vector3.one, Find<Transform>("NotificationPopup").localScale);
		// The notice shows for about 3 s and then scales to zero; 2 s later the object is
		// destroyed.
		Do("wait 3");
		Assert.Equal(Vector3.zero, Find<Transform>("NotificationPopup").localScale);
		Do("wait 2");
		Assert.Null(Find<Transform>("NotificationPopup"));
		// With no coins, the refusal buys nothing and the lock stays.
		Assert.Equal(0, StoreInventory.GetItemBalance("green_team"));
		Assert.NotEqual(Vector3.zero, Find<Transform>("LockIcon").localScale);

		// Start on the locked team opens the locked popup, whose own unlock button is used below.
		Do("click StartGameControl", "wait 0.6");
		StoreInventory.GiveItem("coins", 150);
		Do("click IndirectUnlockItemControl", "wait 0.6");
		Assert.Equal("Congratulations, you have just bought Green Team!!!", Find<Transform>("NotificationPopup").GetComponentInChildren<UILabel>().text);
		Assert.Equal(Vector3.one, Find<Transform>("NotificationPopup").localScale);
		Assert.Equal(Vector3.zero, Find<Transform>("LockedPopup").localScale);
		// Green costs 100: 150 given minus 100 leaves 50.
		Assert.Equal(50, StoreInventory.GetItemBalance("coins"));
		Assert.Equal(1, StoreInventory.GetItemBalance("green_team"));
		// After the purchase, the lock and unlock controls shrink to zero, and Start now loads the
		// match.
		Assert.Equal(Vector3.zero, Find<Transform>("LockIcon").localScale);
		Assert.Equal(Vector3.zero, Find<Transform>("UnlockItemControl").localScale);
		Assert.Equal("Green Team", Text("TeamName"));

		Do("click StartGameControl", "wait 0.1");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal("Green Team", GameManager.PlayerTeamAttributes.teamName);
	}

	[Fact]
	public void CoinLabelShowsTheBalanceAndCountsUpToANewOneAfterFiveSeconds()
	{
		Assert.Equal("0", Text("CoinBalance"));
		StoreInventory.GiveItem("coins", 3);
		// 4.9 s after the gift the label still shows 0; by 6.1 s it reads 1, and 3 s later it has
		// counted up to 3.
		Do("wait 4.9");
		Assert.Equal("0", Text("CoinBalance"));
		Do("wait 1.2");
		Assert.Equal("1", Text("CoinBalance"));
		Do("wait 3");
		Assert.Equal("3", Text("CoinBalance"));

		Do("click NewGameControl", "wait 0.1");
		Assert.Equal("3", Text("CoinBalance"));

		// Hidden and shown again, the label still follows the balance.
		GameObject label = GameObject.Find("CoinBalance");
		// Disabling and re-enabling the label must not stop it following later gifts.
		label.SetActive(false);
		label.SetActive(true);
		StoreInventory.GiveItem("coins", 1);
		Do("wait 6.2");
		Assert.Equal("4", Text("CoinBalance"));
	}

	[Fact]
	public void BluetoothNeedsTwentyCoinsThenBuysOneMatchUnlessOneIsHeldAndOpensTeamSelectToConnect()
	{
		// With no coins, the gate shows a notice and stays on the title.
		Do("click BluetoothGameControl", "wait 0.6");
		Assert.Equal("You need at least 20 points to play a bluetooth game.", Text("Message"));
		Do("wait 3");
		Assert.Equal(Vector3.zero, Find<Transform>("NotificationPopup").localScale);
		Assert.Equal("TitleScene", Application.loadedLevelName);
		Assert.False(GameManager.isBluetooth);

		StoreInventory.GiveItem("coins", 20);
		Do("click BluetoothGameControl", "wait 0.1");
		// 20 coins buy one bluetooth_play, leaving 0 coins.
		Assert.Equal(0, StoreInventory.GetItemBalance("coins"));
		Assert.Equal(1, StoreInventory.GetItemBalance("bluetooth_play"));
		Assert.Equal("TeamSelect", Application.loadedLevelName);
		Assert.True(GameManager.isBluetooth);
		Assert.Equal("Connect", Find<Transform>("StartGameControl").GetComponentInChildren<UILabel>().text);

		Load("TitleScene");
		StoreInventory.GiveItem("coins", 20);
		// A play is already held, so this click spends nothing and the coins stay at 20.
		Do("click BluetoothGameControl", "wait 0.1");
		Assert.Equal(20, StoreInventory.GetItemBalance("coins"));
		Assert.Equal(1, StoreInventory.GetItemBalance("bluetooth_play"));
		Assert.Equal("TeamSelect", Application.loadedLevelName);
	}

	[Fact]
	public void OkClosesTheNotificationPopupBeforeItsTimeIsUp()
	{
		// OK closes the notice at once, and the object is gone 3 s later.
		Do("click BluetoothGameControl", "wait 0.6", "click PopupCancelControl", "wait 0.6");
		Assert.Equal(Vector3.zero, Find<Transform>("NotificationPopup").localScale);
		Do("wait 3");
		Assert.Null(Find<Transform>("NotificationPopup"));
	}
}
