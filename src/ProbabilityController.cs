/*
 * Decides, after coins are banked, whether to spawn a prize, a special coin, both or neither.
 * Probabilities are held in one Probability instance, which SetProbability can replace, and are
 * read per banked-coin count. GenerateRandomReward draws a number in 0–99 and hands off to
 * PrizeGenerationController and SpecialCoinGenerationController, each fetched and initialised on
 * first use. The class is used as a lazily created singleton on its own GameObject.
 */
using UnityEngine;

[System.Serializable]
public class ProbabilityController : MonoBehaviour
{
    [System.NonSerialized]
    private static ProbabilityController probabilityController;
    private Probability probabilityInstance;

    private GameStateController gameStateController;
    private PrizeGenerationController prizeGenerationController;
    private SpecialCoinGenerationController specialCoinGenerationController;

    private ProbabilityController() 
    {
        probabilityInstance = new Probability();
    }

    public static ProbabilityController GetProbabilityController() 
    {
        if (probabilityController == null) 
        {
            // The first request creates the component on a new GameObject; later calls return that
            // same component.
            GameObject controllerObj = new GameObject("Probability Controller");
            probabilityController = (ProbabilityController)controllerObj.AddComponent(typeof(ProbabilityController));
            probabilityController.probabilityInstance = new Probability();
        }
        return probabilityController;
    }

    public virtual void SetProbability(Probability data) 
    {
        int[] x = data.GetPrizeSpawnProbability();
        probabilityInstance = data;
    }

    public virtual int[] GetPrizeSpawnProbabilities() 
    {
        return probabilityInstance.GetPrizeSpawnProbability();
    }

    /// <summary>
    /// Counts of 1, 2 and 3 coins have their own settings and 4 or more use the coin attack
    /// settings; lower counts return null.
    /// </summary>
    public virtual ProbabilityType GetProbabilityType(int noOfCoins) 
    {
        switch (noOfCoins) 
        {
            case 1:
                return probabilityInstance.GetSingleCoin();
            case 2:
                return probabilityInstance.GetDoubleCoin();
            case 3:
                return probabilityInstance.GetTripleCoin();
        }
        if (noOfCoins >= 4)
            return probabilityInstance.GetCoinAttack();
        return null;
    }

    public virtual void GenerateRandomReward(int coinsBanked) 
    {
        if (gameStateController == null)
            gameStateController = GameStateController.GetGameStateController();
        int ranNum = Utility.GenerateRandomNumber(0, 99);
        if(Constants.DEBUG)
            Debug.Log("random probability for spawn range: " + ranNum);

        ProbabilityType pType = GetProbabilityType(coinsBanked);
        int spawnProbabilityVal = pType.GetSpawnProbability();
        int PrizeRewardProbVal = pType.GetPrizeRewardProbability();

        int prizeRangeStart = 0;
        int prizeRangeEnd = 0;
        int specialCoinRangeStart = 0;
        int specialCoinRangeEnd = 0;

        // Below 4 coins, the top spawnProbabilityVal numbers spawn something: the first
        // PrizeRewardProbVal percent of them give a prize and the rest a special coin. For
        // example, spawn 40 and prize 50 give nothing for 0–59, a prize for 60–79 (40*50/100 + 59)
        // and a special coin for 80–99. Integer division rounds the prize share down.
        if (coinsBanked < 4) 
        {
            prizeRangeStart = 99 - spawnProbabilityVal + 1;
            prizeRangeEnd = (spawnProbabilityVal * PrizeRewardProbVal / 100) + (99 - spawnProbabilityVal);
            specialCoinRangeStart = prizeRangeEnd +  1;
        }
        else if (coinsBanked >= 4) 
        {
            // From 4 coins on, both ranges cover 0–99, so every call reaches both branches.
            prizeRangeStart = 0;
            prizeRangeEnd = 99;
            specialCoinRangeStart = 0;
        }
        specialCoinRangeEnd = 99;

        if (ranNum >= prizeRangeStart && ranNum <= prizeRangeEnd) 
        {
            if (prizeGenerationController == null) 
            {
                prizeGenerationController = PrizeGenerationController.GetPrizeGenerationController();
                prizeGenerationController.UpdatePrizeControllerLocalReferences();
            }

            // A prize spawns only while fewer than two are on the table; otherwise this draw gives
            // no prize.
            if ((gameStateController.GetPrizeOnTableCount() < 2))
            {
                 if(Constants.DEBUG)
                    Debug.Log("In probability Controller: Prize on table count " + gameStateController.GetPrizeOnTableCount());
                prizeGenerationController.GeneratePrize();
            }
            else 
            {
                 if(Constants.DEBUG)
                    Debug.Log("In probability Controller: Prize on table count > 2... actual count: " + gameStateController.GetPrizeOnTableCount());
            }
        }


        if (ranNum >= specialCoinRangeStart && ranNum <= specialCoinRangeEnd) 
        {
            // The controller is fetched and given its local references once, on first use.
            if (specialCoinGenerationController == null) 
            {
                specialCoinGenerationController = SpecialCoinGenerationController.GetSpecialCoinGenerationController();
                specialCoinGenerationController.UpdateSpecialCoinControllerLocalReferences();
            }

            specialCoinGenerationController.GenerateSpecialCoin();
        }
    }

    public virtual Probability GetProbability() 
    {
        return probabilityInstance;
    }
}
