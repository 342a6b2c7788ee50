/*
 * Serializable bundle of spawn values for coin kinds. Four coin kinds carry a ProbabilityType pair
 * of spawn and prize-reward values, the rest are single ints, and an int array holds prize spawn
 * values. Every member is a plain virtual getter or setter with no range check and no link between
 * fields. Callers decide what the numbers mean and whether they add up. The two constructors
 * differ in which fields they fill, and some ints are filled by neither.
 */
using System;

[Serializable]
public class Probability {
	
    private ProbabilityType singleCoin;
    private ProbabilityType doubleCoin;
    private ProbabilityType TripleCoin;
    private ProbabilityType CoinAttack;
    
  /// <summary>
  /// Has ten slots by default; the full-argument constructor replaces it with the caller's array
  /// and does not check that array's length.
  /// </summary>
  private int[] PrizeSpawnProbability;
  private int SilverCoin;
  private int RedCoin;
  private int SideWallCoin;
  private int BucketCoin;
  private int CoinShower;
  private int XP15Coin;
  private int XP30Coin;
  private int XP45Coin;
  private int LuckyCoin;
  private int SlotCoin;
  private int KiipCoin;
  /// <summary>
  /// An instance field, so it is false at the start of every constructor and the guarded block
  /// always runs; only the two constructors read it.
  /// </summary>
  private bool init;
        
            
            
        /// <summary>
        /// Creates empty ProbabilityType pairs, with both values at -1, and sets most ints to -1.
        /// XP45Coin, CoinShower, SlotCoin and KiipCoin are not assigned and stay 0.
        /// </summary>
        public Probability () {
        if(!init){
        PrizeSpawnProbability = new int[10];
        init=true;
            }
            singleCoin = new ProbabilityType();
            doubleCoin = new ProbabilityType();
            TripleCoin = new ProbabilityType();
            CoinAttack = new ProbabilityType();
            SilverCoin = -1;
            RedCoin = -1;
            SideWallCoin = -1;
            BucketCoin = -1;
            XP15Coin = -1;
            XP30Coin = -1;
            LuckyCoin = -1;

        } 
   

        /// <summary>
        /// Keeps the passed references, including the array, which replaces the ten-slot array
        /// created just before; a null pair or array is stored as null. XP45Coin, CoinShower,
        /// SlotCoin and KiipCoin are not parameters and stay 0 until their setters run.
        /// </summary>
        public Probability (ProbabilityType singleCoin, ProbabilityType doubleCoin, ProbabilityType tripleCoin, ProbabilityType coinAttack, int[] prizeSpawnProbability, int silverCoin, int redCoin, int sideWallCoin, int bucketCoin, int xp15Coin, int xp30Coin, int luckyCoin) {
        if(!init){
        	PrizeSpawnProbability = new int[10];
        	init=true;
        }
            this.singleCoin = singleCoin;
            this.doubleCoin = doubleCoin;
            TripleCoin = tripleCoin;
            CoinAttack = coinAttack;
            PrizeSpawnProbability = prizeSpawnProbability;
            SilverCoin = silverCoin;
            RedCoin = redCoin;
            SideWallCoin = sideWallCoin;
            BucketCoin = bucketCoin;
            XP15Coin = xp15Coin;
            XP30Coin = xp30Coin;
            LuckyCoin = luckyCoin;
        }




            /// <summary>
            /// Returns the stored ProbabilityType object itself, so setting values on it changes
            /// this Probability.
            /// </summary>
            public virtual ProbabilityType GetSingleCoin () {

                return singleCoin;
            }

            public virtual void SetSingleCoin (ProbabilityType coin)
            {

                singleCoin = coin;
            }



            public virtual ProbabilityType GetDoubleCoin () {

                return doubleCoin;
            }

            public virtual void SetDoubleCoin (ProbabilityType coin)
            {

                doubleCoin = coin;
            }


            public virtual ProbabilityType GetTripleCoin () {

                return TripleCoin;
            }

            public virtual void SetTripleCoin (ProbabilityType coin)
            {

                TripleCoin = coin;
            }


            public virtual ProbabilityType GetCoinAttack () {

                return CoinAttack;
            }

            public virtual void SetCoinAttack (ProbabilityType coin)
            {

                CoinAttack = coin;
            }

            public virtual int GetLuckyCoin () {

                return LuckyCoin;
            }

            public virtual void SetLuckyCoin (int coin)
            {

                LuckyCoin = coin;
            }

            public virtual int GetRedCoin () {

                return RedCoin;
            }

            public virtual void SetRedCoin (int coin)
            {

                RedCoin = coin;
            }

            public virtual int GetSideWallCoin () {

                return SideWallCoin;
            }

            public virtual void SetSideWallCoin (int coin)
            {

                SideWallCoin = coin;
            }

            public virtual int GetBucketCoin () {

                return BucketCoin;
            }

            public virtual void SetBucketCoin (int coin)
            {

                BucketCoin = coin;
            }

            public virtual int GetXP15Coin () {

                return XP15Coin;
            }

            public virtual void SetXP15Coin (int coin)
            {

                XP15Coin = coin;
            }

            public virtual int GetXP30Coin () {

                return XP30Coin;
            }

            public virtual void SetXP30Coin (int coin)
            {

                XP30Coin = coin;
            }

            public virtual int GetXP45Coin () {

                return XP45Coin;
            }

            public virtual void SetXP45Coin (int coin)
            {

                XP45Coin = coin;
            }

            public virtual int GetSilverCoin () {

                return SilverCoin;
            }

            public virtual void SetSilverCoin (int coin)
            {

                SilverCoin = coin;
            }

         

            

            public virtual void SetCoinShower (int coin)
            {

                CoinShower = coin;
            }

            public virtual int GetCoinShower () {

                // Returns 0 unless SetCoinShower was called, because no constructor sets this
                // field.
                return CoinShower;
            }

            public virtual void SetSlotCoin (int coin)
            {

                SlotCoin = coin;
            }

            public virtual int GetSlotCoin () {

                return SlotCoin;
            }

            public virtual void SetKiipCoin (int coin)
            {

                KiipCoin = coin;
            }

            public virtual int GetKiipCoin () {

                return KiipCoin;
            }

            /// <summary>
            /// Returns the stored array itself, so writes into it change this object's values.
            /// </summary>
            public virtual int[] GetPrizeSpawnProbability () {

                return PrizeSpawnProbability;
            }

            /// <summary>
            /// Keeps the caller's array reference, so later writes by the caller show up here too.
            /// </summary>
            public virtual void SetPrizeSpawnProbability (int[] proababilityArray)
            {

                PrizeSpawnProbability = proababilityArray;
            }

}
