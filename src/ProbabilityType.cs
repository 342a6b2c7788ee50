/*
 * Pairs a spawn probability with a prize-reward probability for one coin kind, both -1 until set;
 * Probability holds four of these.
 */
using System;

[Serializable]
public class ProbabilityType {


private int spawnProbability;
private int prizeRewardProbability;
        
        /// <summary>
        /// -1 marks both values as unset.
        /// </summary>
        public ProbabilityType() {
            spawnProbability = -1;
            prizeRewardProbability = -1;
        }


        /// <summary>
        /// Values are stored as given, with no range check.
        /// </summary>
        public ProbabilityType(int spawnProbability, int prizeRewardProbability) {
            this.spawnProbability = spawnProbability;
            this.prizeRewardProbability = prizeRewardProbability;
        }


        public virtual int GetSpawnProbability() {

            return spawnProbability;
        }

        /// <summary>
        /// Stores any int without checking it, including negatives.
        /// </summary>
        public virtual void SetSpawnProbability(int coin) {

            spawnProbability = coin;
        }


        public virtual int GetPrizeRewardProbability() {

            return prizeRewardProbability;
        }

        public virtual void SetPrizeRewardProbability(int coin) {

            prizeRewardProbability = coin;
        }

   



}
