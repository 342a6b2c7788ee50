/*
 * Holds game-wide settings and identifiers as public static fields. They are not const, so any
 * code can reassign them at runtime and every reader sees the change; DEBUG works this way, and
 * other scripts check it before writing log lines. Most fields are either string names or small
 * integer codes grouped by a shared name prefix. Several groups reuse the same integers, so a code
 * only has meaning together with the group it came from.
 */
using System;


/// <summary>
/// As a static class, its members are reached as Constants.X, and it cannot be instantiated or
/// added to a GameObject.
/// </summary>
public static class Constants
{
	
	/// <summary>
	/// Make DEBUG true for debug 
	/// </summary>
	[NonSerialized]
	public static bool DEBUG = false;
	/// <summary>
	/// BUILD_VERSION, RELEASE_VERSION and REVISION_NO are separate numbers; nothing here combines
	/// them into one version string.
	/// </summary>
	[NonSerialized]
	public static int BUILD_VERSION = 1;
	[NonSerialized]
	public static int RELEASE_VERSION = 4;
	[NonSerialized]
	public static int REVISION_NO = 6;
	[NonSerialized]
	public static bool LoadLevel = true;
	[NonSerialized]
	public static int NO_ITEM_TYPE = 0;
	
	[NonSerialized]
	public static string BASE_URL = "http://game-backend.example";
	
	[NonSerialized]
	public static int REWARD_COIN = 0;
	
	/// <summary>
	/// Copied from ConstantsHelper when Constants is first initialised, so a later reassignment
	/// there is not reflected here. ApsalarEvents and CoinShopEvents treat the build as Amazon only
	/// when this equals AMAZON_PACKAGE_NAME.
	/// </summary>
	[NonSerialized]
    public static string ANDROID_PACKAGE_NAME = ConstantsHelper.ANDROID_PACKAGE_NAME;
	
	[NonSerialized]
	public static string AMAZON_PACKAGE_NAME = ConstantsHelper.AMAZON_PACKAGE_NAME;

	/// <summary>
	/// The Facebook URLs share one prefix and differ only in the resource value inside the query;
	/// they are stored already percent-encoded.
	/// </summary>
	[NonSerialized]
	public static string FACEBOOK_LEVEL_UP_URL = "http://game-backend.example/ac?param={%22type%22:%22SGSResourceStore%22,%22method%22:%22viewResource%22,%22resource%22:%22ahNzfmJha2VyeS1kb3plci1wcm9kchoLEg1SZXNvdXJjZVN0b3JlGICAgPDS69IIDA%22}";
	
	[NonSerialized]
	public static string FACEBOOK_KIIP_COIN_URL = "http://game-backend.example/ac?param={%22type%22:%22SGSResourceStore%22,%22method%22:%22viewResource%22,%22resource%22:%22ahNzfmJha2VyeS1kb3plci1wcm9kchoLEg1SZXNvdXJjZVN0b3JlGICAgPDWmNYIDA%22}";
	
	[NonSerialized]
	public static string FACEBOOK_PRIZE_REDEEM_URL = "http://game-backend.example/ac?param={%22type%22:%22SGSResourceStore%22,%22method%22:%22viewResource%22,%22resource%22:%22ahNzfmJha2VyeS1kb3plci1wcm9kchoLEg1SZXNvdXJjZVN0b3JlGICAgPCR2tEIDA%22}";
	
	[NonSerialized]
	public static string FACEBOOK_PRIZE_DAILY_REWARD_URL = "http://game-backend.example/ac?param={%22type%22:%22SGSResourceStore%22,%22method%22:%22viewResource%22,%22resource%22:%22ahNzfmJha2VyeS1kb3plci1wcm9kchoLEg1SZXNvdXJjZVN0b3JlGICAgPDludUIDA%22}";
	
	[NonSerialized]
	public static string FACEBOOK_COIN_DAILY_REWAD_URL = "http://game-backend.example/ac?param={%22type%22:%22SGSResourceStore%22,%22method%22:%22viewResource%22,%22resource%22:%22ahNzfmJha2VyeS1kb3plci1wcm9kchoLEg1SZXNvdXJjZVN0b3JlGICAgPCj-9MIDA%22}";
	
	[NonSerialized]
	public static string FACEBOOK_XP_DAILY_REWAD_URL = "http://game-backend.example/ac?param={%22type%22:%22SGSResourceStore%22,%22method%22:%22viewResource%22,%22resource%22:%22ahNzfmJha2VyeS1kb3plci1wcm9kchoLEg1SZXNvdXJjZVN0b3JlGICAgPDSv8sIDA%22}";
	
	[NonSerialized]
	public static string FACEBOOK_COIN_XP_DAILY_REWAD_URL = "http://game-backend.example/ac?param={%22type%22:%22SGSResourceStore%22,%22method%22:%22viewResource%22,%22resource%22:%22ahNzfmJha2VyeS1kb3plci1wcm9kchoLEg1SZXNvdXJjZVN0b3JlGICAgPCnhNcIDA%22}";
	
	/// <summary>
	/// From here to LAUNCH_TIME the values are names rather than data, in two spelling styles:
	/// dotted with a coindozer prefix, and lower case with underscores.
	/// </summary>
	[NonSerialized]
	public static string SOUND = "coindozer.menu.sound";
	
	[NonSerialized]
	public static string MUSIC = "coindozer.menu.bgmusic";
	
	[NonSerialized]
	public static string PUSH_NOTIFICATION = "coindozer.menu.pushnotification";
	
	[NonSerialized]
	public static string FB_SHARE = "coindozer.menu.fbshare";
	
	[NonSerialized]
	public static string CHANGE_SETTINGS = "coindozer.menu.changesettings";
	
	[NonSerialized]
	public static string SHOW_LEVEL_UP = "coindozer.dialog.levelup";
	
	[NonSerialized]
	public static string SAVE_STATE_TIME = "coindozer.date.savestatetime";
	
	[NonSerialized]
	public static string SERVER_TIME = "coindozer.date.servertime";
	[NonSerialized]
	public static string IS_SERVER_TIME = "coindozer.date.isservertime";
	[NonSerialized]
	public static string LAST_PLAY_TIME_STR = "last_play_time";
	[NonSerialized]
	public static string RATE_APP_DONE = "rate_app_done";
	[NonSerialized]
	public static string KIIP_COIN_TIME = "kiip_coin_time";
	[NonSerialized]
	public static string IS_KIIP_ON_TABLE = "is_kiip_on_table";
	[NonSerialized]
	public static string IS_KIIP_FIRST_TIME = "is_kiip_first_time";
	[NonSerialized]
	public static string LAUNCH_TIME = "launch_time";
	
	/// <summary>
	/// COIN_TYPE, PRIZE_TYPE and SPECIAL_COIN_TYPE take 1 to 3, the same integers used by the task
	/// and challenge reward groups below.
	/// </summary>
	[NonSerialized]
	public static int COIN_TYPE = 1;
	
	[NonSerialized]
	public static int PRIZE_TYPE = 2;
	
	[NonSerialized]
	public static int SPECIAL_COIN_TYPE = 3;
	
	[NonSerialized]
	public static string RESOURCE_PATH = "Prefabs/ObjectPrefabs/";
	
	// prize type constants
	
	[NonSerialized]
	public static int PRIZE_TYPE_1 = 101;
	
	/// <summary>
	/// The prize type codes run consecutively from 101 to 110, so they stay apart from the small
	/// codes of the other groups; they lie between IPAD and IPHONE.
	/// </summary>
	[NonSerialized]
	public static int PRIZE_TYPE_2 = 102;
	
	[NonSerialized]
	public static int PRIZE_TYPE_3 = 103;
	
	[NonSerialized]
	public static int PRIZE_TYPE_4 = 104;
	
	[NonSerialized]
	public static int PRIZE_TYPE_5 = 105;
	
	[NonSerialized]
	public static int PRIZE_TYPE_6 = 106;
	
	[NonSerialized]
	public static int PRIZE_TYPE_7 = 107;
	
	[NonSerialized]
	public static int PRIZE_TYPE_8 = 108;
	
	[NonSerialized]
	public static int PRIZE_TYPE_9 = 109;
	
	[NonSerialized]
	public static int PRIZE_TYPE_10 = 110;
	
	// coin type constants
	
	[NonSerialized]
	public static string BASIC_COIN = "1,0";
	
	/// <summary>
	/// Each coin type is a string, not an integer: a number from 1 to 13 followed by ',0'. Compare
	/// them as text.
	/// </summary>
	[NonSerialized]
	public static string SILVER_COIN = "2,0";
	
	[NonSerialized]
	public static string GIANT_COIN = "3,0";
	
	[NonSerialized]
	public static string XP15_COIN = "4,0";
	
	[NonSerialized]
	public static string XP30_COIN = "5,0";
	
	[NonSerialized]
	public static string XP45_COIN = "6,0";
	
	[NonSerialized]
	public static string BUCKET_COIN = "7,0";
	
	[NonSerialized]
	public static string LUCKY_COIN = "8,0";
	
	[NonSerialized]
	public static string SLOTS_COIN = "9,0";
	
	[NonSerialized]
	public static string SHOWER_COIN = "10,0";
	
	[NonSerialized]
	public static string WALL_COIN = "11,0";
	
	[NonSerialized]
	public static string RED_COIN = "12,0";
	
	[NonSerialized]
	public static string KIIP_COIN = "13,0";
	
	/// <summary>
	/// REGEN_LIMIT is likewise text, not a number.
	/// </summary>
	[NonSerialized]
	public static string REGEN_LIMIT = "1";
	
	/// <summary>
	/// Task types take 1 to 4, and challenge reward types take 1 to 4 as well.
	/// </summary>
	[NonSerialized]
	public static int TASK_TYPE_COIN = 1;
	
	[NonSerialized]
	public static int TASK_TYPE_SPECIAL_COIN = 2;
	
	[NonSerialized]
	public static int TASK_TYPE_PRIZE = 3;
	
	[NonSerialized]
	public static int TASK_TYPE_SHAKE_METER = 4;
	
	[NonSerialized]
	public static int CHALLENGE_REWARD_TYPE_COIN = 1;
	
	[NonSerialized]
	public static int CHALLENGE_REWARD_TYPE_XP = 2;
	
	[NonSerialized]
	public static int CHALLENGE_REWARD_TYPE_PRIZE = 3;
	
	[NonSerialized]
	public static int CHALLENGE_REWARD_TYPE_KIIP_MOMENT = 4;
	
	[NonSerialized]
	public static string WALL_ANIM = "coindozer.anim.show";
	
	[NonSerialized]
	public static string CAN_MOVE_UP = "coindozer.hud.moveup";
	
	[NonSerialized]
	public static string CAN_MOVE_down = "coindozer.hud.movedown";
	
	/// <summary>
	/// Reward item codes run from 1 to 9 without gaps, including the two entries under the comments
	/// below.
	/// </summary>
	[NonSerialized]
	public static int REWARD_BTCD_DOLLAR = 1;
	
	[NonSerialized]
	public static int REWARD_SLOT_CARD = 2;
	
	[NonSerialized]
	public static int REWARD_SIDE_WALL_TIME = 3;
	
	[NonSerialized]
	public static int REWARD_COINS_FOR_GIANT = 4;
	
	[NonSerialized]
	public static int REWARD_COINS_FOR_SHOWER = 5;
	
	[NonSerialized]
	public static int REWARD_SILVER_RATE = 6;
	
	// Bank limit reward item
	
	[NonSerialized]
	public static int REWARD_COIN_BANK_LIMIT = 7;
	
	// wall use limit reward item
	
	[NonSerialized]
	public static int REWARD_SIDE_WALL_ACITVATE = 8;
	
	[NonSerialized]
	public static int REWARD_REGULAR_TO_SILVER_30 = 9;

	/// <summary>
	/// Device codes step by 100; IPAD shares no value with the prize type codes, which start at
	/// 101.
	/// </summary>
	[NonSerialized]
	public static int IPAD = 100;
	
	[NonSerialized]
	public static int IPHONE = 200;
	
	[NonSerialized]
	public static int ANDROID = 300;
	
	[NonSerialized]
	public static int DEFAULT_SILVER_RATE = 16;
	
	/// <summary>
	/// Stored as the fraction 0.3, not as 30.
	/// </summary>
	[NonSerialized]
	public static float BASIC_TO_SILVER_PERCENTAGE = 0.3f;
	
	/// <summary>
	/// Window codes run from 1 to 5.
	/// </summary>
	[NonSerialized]
	public static int WINDOW_PRIZE_CABINET = 1;
	
	[NonSerialized]
	public static int WINDOW_MENU = 2;
	
	[NonSerialized]
	public static int WINDOW_COIN_SHOP = 3;
	
	[NonSerialized]
	public static int WINDOW_FREE_COINS = 4;
	
	[NonSerialized]
	public static int WINDOW_SPECIAL_COIN = 5;
    

}
