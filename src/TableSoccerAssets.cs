/*
 * Declares the game's store economy for the Soomla Store plugin as static objects: one coin
 * currency, three coin packs sold through the platform market, five team goods and one single-use
 * good priced in coins, and one category. The IStoreAssets methods hand these objects to the store
 * in arrays, and the constants at the end repeat the string ids so other code can refer to items
 * by id. Packs and goods reach the currency only through the string "coins", so it must stay equal
 * to the currency's item id and to CURRENCY_ITEM_ID.
 */
using Soomla.Store;
using System.Collections.Generic;

/// <summary>
/// This class defines our game's economy, which includes virtual goods, virtual
/// currencies, their prices, and so on.
/// </summary>
public class TableSoccerAssets : IStoreAssets
{
    /// <summary>Version of the IStoreAssets.</summary>
    public int GetVersion() {
        return 0;
    }

    /// <summary>Currencies in the game.</summary>
    /// Coin is the only currency, please see the IAB products that can be bought
    /// with real money to get any amount of coins
    public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
        "Coins",
        string.Empty,
        "coins"
    );

    /// <summary>Packs of currencies in the game.</summary>
    /// These can be bought using real money purchases
    public static VirtualCurrencyPack HUNDRED_COIN_PACK = new VirtualCurrencyPack(
        "100 Coins",
        "A pack of hundred coins",
        "coins_100",
        100,
        "coins",
        new PurchaseWithMarket(HUNDRED_COIN_PACK_PRODUCT_ID, 0.99)
    );
    /// <summary>
    /// Coins get cheaper with pack size here: 100 for 0.99 is about 101 coins per 1.00, while 500
    /// for 1.99 is about 251.
    /// </summary>
    public static VirtualCurrencyPack FIVE_HUNDRED_COIN_PACK = new VirtualCurrencyPack(
        "500 Coins",
        "A pack of five hundred coins",
        "coins_500",
        500,
        "coins",
        new PurchaseWithMarket(FIVE_HUNDRED_COIN_PACK_PRODUCT_ID, 1.99)
    );
    /// <summary>
    /// At 4.99 for 1000 coins this pack gives about 200 coins per 1.00, fewer than the 500-coin
    /// pack.
    /// </summary>
    public static VirtualCurrencyPack ONE_THOUSAND_COIN_PACK = new VirtualCurrencyPack(
        "1000 Coin",
        "A pack of one thousand coins",
        "coins_1000",
        1000,
        "coins",
        new PurchaseWithMarket(ONE_THOUSAND_COIN_PACK_PRODUCT_ID, 4.99)
    );

    /** Virtual Categories **/
	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
		"General", new List<string>() {}
	);

    /* Virtual Goods */

	public static VirtualGood GREEN_TEAM = new LifetimeVG(
	    "Green Team",
	    "Rugged and reliable with medium skills",
	    "green_team",
        new PurchaseWithVirtualItem("coins", 100)
	);
	/// <summary>
	/// Each team is a LifetimeVG, so it is bought once and kept; prices rise from 100 to 10000
	/// coins, so the Ultra team costs ten 1000-coin packs.
	/// </summary>
	public static VirtualGood PURPLE_TEAM = new LifetimeVG(
	    "Purple Team",
	    "Rugged and reliable with medium skills",
	    "purple_team",
        new PurchaseWithVirtualItem("coins", 500)
	);
	public static VirtualGood RED_TEAM = new LifetimeVG(
	    "Red Team",
	    "Rugged and reliable with medium skills",
	    "red_team",
        new PurchaseWithVirtualItem("coins", 1000)
	);
	public static VirtualGood ORANGE_TEAM = new LifetimeVG(
	    "Orange Team",
	    "Rugged and reliable with medium skills",
	    "orange_team",
        new PurchaseWithVirtualItem("coins", 5000)
	);
    public static VirtualGood ULTRA_TEAM = new LifetimeVG(
        "Team Ultra",
        "Most powerful team on the block",
        "ultra_team",
        new PurchaseWithVirtualItem("coins", 10000)
	);

    /// <summary>
    /// A SingleUseVG adds one unit to its balance per purchase, so each bluetooth game can be paid
    /// for separately at 20 coins.
    /// </summary>
    public static VirtualGood BLUETOOTH_PLAY_GOOD = new SingleUseVG(
        "Bluetooth play",
        "Play a game against your friends over bluetooth",
        "bluetooth_play",
        new PurchaseWithVirtualItem("coins", 20)
    );

    /// <see cref="IStoreAssets.GetCurrencies"/>.
    public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[] { COIN_CURRENCY };
	}

    /// <see cref="IStoreAssets.GetGoods"/>.
	public VirtualGood[] GetGoods() {
		// A good defined above must be listed in this array to be among the goods this method
		// returns.
		return new VirtualGood[] {
			GREEN_TEAM,
			PURPLE_TEAM,
			RED_TEAM,
            ORANGE_TEAM,
            ULTRA_TEAM,
            BLUETOOTH_PLAY_GOOD
		};
	}

    /// <see cref="IStoreAssets.GetCurrencyPacks"/>
    public VirtualCurrencyPack[] GetCurrencyPacks() {
        return new VirtualCurrencyPack[] {
            HUNDRED_COIN_PACK,
            FIVE_HUNDRED_COIN_PACK,
            ONE_THOUSAND_COIN_PACK
		};
    }

    /// <see cref="IStoreAssets.GetCategories"/>
    public VirtualCategory[] GetCategories() {
        return new VirtualCategory[] { GENERAL_CATEGORY };
    }

    public const int POINTS_PER_GOAL = 5;

    public const int POINTS_PER_BLUETOOTH_WIN = 40;

    /** Static Final Members **/
	public const string CURRENCY_ITEM_ID = "coins";

	/// <summary>
	/// Being const, these ids are fixed at compile time, so the static pack fields above can use
	/// them although they are declared later in the class.
	/// </summary>
	public const string HUNDRED_COIN_PACK_PRODUCT_ID = "hundred_coin_pack";
	public const string FIVE_HUNDRED_COIN_PACK_PRODUCT_ID = "five_hundred_coin_pack";
	public const string ONE_THOUSAND_COIN_PACK_PRODUCT_ID = "one_thousand_coin_pack";

    /* Virtual Goods */
	public const string GREEN_TEAM_ID = "green_team";
	/// <summary>
	/// Each id equals the item id literal passed to the matching good above, so both must change
	/// together for the constant to name that good.
	/// </summary>
	public const string PURPLE_TEAM_ID = "purple_team";
    public const string RED_TEAM_ID = "red_team";
	public const string ORANGE_TEAM_ID = "orange_team";
    public const string ULTRA_TEAM_ID = "ultra_team";
    public const string BLUETOOTH_PLAY_ID = "bluetooth_play";
}
