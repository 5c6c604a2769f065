using Soomla;
using Soomla.Store;

/// <summary>
/// Soomla store asset set: one coin currency and the coin packs sold through the market.
/// </summary>
public class CurrencyScript : IStoreAssets {
	
	/// <summary>
	/// Soomla compares this version with the stored one to know when to reload the assets, so raise
	/// it whenever currencies or packs change.
	/// </summary>
	public int GetVersion() {
		return 8;
	}

	public VirtualCurrency[] GetCurrencies() {
		// Every pack below names "Coin", which must match this currency's item id.
		return new VirtualCurrency[]{COIN_CURRENCY};
	}
	
	public VirtualGood[] GetGoods() {
		// No goods or categories are sold, only currency packs.
		return new VirtualGood[]{};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		// A pack left out of this list is not registered with the store, even if it is defined
		// below.
		return new VirtualCurrencyPack[]{
			COIN_PACK_1,
			COIN_PACK_2,
			COIN_PACK_3,
			COIN_PACK_4,
			COIN_PACK_5,
			COIN_PACK_6,
			COIN_PACK_QuickShop_1,
			COIN_PACK_QuickShop_2,
			COIN_PACK_QuickShop_3,
			COIN_PACK_QuickShop_4,
			COIN_PACK_Offer_1,
			COIN_PACK_Offer_2,
			COIN_PACK_Offer_3,
			COIN_PACK_Offer_4,
			COIN_PACK_Offer_5,
			COIN_PACK_CTA_1,
			COIN_PACK_CTA_2,
		};
	}

	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}
	
	/** Currencies **/
	
	public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
		"Coin",								// name
		string.Empty,								// description
		"Coin"								// item id
	);
	
	/** Virtual Currency Packs **/
	
	public static VirtualCurrencyPack COIN_PACK_1 = new VirtualCurrencyPack(
		"500 Coins",                                    // name
		"dnt_shop3v_002000_00500C",						// description
		"500_coins",  								    // item id
		500,										    // number of currencies in the pack
		"Coin",										    // the currency associated with this pack
		new PurchaseWithMarket("dnt_shop3v_002000_00500C", 20000));	// purchase type (initialized with purchaseType PurchaseType in Product)
	
	/// <summary>
	/// Each pack repeats its market product id in the description. The second argument of
	/// PurchaseWithMarket is the price. For this pack, 1315 coins cost 50000.
	/// </summary>
	public static VirtualCurrencyPack COIN_PACK_2 = new VirtualCurrencyPack(
		"1315 Coins",                              // name
		"dnt_shop3v_005000_01315C",						      // description
		"1315_coins",  								   // item id
		1315,										   // number of currencies in the pack
		"Coin",									  	   // the currency associated with this pack
		new PurchaseWithMarket("dnt_shop3v_005000_01315C", 50000));	           // purchase type (initialized with purchaseType PurchaseType in Product)

	public static VirtualCurrencyPack COIN_PACK_3 = new VirtualCurrencyPack(
		"2780 Coins",                                  // name
		"dnt_shop3v_010000_02780C",						// description
		"2780_coins",  								    // item id
		2780,										    // number of currencies in the pack
		"Coin",									  	// the currency associated with this pack
		new PurchaseWithMarket("dnt_shop3v_010000_02780C", 100000));	// purchase type (initialized with purchaseType PurchaseType in Product)

	public static VirtualCurrencyPack COIN_PACK_4 = new VirtualCurrencyPack(
		"6250 Coins",                                   // name
		"dnt_shop3v_020000_06250C",						    // description
		"6250_coins",  								    // item id
		6250,										    // number of currencies in the pack
		"Coin",									  	    // the currency associated with this pack
		new PurchaseWithMarket("dnt_shop3v_020000_06250C", 200000));	    // purchase type (initialized with purchaseType PurchaseType in Product)

	public static VirtualCurrencyPack COIN_PACK_5 = new VirtualCurrencyPack(
		"17850 Coins",                                   // name
		"dnt_shop3v_050000_17850C",						 // description
		"17850_coins",   								 // item id
		17850,										     // number of currencies in the pack
		"Coin",										     // the currency associated with this pack
		new PurchaseWithMarket("dnt_shop3v_050000_17850C", 500000));     // purchase type (initialized with purchaseType PurchaseType in Product)

	public static VirtualCurrencyPack COIN_PACK_6 = new VirtualCurrencyPack(
		"41500 Coins",                                   // name
		"dnt_shop3v_100000_41500C",						 // description
		"41500_coins",    								 // item id
		41500,										     // number of currencies in the pack
		"Coin",									  	     // the currency associated with this pack
		new PurchaseWithMarket("dnt_shop3v_100000_41500C", 1000000));    // purchase type (initialized with purchaseType PurchaseType in Product)

    /// <summary>
    /// The quick-shop packs use their own product ids and an "_qs" item id, so they stay apart from
    /// the main packs that give the same coin count.
    /// </summary>
    public static VirtualCurrencyPack COIN_PACK_QuickShop_1 = new VirtualCurrencyPack(
		"500 Coins",                               // name
		"dnt_qs_00500_00",						       // description
		"500_coins_qs",  								       // item id
		500,										   // number of currencies in the pack
		"Coin",										   // the currency associated with this pack
		new PurchaseWithMarket("dnt_qs_00500_00", 20000));	   // purchase type (initialized with purchaseType PurchaseType in Product)

    public static VirtualCurrencyPack COIN_PACK_QuickShop_2 = new VirtualCurrencyPack(
		"1000 Coins",                              // name
		"dnt_qs_01000_00",						       // description
		"1000_coins_qs",  								       // item id
		1000,										   // number of currencies in the pack
		"Coin",									  	   // the currency associated with this pack
		new PurchaseWithMarket("dnt_qs_01000_00", 10000));	   // purchase type (initialized with purchaseType PurchaseType in Product)

    public static VirtualCurrencyPack COIN_PACK_QuickShop_3 = new VirtualCurrencyPack(
		"4000 Coins",                               // name
		"dnt_qs_04000_00",						        // description
		"4000_coins_qs",  								        // item id
		4000,										    // number of currencies in the pack
		"Coin",									  	    // the currency associated with this pack
		new PurchaseWithMarket("dnt_qs_04000_00", 100000));	    // purchase type (initialized with purchaseType PurchaseType in Product)

    public static VirtualCurrencyPack COIN_PACK_QuickShop_4 = new VirtualCurrencyPack(
		"1550 Coins",                               // name
		"dnt_qs_01500_00",						        // description
		"1550_coins_qs",  								        // item id
		1550,										    // number of currencies in the pack
		"Coin",									  	    // the currency associated with this pack
		new PurchaseWithMarket("dnt_qs_01500_00", 50000));	    // purchase type (initialized with purchaseType PurchaseType in Product)

    /// <summary>
    /// The offer packs use their own "_off_" item ids and market ids, separate from the regular
    /// 1000 to 20000 coin packs.
    /// </summary>
    public static VirtualCurrencyPack COIN_PACK_Offer_1 = new VirtualCurrencyPack(
		"1000 Coins",                               // name
		"dnt_sp2v_01000_25",						    // description
		"1000_coins_off_30",  							// item id
		1000,											// number of currencies in the pack
		"Coin",											// the currency associated with this pack
		new PurchaseWithMarket("dnt_sp2v_01000_25", 25000));	// purchase type (initialized with purchaseType PurchaseType in Product)

    public static VirtualCurrencyPack COIN_PACK_Offer_2 = new VirtualCurrencyPack(
		"2000 Coins",                               // name
		"dnt_sp2v_02000_40",						    // description
		"2000_coins_off_35",  							// item id
		2000,											// number of currencies in the pack
		"Coin",											// the currency associated with this pack
		new PurchaseWithMarket("dnt_sp2v_02000_40", 40000));	// purchase type (initialized with purchaseType PurchaseType in Product)

    public static VirtualCurrencyPack COIN_PACK_Offer_3 = new VirtualCurrencyPack(
		"3000 Coins",                              // name
		"dnt_sp2v_03000_50",						   // description
		"3000_coins_off_40",  							   // item id
		3000,										   // number of currencies in the pack
		"Coin",										   // the currency associated with this pack
		new PurchaseWithMarket("dnt_sp2v_03000_50", 50000));	   // purchase type (initialized with purchaseType PurchaseType in Product)

    public static VirtualCurrencyPack COIN_PACK_Offer_4 = new VirtualCurrencyPack(
		"5000 Coins",                              // name
		"dnt_sp2v_05000_70",						   // description
		"5000_coins_off_45",  							   // item id
		5000,										   // number of currencies in the pack
		"Coin",										   // the currency associated with this pack
		new PurchaseWithMarket("dnt_sp2v_05000_70", 70000));	   // purchase type (initialized with purchaseType PurchaseType in Product)

    public static VirtualCurrencyPack COIN_PACK_Offer_5 = new VirtualCurrencyPack(
		"20000 Coins",                              // name
		"dnt_sp2v_20000_00",						    // description
		"20000_coins_off_60",  							// item id
		20000,											// number of currencies in the pack
		"Coin",											// the currency associated with this pack
		new PurchaseWithMarket("dnt_sp2v_20000_00", 200000));	// purchase type (initialized with purchaseType PurchaseType in Product)

    /// <summary>
    /// The granted count is the fourth argument, 750, not the 1000 in the name.
    /// </summary>
    public static VirtualCurrencyPack COIN_PACK_CTA_1 = new VirtualCurrencyPack(
		"1000 Coins",                               // name
		"dnt_fweek_01000_01",						    // description
		"1000_coins_cta",  							// item id
		750,										// number of currencies in the pack
		"Coin",									  	// the currency associated with this pack
		new PurchaseWithMarket("dnt_fweek_01000_01", 10000));	// purchase type (initialized with purchaseType PurchaseType in Product)
	
	/// <summary>
	/// Item ids must be unique across every pack in the list, since Soomla looks packs up by item
	/// id.
	/// </summary>
	public static VirtualCurrencyPack COIN_PACK_CTA_2 = new VirtualCurrencyPack(
		"4000 Coins",                               // name
		"dnt_fweek_04000_04",							// description
		"4000_coins_cta",  								// item id
		4000,											// number of currencies in the pack
		"Coin",											// the currency associated with this pack
		new PurchaseWithMarket("dnt_fweek_04000_04", 40000));	// purchase type (initialized with purchaseType PurchaseType in Product)
}
