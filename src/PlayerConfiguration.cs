/*
 * Serializable holder for a single regeneration limit, which starts at -1 when the object is built
 * without an argument.
 */
using System;


[Serializable]
public class PlayerConfiguration {
  private int regenLimit;
 
 public PlayerConfiguration(){
 	regenLimit = -1;
 }
 
 public PlayerConfiguration(int regenLimit){
 
    this.regenLimit = regenLimit;
 }
 
 public virtual void SetRegenLimit(int regenLimit) {

     this.regenLimit = regenLimit;
 }

 public virtual int GetRegenLimit() {

     return regenLimit;
 }

	
}
