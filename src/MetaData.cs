/*
 * Holds the game's static catalogue: game configuration, levels, prize, table and special-coin
 * item definitions, in-app offers, and daily challenges with their tasks. Most collections are
 * Hashtables filled by Set methods that loop over a UnityScript Array and key each element.
 * Repeated loads therefore merge into what is already there, and a duplicate key keeps the last
 * element. Item catalogues use an "itemType,subType" string key, levels use the level number,
 * tasks the task id and challenges the challenge date. In-app offers stay in one Array, which
 * SetInApp replaces whole.
 */
using System;
using System.Collections;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class Metadata {

    private GameConfiguration gameConfig;
    private Hashtable levels;
    private Hashtable prizeItems;
    private Hashtable tableItems;
    private Hashtable specialCoinItems;
    private Array inAppItems;
    private Hashtable dailyChallenges;
    private Hashtable dailyChallengeTasks;
    
	/// <summary>
	/// Starts every collection empty so that Set and Add methods can be called straight away; only
	/// the game configuration is left null.
	/// </summary>
	public Metadata () {
    	levels = new Hashtable();
    	gameConfig = null;
    	prizeItems = new Hashtable();
    	tableItems = new Hashtable();
    	specialCoinItems = new Hashtable();
    	dailyChallenges = new Hashtable();
    	dailyChallengeTasks = new Hashtable();
    	inAppItems = new Array();
   } 
   
   
   
   /// <summary>
   /// Keeps the given references as they are. A null argument is not replaced by an empty table, so
   /// a later Set call on that collection would throw.
   /// </summary>
   public Metadata (Hashtable levels, GameConfiguration gameConfig, Hashtable prizes, Hashtable tableItems, Hashtable specialCoinItems, Array inAppItems, Hashtable dailyChallenges, Hashtable dailyChallengeTasks) {
   
        this.levels = levels;
        this.gameConfig = gameConfig;
        this.prizeItems = prizes;
        this.tableItems = tableItems;
        this.specialCoinItems = specialCoinItems;
        this.inAppItems = inAppItems;
        this.dailyChallenges = dailyChallenges;
        this.dailyChallengeTasks = dailyChallengeTasks;
       
   }
   
  public virtual void SetInApp(Array inAppItemArray) {
       this.inAppItems = inAppItemArray;
   }

    public virtual Array GetInApp() {
       return this.inAppItems;
   }

    public virtual GameConfiguration GetGameConfig() {
            return this.gameConfig;
        }
        public virtual Hashtable GetLevels () {

                return levels;
            }



            public virtual Hashtable GetPrizeItems () {

                return this.prizeItems;
            }

            public virtual Hashtable GetTableItems () {

                return this.tableItems;
            }

            public virtual Hashtable GetSpecialCoinItems () {

                return this.specialCoinItems;
            }

            public virtual Hashtable GetDailyChallengeTasks () {

                return this.dailyChallengeTasks;
            }

            public virtual Hashtable GetDailyChallenges () {

                return this.dailyChallenges;
            }

            public virtual void SetGameConfig (GameConfiguration gameConfig)
            {

                this.gameConfig = gameConfig;
            }

            /// <summary>
            /// Each element is cast to PrizeItem, and an element of another type makes the foreach
            /// throw InvalidCastException.
            /// </summary>
            public virtual void SetPrizeItems (Array prizeItems)
            {
                foreach (PrizeItem item in prizeItems) {
                    this.prizeItems[(item.GetItemType() + "," + item.GetSubType())] = item;
                }



            }
      
            public virtual void SetTableItems (Array tableItems)
            {
                foreach (TableItem item in tableItems) {
                    this.tableItems[(item.GetItemType() + "," + item.GetSubType())] = item;
                }

            }

            public virtual void SetSpecialCoinItems (Array specialCoinItems)
            {
                foreach (SpecialCoinItem item in specialCoinItems) {
                    this.specialCoinItems[(item.GetItemType() + "," + item.GetSubType())] = item;
                }

            }

            /// <summary>
            /// The key is the boxed int from GetLevelNo, so lookups must use an int; a long or the
            /// string "5" will not find level 5.
            /// </summary>
            public virtual void SetLevels (Array levels)
            {
                foreach (Level item in levels) {
                    // Logging runs only when Constants.DEBUG is set.
                    if (Constants.DEBUG) {
                        Debug.Log(item + " , " + item.GetLevelNo());
                    }
                    this.levels[item.GetLevelNo()] = item;
                }


            }

            public virtual void SetDailyChallengeTasks (Array tasks)
            {
                foreach (DailyChallengeTask item in tasks) {
                    if (Constants.DEBUG) {
                        Debug.Log(item + " , " + item.GetTaskId());
                    }
                    dailyChallengeTasks[item.GetTaskId()] = item;
                }


            }


            /// <summary>
            /// The date value is used as the key exactly as returned, so a second challenge for the
            /// same date replaces the first.
            /// </summary>
            public virtual void SetDailyChallenges (Array challenges)
            {
                foreach (DailyChallenge item in challenges) {
                    if (Constants.DEBUG) {
                        Debug.Log(item + " , " + item.GetChallengeDate());
                    }
                    dailyChallenges[item.GetChallengeDate()] = item;
                }


            }

  
  /// <summary>
  /// Adds or replaces a single level under its number, which is the same key SetLevels uses.
  /// </summary>
  public virtual void AddNewLevel(Level level){
        if(Constants.DEBUG)
  			Debug.Log("Adding new Level in MetaData Level Array: " + level + " , " + level.GetLevelNo() );
    	this.levels[level.GetLevelNo()] = level;
    }
    
    public virtual void AddDailyChallenge(DailyChallenge dailyChallenge){
    	this.dailyChallenges[dailyChallenge.GetChallengeDate()] = dailyChallenge;
    }
}
