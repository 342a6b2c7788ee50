/// <summary>
/// Holds one player's saved stats as private fields and exposes each through a virtual getter and
/// setter pair, so subclasses can override any accessor. The parameterless constructor supplies
/// starting values and the other constructor restores every field at once. Only the setters for
/// btcdDollar and wallCoinCount clamp negatives to zero; every other setter stores its argument
/// unchanged.
/// </summary>
[System.Serializable]
public class UserStats
{
    private int coins;
    private int xp;
    private int level;
    /// <summary>
    /// Starts at -1 in the parameterless constructor while the counters start at 0, so code reading
    /// it cannot assume a non-negative value.
    /// </summary>
    private double lastLoadTime;
    private float shakePoints;
    private int wallCoinCount;

    private int slotCards;
    private int btcdDollar;
    private int deltaSideWallTime;
    private int deltaCoinsOnGiant;
    private int deltaCoinsOnShower;
    /// <summary>
    /// Also starts at -1 by default rather than 0.
    /// </summary>
    private int basicToSilverRate;

    /// <summary>
    /// Starting values for a new player; these are what a reader sees until the setters or the full
    /// constructor replace them.
    /// </summary>
    public UserStats()
    {
        coins = 32;
        xp = 100;
        level = 1;
        lastLoadTime = -1;
        shakePoints = 0;
        wallCoinCount = 0;
        slotCards = 0;
        btcdDollar = 0;
        deltaSideWallTime = 0;
        deltaCoinsOnGiant = 0;
        deltaCoinsOnShower = 0;
        basicToSilverRate = -1;
    }

    /// <summary>
    /// Parameter order differs from field order, with wallCoinCount last, so callers must match
    /// positions carefully. Values are copied without clamping, so a negative btcdDollar or
    /// wallCoinCount passed here is stored as is.
    /// </summary>
    public UserStats(int coins, int xp, int level, double lastLoadTime, float shakePoints,
        int slotCards, int btcdDollar, int deltaSideWallTime, int deltaCoinsOnGiant, int deltaCoinsOnShower,
        int basicToSilverRate, int wallCoinCount)
    {
        this.coins = coins;
        this.xp = xp;
        this.level = level;
        this.lastLoadTime = lastLoadTime;
        this.shakePoints = shakePoints;
        this.wallCoinCount = wallCoinCount;

        this.slotCards = slotCards;
        this.btcdDollar = btcdDollar;
        this.deltaSideWallTime = deltaSideWallTime;
        this.deltaCoinsOnGiant = deltaCoinsOnGiant;
        this.deltaCoinsOnShower = deltaCoinsOnShower;
        this.basicToSilverRate = basicToSilverRate;
    }

    public virtual void SetDeltaSideWallTime(int time)
    {
        deltaSideWallTime = time;
    }

    public virtual int GetDeltaSideWallTime()
    {
        return deltaSideWallTime;
    }

    public virtual void SetDeltaCoinsOnGiant(int coins)
    {
        deltaCoinsOnGiant = coins;
    }

    public virtual int GetDeltaCoinsOnGiant()
    {
        return deltaCoinsOnGiant;
    }

    public virtual void SetDeltaCoinsOnShower(int coins)
    {
        deltaCoinsOnShower = coins;
    }

    public virtual int GetDeltaCoinsOnShower()
    {
        return deltaCoinsOnShower;
    }
    public virtual void SetBasicToSilverRate(int rate)
    {
        basicToSilverRate = rate;
    }

    public virtual int GetBasicToSilverRate()
    {
        return basicToSilverRate;
    }

    /// <summary>
    /// No range check here, so a negative coin total is stored as given.
    /// </summary>
    public virtual void SetCoins(int coins)
    {
        this.coins = coins;
    }

    public virtual int GetCoins()
    {
        return coins;
    }

    public virtual void SetXp(int xp)
    {
        this.xp = xp;
    }

    public virtual int GetXp()
    {
        return xp;
    }

    public virtual void SetLevel(int level)
    {
        this.level = level;
    }

    public virtual int GetLevel()
    {
        return level;
    }

    public virtual void SetLastLoadTime(double lastLoadTime)
    {
        this.lastLoadTime = lastLoadTime;
    }

    public virtual double GetLastLoadTime()
    {
        return lastLoadTime;
    }

    public virtual void SetShakePoints(float shakePoints)
    {
        this.shakePoints = shakePoints;
    }

    public virtual float GetShakePoints()
    {
        return shakePoints;
    }

    public virtual void SetSlotCards(int slotCards)
    {
        this.slotCards = slotCards;
    }

    public virtual int GetSlotCards()
    {
        return slotCards;
    }

    /// <summary>
    /// Negative input is clamped, so -5 is stored as 0 while 7 is stored as 7.
    /// </summary>
    public virtual void SetBtcdDollars(int btcdDollar)
    {
        if(btcdDollar >= 0)
            this.btcdDollar = btcdDollar;
        else
            this.btcdDollar = 0;
    }

    public virtual int GetBtcdDollars()
    {
        return btcdDollar;
    }

    /// <summary>
    /// Same clamping as SetBtcdDollars: -3 becomes 0 and 0 or more is kept.
    /// </summary>
    public virtual void SetWallCoinCount(int wallCoinCount)
    {
        if (wallCoinCount >= 0)
            this.wallCoinCount = wallCoinCount;
        else
            this.wallCoinCount = 0;
    }

    public virtual int GetWallCoinCount()
    {
        return wallCoinCount;
    }
}
