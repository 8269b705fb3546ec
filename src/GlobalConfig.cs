/*
 * Holds game-wide settings as static fields: store product identifiers with their values and price
 * labels, ad and leaderboard identifiers, and caps for levels, ball skins and offer packs.
 */
using Stores;
using UnityEngine;

public static class GlobalConfig
{
    public static string REMOVE_ADS_BUNDLE = "com.rentavo.ballz.brick.breaker.free.puzzle.removeads";
    /// <summary>
    /// IAP_VALUE, IAP_PRICE and CONSUM_IAP_BUNDLE are parallel arrays of 10 entries. Index 2, for
    /// example, pairs the third bundle with value 1200 and label "$9.99", so reordering one array
    /// means reordering all three.
    /// </summary>
    public static int[] IAP_VALUE = new int[10] { 300, 550, 1200, 3900, 7000, 17000, 5000, 12000, 600, 2000 };
    public static string[] IAP_PRICE = new string[10] { "$2.99", "$4.99", "$9.99", "$29.99", "$49.99", "$99.99", "$49.99", "$99.99", "$0.99", "$19.99" };
    /// <summary>
    /// Purchaser registers each entry as a consumable. In ProcessPurchase it routes indices 8 and 9
    /// to the offer panel and every other index to the shop panel, so those two positions must stay
    /// fixed.
    /// </summary>
    public static string[] CONSUM_IAP_BUNDLE = new string[10] {
         "com.rentavo.ballz.brick.breaker.free.puzzle.rubypack1",
        "com.rentavo.ballz.brick.breaker.free.puzzle.rubypack2",
        "com.rentavo.ballz.brick.breaker.free.puzzle.rubypack3",
        "com.rentavo.ballz.brick.breaker.free.puzzle.rubypack4",
        "com.rentavo.ballz.brick.breaker.free.puzzle.rubypack5",
        "com.rentavo.ballz.brick.breaker.free.puzzle.rubypack6",
        "com.rentavo.ballz.brick.breaker.free.puzzle.pack1",
        "com.rentavo.ballz.brick.breaker.free.puzzle.pack2",
        "com.rentavo.ballz.brick.breaker.free.puzzle.welcomechest", "com.rentavo.ballz.brick.breaker.free.puzzle.specialpack"
    };
    /// <summary>
    /// Empty, so Purchaser's non-consumable loops add and match nothing.
    /// </summary>
    public static string[] NONCONSUM_IAP_BUNDLE = new string[] { };
    public static string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
    public static string ADMOB_APP_ID = "YOUR_ADMOB_APP_ID";
    public static string BANNER_ADS_ID = "YOUR_BANNER_AD_UNIT_ID";
    public static string BANNER_MRECT_ADS_ID = "YOUR_BANNER_MRECT_AD_UNIT_ID";
    public static string INTERSTITIAL_ADS_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public static string REWARD_ADS_ID = "YOUR_REWARD_AD_UNIT_ID";
    public static string IOS_APP_ID = string.Empty;
    public static bool isDebugMode = false;
    public static int MAX_LEVEL = 3000;
    public static int MAX_BALL_SKIN = 24;
    public static int MAX_OFFER_PACK = 2;
}
