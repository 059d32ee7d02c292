using Soomla.Store;

/// <summary>
/// One phone of a Bluetooth match, for the two-phone test and tries: the host program, with the 20
/// coins a Bluetooth game costs given by the store stand-in's test-only GiveItem. Takes the host's
/// arguments (--prefs FILE, --link address:port).
/// </summary>
public static class Phone
{
	public static int Main(string[] args)
	{
		SoomlaStore.Initialize(new TableSoccerAssets());
		StoreInventory.GiveItem(TableSoccerAssets.COIN_CURRENCY.ItemId, 20);
		return Program.Main(args);
	}
}
