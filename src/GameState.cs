/*
 * Holds one player's mutable state: user statistics, owned prizes keyed by an "itemType,subType"
 * string, placed table items keyed by their Transform, and the current level's metadata.
 * AddPrizeItem and DecrementPrizeCount keep a count for each key and drop an entry when its count
 * reaches zero. Wall-coin changes are written through UserStats and then posted as
 * NotificationCenter messages.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using Array = UnityScript.Lang.Array;

[Serializable]
public class GameState {
	private UserStats userStats;
	private Hashtable prizes;
	private Hashtable tableState;
	private Level currentLevelMetaData;
	
    public GameState () {
		userStats = new UserStats();
		prizes = new Hashtable();
		tableState = new Hashtable();
	} 
   
  /// <summary>
  /// Stores the given references without copying them; the current level stays null until
  /// SetCurrentLevelMetaData is called.
  /// </summary>
  public GameState(UserStats userStats, Hashtable prizes, Hashtable tableState)
  {
	 this.userStats = userStats;
	 this.prizes = prizes;
	 this.tableState = tableState;
  }
  public virtual void SetUserStatistics(UserStats userStats) {
  		this.userStats = userStats;
  }
  public virtual UserStats GetUserStats () {
  		return this.userStats;
  }
   	 
  
  /// <summary>
  /// Merges into the existing table rather than replacing it; a later item with the same key, e.g.
  /// type 3 and subtype 7 giving "3,7", overwrites the earlier one.
  /// </summary>
  public virtual void SetPrizes(Array prizes)
  {
     foreach (PrizeItem item in prizes){
     	this.prizes[(item.GetItemType() + "," + item.GetSubType())] = item;
     }
   
  }
  
  public virtual Hashtable GetPrizes()
  {
    return this.prizes;
  }
  
  /// <summary>
  /// Merges by Transform key; Hashtable rejects a null key, so every item needs its Transform set
  /// before it is passed in.
  /// </summary>
  public virtual void SetTableState(Array tableState)
  {
     foreach (TableStateItem item in tableState){
     	this.tableState[item.GetTransform()] = item;
     }
  
  }
  
  
  public virtual void SetCurrentLevelMetaData (Level levelMetaData)
  {
  		currentLevelMetaData = levelMetaData;
  }
  public virtual Level GetCurrentLevelMetaData ()
  {
  		return currentLevelMetaData;
  }
  public virtual Hashtable GetTableState(){
  
  		return this.tableState;
  }
  
  public virtual void AddTableStateItem(TableStateItem tableStateItem)
  {
     this.tableState[tableStateItem.GetTransform()] = tableStateItem;
  }
  public virtual void RemoveTableStateItem(Transform tableStateItemTransformKey)
  {
     this.tableState.Remove(tableStateItemTransformKey);
  }
  
  /// <summary>
  /// The first add for a key stores the item itself with its count forced to 1. Later adds for that
  /// key only increment the stored item and discard the passed object, so two adds of "3,7" leave
  /// one entry with count 2.
  /// </summary>
  public virtual void AddPrizeItem(PrizeItem prizeItem )
  {
     String key = prizeItem.GetItemType() + "," + prizeItem.GetSubType();
     Debug.Log("Adding prize item in gamestate: " + key);
     if(!this.prizes.Contains(key)) {
     	 prizeItem.SetCount(1);
       	 this.prizes[key] = prizeItem;
     }
     else {
     	 PrizeItem pi = (PrizeItem)prizes[key];
     	 pi.SetCount(pi.GetCount() + 1);
     	 this.prizes[key] = pi;
     }
     
  }
  
  /// <summary>
  /// Returns true whenever the key exists, including the call whose count reaches 0 and removes the
  /// entry; returns false for an unknown key.
  /// </summary>
  public virtual Boolean DecrementPrizeCount(String key) {
  		// remove prize
  		if(this.prizes.Contains(key)) {
  			PrizeItem pi = (PrizeItem)prizes[key];
     	 	pi.SetCount(pi.GetCount() - 1);
     	 	this.prizes[key] = pi; 
     	 	
	  		if(pi.GetCount() <= 0)
  			 RemoveTableStateItem(key);
  			 
  			return true;
  		}
  		return false;
  		
  }
  /// <summary>
  /// Acts on the prizes table, not on the table state.
  /// </summary>
  public virtual void RemoveTableStateItem(String key)
  {
    this.prizes.Remove(key);
  }
  
   public virtual void IncrementWallCoinCount()
  {
    userStats.SetWallCoinCount(userStats.GetWallCoinCount()+1);
    NotificationCenter.DefaultCenter().PostNotification(this,"updateWallCount");
    NotificationCenter.DefaultCenter().PostNotification(this,"WallCoinIncreased");
  }
  
  /// <summary>
  /// Nothing here keeps the count from going below zero, and only "updateWallCount" is posted.
  /// </summary>
  public virtual void DecrementWallCoinCount()
  {
    userStats.SetWallCoinCount(userStats.GetWallCoinCount()-1);
    NotificationCenter.DefaultCenter().PostNotification(this,"updateWallCount");
  }
}
