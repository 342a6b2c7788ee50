/*
 * Drives recurring background jobs through the shared TimerController: a local save of the game
 * state every 300, a server upload every 600, and a check for pending in-app receipts every 20.
 * Each TimeEvent binds this object to one of the methods below by name. Notifications let other
 * code stop or restart the save timer, restart the receipt check, and start the wall-post timer.
 * The schedule methods register the event objects that Start builds, so Start has to run before
 * they are called.
 */
using UnityEngine;
using System.Collections;

using UnityScript.Lang;

using Boo.Lang.Runtime;
using System;
using bb.api;
using bb.data;
[Serializable]
public class EventScheduler : MonoBehaviour 
{
	private NetworkHandler networkHandlerScript;
	private TimerController timerController;
	private TimeEvent transactionTimerEvent;
	private TimeEvent fbWallPostTimerEvent;
	private TimeEvent saveGameTimerEvent;
	
	public virtual void Start ()
	{
		// The object is looked up by the name "NetworkHandler". If no such object exists, Find
		// returns null and this line throws.
		networkHandlerScript = (NetworkHandler)(GameObject.Find("NetworkHandler").GetComponent("NetworkHandler"));
		timerController = TimerController.GetTimerController();
		/*********************************SAVE GAME***********************************************/
		NotificationCenter.DefaultCenter().AddObserver(this, "ScheduleSaveGameStateLocally");
		NotificationCenter.DefaultCenter().AddObserver(this, "UnScheduleSaveGameStateLocally");
        saveGameTimerEvent=new TimeEvent(this,"SaveGameStateLocally",true,300);//reset=true for scheduled events
        // The save timer is registered at once. UnScheduleSaveGameStateLocally later removes this
        // same instance, so the field must keep the object that was registered.
        ScheduleSaveGameStateLocally();
		//Network
		timerController.RegisterEvent(new TimeEvent(this,"uploadGameStateOnServer",true,600));
		/*****************************************************************************************/
		
		/*****************************IN-APP******************************************************/
		NotificationCenter.DefaultCenter().AddObserver(this, "ScheduleTimerForPendingTransactions");
		// This event is kept in a field so that UploadPendingTransactionsOnServer can unregister
		// that exact instance once nothing is pending. The notification can then register it
		// again.
		transactionTimerEvent=new TimeEvent(this,"UploadPendingTransactionsOnServer",false,20);
		ScheduleTimerForPendingTransactions();
		/*******************************************************************************************/
		
		
		/***********************FEEDS********************************************************/
		
		NotificationCenter.DefaultCenter().AddObserver(this, "ScheduleTimerForPendingFbWallPost");
		// This event is built here but not registered. It runs only after a
		// ScheduleTimerForPendingFbWallPost notification, and the method it targets has an empty
		// body.
		fbWallPostTimerEvent=new TimeEvent(this,"UploadPendingFeedsOnFbWall",false,1);
		
	}
	
	public virtual void SaveGameStateLocally (){
		// The local save writes the state as a JSON string, while uploadGameStateOnServer passes
		// the json object itself to the network handler.
		string gameStateJsonStr = Utility.PrepareGameState().stringify();
		Utility.SaveGameLocally(gameStateJsonStr);
	}
	
	public virtual void uploadGameStateOnServer (){
		json jObj = Utility.PrepareGameState();
		networkHandlerScript.SaveGameStateRequest(jObj);
	}
		
	public virtual void UploadPendingTransactionsOnServer (){
		Hashtable transactionHash=MetaDataController.transactionHash;
		// This method removes no entries. The timer keeps firing and resending every entry while
		// the hash holds any, and only an empty hash unregisters it.
		if(transactionHash.Count>0){
			foreach (DictionaryEntry entry in transactionHash) {
				Transaction transaction=(Transaction)entry.Value;
				// The request payload is positional: product identifier, transaction id, then the
				// base64 receipt, in that order.
				UnityScript.Lang.Array transactionArr=new UnityScript.Lang.Array();
				transactionArr.Add(transaction.GetProductIdentifier());
				transactionArr.Add(transaction.GetTransactionId());
				transactionArr.Add(transaction.GetBase64EncodedTransactionReceipt());
				networkHandlerScript.VerifyInAppPurchaseRequest(transactionArr);
			}
		}else{
			timerController.UnRegisterEvent(transactionTimerEvent);	
		}
	}
	
	public virtual void UploadPendingFeedsOnFbWall (){
	}
	
	public virtual void ScheduleTimerForPendingTransactions(){
		timerController.RegisterEvent(transactionTimerEvent);
	}
	
	public virtual void ScheduleTimerForPendingFbWallPost (){
		timerController.RegisterEvent(fbWallPostTimerEvent);
	}
	
	public virtual void ScheduleSaveGameStateLocally (){
		timerController.RegisterEvent(saveGameTimerEvent);
	}
	
	public virtual void UnScheduleSaveGameStateLocally(){
		timerController.UnRegisterEvent(saveGameTimerEvent);
	}
	
	public virtual void SuspendProcessingDialog(){
	}
}
