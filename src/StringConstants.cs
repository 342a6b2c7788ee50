/// <summary>
/// Holds the game's user-facing text as public static string fields. These cover status and error
/// notices, reward and level-up messages, and text for sharing progress. Many entries are fragments
/// with a leading or trailing space, or a lowercase first word, so they read correctly only when
/// joined with numbers or other entries. Changing any spacing, casing or "\n" changes every joined
/// result. The fields are static and not readonly, so any code can reassign one, and every later
/// read returns the new text.
/// </summary>
public static class StringConstants {
    /// <summary>
    /// The "\n" here and in PROCESSING_REQUEST splits the message onto two lines wherever it is
    /// displayed.
    /// </summary>
    public static string ITUNE_WAITING = "Waiting for response from server.\nPlease wait...";
    public static string PROCESSING_REQUEST = "Processing your request.\nPlease wait...";
    public static string NETWORK_ERROR = "Network Error! Please check your Internet connection and try again.";
    /// <summary>
    /// Ends in a space so another entry can follow directly: CONGRATULATIONS + AWARDED + 5 +
    /// SPIN_TOKENS reads "Congratulations! you have been awarded 5 Spin Tokens."
    /// </summary>
    public static string CONGRATULATIONS = "Congratulations! ";
    /// <summary>
    /// The leading space separates the number placed before it, so 50 + XP gives "50 XP".
    /// </summary>
    public static string XP = " XP";
    public static string COINS_ADDITION = " donuts have been added to your Donut Bank";
    public static string TRANSACTION_DELAY = "The transaction will be processed in the background.";

    /// <summary>
    /// Same wording as COINS_ADDITION except for the final period, so the two give different text
    /// when exact output matters.
    /// </summary>
    public static string SPONSORED_VIDEO = " donuts have been added to your Donut Bank.";
    public static string NO_VIDEO = "No video is currently available. Try again later.";
    public static string AWARDED = "you have been awarded ";
    public static string SPIN_TOKENS = " Spin Tokens.";
    public static string SIDE_WALL_DURATION_INCREASED = "the duration of side walls has been increased.";
    public static string SIDE_WALL_COUNT_INCREASED = "Side Wall count has been increased.";
    public static string COINS_ADDED_TO_COIN_SHOWER = " more donuts have been added to Donut Shower.";
    public static string NEW_COIN_WILL_CHANGE_TO_SILVER = "new donuts will sometimes change to Silver donuts.";
    /// <summary>
    /// The 30% figure is written into the text itself and is not computed from any value.
    /// </summary>
    public static string THIRTY_PERCENT_COIN_CHANGED_TO_SILVER = "30% donuts have been changed to Silver donuts.";
    /// <summary>
    /// Ends with a space and no period, so the new limit goes last: the text plus 200 gives "your
    /// Donut Bank limit has been increased to 200".
    /// </summary>
    public static string COIN_BANK_LIMIT_HAVE_INCREASED_TO = "your Donut Bank limit has been increased to ";

    public static string OOPS_UNABLE_TO_LOAD_GAME = "Oops! Unable to load game.";

    public static string MAGIC_REFILL = "Your Donut Bank is full again by magic and more prizes are waiting for you!";

    public static string WELCOME_MESSAGE = "Welcome to Donut Dozer";
    /// <summary>
    /// The trailing space expects an amount next, such as 120, giving "While you were away you
    /// received 120". A unit word like COINS must be appended separately.
    /// </summary>
    public static string COIN_RECEIVED = "While you were away you received ";
    public static string BANK_FULL = "You already have more donuts than your Donut Bank can hold.";

    public static string LEVEL_UP_MSG = "Congratulations, you have leveled up and earned +1 donut in your Donut Bank refill limit.";
    public static string WALL_COIN_MSG = "Congratulations, you have level up and earned a Wall Donut";
    public static string COIN_SHOWER_MSG = "Congratulations, you have level up and earned a Donut Shower";
    public static string GIANT_COIN_MSG = "Congratulations, you have level up and earned a Giant Donut";
    public static string SILVER_COIN_MSG = "Congratulations, you have level up and earned Silver Donut";
    public static string LUCKY_COIN_MSG = "Congratulations, you have level up and earned Lucky Donut";

    public static string PRIZE_REDEEM_NOTIFY = "Your Prize Set is near to completion, come and play the game.";

    public static string GIANT_COIN_SHOWER = " donuts will shower with giant donuts";
    public static string WATCH_VUNGLE_VIDEO = "watch video to get ";
    public static string COINS = " donuts";

    public static string NO_DAILY_CHALLENGE = "There is no challenge for today. Keep checking and you will find one soon!";
    public static string DAILY_CHALLENGE_CLAIMED = "You have already claimed the reward for today. Come back tomorrow for another challenge.";
    public static string DAILY_CHALLENGE_NOTIFY = "Your Daily Challenge is waiting for you. Come, play the game to complete this challenge.";
    public static string WAITING_SERVER = "Waiting for response from server";
    /// <summary>
    /// Shown when a purchase fails; the contact address is plain text in this field and the one
    /// below, so changing it means editing both.
    /// </summary>
    public static string ANDROID_IAP_CONSUME_FAILED = "Purchase failed. Please contact support@studio.example";

    public static string IN_APP_PURCHASE_FAILED_ON_SERVER = "We could not verify the transaction. Please contact support@studio.example";

    public static string LEVEL_UP_MSG_1 = "Hurrah! I’ve moved up to level ";
    public static string LEVEL_UP_MSG_2 = " in Donut Dozer.\nIt’s a whole lot fun! Come, play this game and experience the thrill.";
    public static string LEVEL_UP_CAPTION = "Achieved Level ";

    public static string REWARD_COIN_MSG_1 = "I just received ";
    public static string REWARD_COIN_MSG_2 = " donuts in Donut Dozer.\nNow that’s a great start for the day. Check it out for yourself and well, you won’t be short of donuts if you play smartly.";

    /// <summary>
    /// The space ending this half and the space starting REWARD_SLOT_CARD_MSG_2 keep an inserted
    /// count separate from the text on both sides.
    /// </summary>
    public static string REWARD_SLOT_CARD_MSG_1 = "I just got ";
    public static string REWARD_SLOT_CARD_MSG_2 = " Slot Machine Token in Donut Dozer.";

    public static string REWARD_SIDE_WALL_MSG = "Wall activation time in Donut Dozer has been increased for me. That’s fantastic!\nThose walls will stay up longer and give me more chances to grab all of those donuts.";

    public static string REWARD_COINS_FOR_GIANT_MSG_1 = "Cheers! I will now get ";
    public static string REWARD_COINS_FOR_GIANT_MSG_2 = " extra donuts on banking Giant Donut in Donut Dozer.\nDonuts in affluence! You know, you must play Donut Dozer with me for a donut daze.";

    public static string REWARD_COINS_FOR_SHOWER_MSG_1 = "Cheers! I now have ";
    public static string REWARD_COINS_FOR_SHOWER_MSG_2 = " more donuts in donut shower in Donut Dozer.\nDonut showers sound delightful, don’t they? Join me in this game for a treat.";

    public static string REWARD_SILVER_RATE_MSG = "Woah! Now some of my donuts will turn into silver donuts automatically in Donut Dozer.\nI bet you want the same, don’t you?";

    public static string REWARD_COIN_BANK_LIMIT_MSG_1 = "I’ve finally touched the ";
    public static string REWARD_COIN_BANK_LIMIT_MSG_2 = " donut limit for the Donut Bank in Donut Dozer.\nJump in now to catch up with me!";

    public static string REWARD_SIDE_WALL_ACITVATE_MSG = "I managed to get side walls activated in Donut Dozer. Cool, isn’t it!\nThis one spurs me to play like crazy. Don’t believe me? Play this game and I bet you won’t waste a single second of Side Walls.";

    public static string REWARD_REGULAR_TO_SILVER_30_MSG = "Whew! I have converted 30% donuts to silver donuts in Donut Dozer.\nYou’ve got to give it a shot to savvy the conversion of bronze to silver.";

    public static string PRIZE_REDEEM_CAPTION = "Prize Redeem";

    public static string DAILY_CHALLENGE_CAPTION = "Challenge Clamor";
    /// <summary>
    /// Ends in a space for the reward amount. DAILY_CHALLENGE_CTA begins with "\n", so appending it
    /// after the amount moves the invitation onto its own line.
    /// </summary>
    public static string DAILY_CHALLENGE_MSG = "Ho-ho! I completed today’s challenge in Donut Dozer and bagged ";
    public static string DAILY_CHALLENGE_CTA = "\nCome, take a shot at these challenges and enjoy the rewards.";
}
