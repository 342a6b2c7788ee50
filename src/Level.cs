/*
 * Serializable description of one level: the XP needed to reach it, its number, reward type,
 * coin-drop cap and regeneration limit. Metadata stores these keyed by the level number.
 */
using System;

[Serializable]
public class Level{

  /// <summary>
  /// Held as a long, unlike the other numbers, and read through GetRequiredXp.
  /// </summary>
  private long requiredXP;
  private int levelNo;
  private String rewardType;
  private int maxCoinsDrop;
  private int regenLimit;
  
  /// <summary>
  /// Every field starts at -1, or empty for the reward type, to mark it as unset.
  /// </summary>
  public Level(){
  
     requiredXP = -1;
     levelNo = -1;
     rewardType = string.Empty;
     maxCoinsDrop = -1;
     regenLimit = -1;
  }
  
  /// <summary>
  /// Values are stored as given with no range checks, so a negative level number is kept unchanged.
  /// </summary>
  public Level(long requiredXP, int levelNo, String rewardType, int maxCoinsDrop, int regenLimit){
      this.requiredXP=requiredXP;
      this.levelNo = levelNo;
      this.rewardType = rewardType;
      this.maxCoinsDrop = maxCoinsDrop;
      this.regenLimit = regenLimit;
  }
  
 
 
 public virtual long GetRequiredXp () {

                return this.requiredXP;
            }

            /// <summary>
            /// Metadata.SetLevels and AddNewLevel use this value as the Hashtable key, so only one
            /// level per number can be held.
            /// </summary>
            public virtual int GetLevelNo () {

                return this.levelNo;
            }

            public virtual String GetRewardType () {

                return this.rewardType;
            }

            public virtual int GetMaxCoinsDrop () {

                return this.maxCoinsDrop;
            }

            public virtual int GetRegenLimit () {

                return this.regenLimit;
            }

            public virtual void SetRequiredXp (long requiredXp)
            {

                requiredXP = requiredXp;
            }

            public virtual void SetLevelNo (int levelNo)
            {

                this.levelNo = levelNo;
            }

            public virtual void SetRewardType (String rewardType)
            {

                this.rewardType = rewardType;
            }

            public virtual void SetMaxCoinsDrop (int maxCoinsDrop)
            {

                this.maxCoinsDrop = maxCoinsDrop;
            }

            public virtual void SetRegenLimit (int regenLimit)
            {

                this.regenLimit = regenLimit;
            }
}
