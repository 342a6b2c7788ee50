/*
 * Awards coins earned while the app was away, shows the welcome popup, and also provides a
 * one-coin online tick and a falling coin shower. GenerateOfflineCoin runs on a
 * "GenerateOfflineCoin" notification; with internet reachable and checkServerTime set, it starts a
 * server-time fetch, clears the flag and returns, so a later call continues with the stored time.
 * Without internet it stores device time as the server time instead. Elapsed minutes since the
 * last play, divided by the offline interval, give the coins, capped by the regen limit. The two
 * static flags are shared by every instance.
 */
using System;
using UnityEngine;
using System.Text;
using UnityScript.Lang;
[System.Serializable]
public class CoinGenerationController : MonoBehaviour{
	public UILabel welcomeMessage;
	public GameObject welcomePopup;
	public UILabel onlineCoinRegen;
	public UILabel offlineCoinRegen;
	
	public UILabel coinRegenLimit;
	
	public UIPanel HUDPanel;
	
	[System.NonSerialized]
	public static bool checkServerTime=true;
	[System.NonSerialized]
	public static bool checkGenerateOfflineCoin=true;
	
	public UIImageButton continueBtn;
	public UISprite continueBg;
	public UILabel continueLabel;


	public GameStateController gameStateController;
	public Vector3 coinShowerSpawnPoint=new Vector3(0,3,-4.5f);
	
	public TableItem showerCoin;
	
	public virtual void Start () {
		NotificationCenter.DefaultCenter().AddObserver(this,"GenerateOfflineCoin");
		welcomeMessage.text=string.Empty;
	}
	
	/// <summary>
	/// Adds one coin unless the balance already meets the regen limit; with a limit of 50, a
	/// balance of 49 becomes 50 and a balance of 50 stays unchanged.
	/// </summary>
	public virtual void  GenerateOnlineCoin (){
		if(gameStateController==null)
			gameStateController=GameStateController.GetGameStateController();
		int coinRegenLimit=gameStateController.GetCoinRegenLimit();
		if(gameStateController.GetUserStats().GetCoins()>=coinRegenLimit)
			return;
		gameStateController.IncrementCoins(1);
	}
	
	public virtual void  GenerateOfflineCoin (){
			NotificationCenter.DefaultCenter().PostNotification(this,"SetQuitAlert");
		
		// When checkGenerateOfflineCoin is false, the else branch runs even with internet, so
		// device time is saved as the server time.
		if(Application.internetReachability!=NetworkReachability.NotReachable && checkGenerateOfflineCoin)
		{
			Debug.Log("Internet avaiable fetch SERVER_TIME");	
			if(checkServerTime)
			{
					
				NotificationCenter.DefaultCenter().PostNotification(this,"ClosePopups");
				
				NotificationCenter.DefaultCenter().PostNotification(this,"ShowWaiting",StringConstants.WAITING_SERVER);
				// Popups were just closed, so the flag is reset to match; the branch choice
				// further down reads it.
				HUDScript.isAnyWindowOpen=false;
				
				StartCoroutine(Utility.GetServerTime());
				
				checkServerTime=false;
				
				return;
			}
		}else{
			Debug.Log("Internet not avaiable SERVER_TIME = device local time");	
			PlayerPrefs.SetString(Constants.SERVER_TIME,Utility.GetTime().ToString());
			PlayerPrefs.SetInt(Constants.IS_SERVER_TIME,0);
			PlayerPrefs.Save();
		}
		
		if(gameStateController==null)
				gameStateController=GameStateController.GetGameStateController();
		// Reset so the next offline check fetches server time again.
		checkServerTime=true;
		int totalCoins=gameStateController.GetUserStats().GetCoins();
		if (PlayerPrefs.HasKey (Constants.LAST_PLAY_TIME_STR)) {
			int coinRegenLimit=gameStateController.GetCoinRegenLimit();

			// By default the window runs from the stored last-play time to the current time from
			// Utility.GetTime.
			DateTime lastPlayTime = DateTime.Parse (PlayerPrefs.GetString (Constants.LAST_PLAY_TIME_STR));
			DateTime currentTime=Utility.GetTime();
			
			if(Application.internetReachability!=NetworkReachability.NotReachable && checkGenerateOfflineCoin) {
				string saveStateTimeTemp=PlayerPrefs.GetString(Constants.SAVE_STATE_TIME,string.Empty);
				string serverTimeTemp=PlayerPrefs.GetString(Constants.SERVER_TIME,string.Empty);
				
				// When a save-state time and a server time are both stored, the save-state time
				// becomes the start. The stored server time becomes the end only if IS_SERVER_TIME
				// is 1. The save-state time is then cleared so the same start is not used again.
				if(PlayerPrefs.GetString(Constants.SAVE_STATE_TIME,string.Empty)!=string.Empty && PlayerPrefs.GetString(Constants.SERVER_TIME,string.Empty)!=string.Empty)
				{
					lastPlayTime = DateTime.Parse (PlayerPrefs.GetString (Constants.SAVE_STATE_TIME));
				
					if(PlayerPrefs.GetInt(Constants.IS_SERVER_TIME,0)==1)
						currentTime=DateTime.Parse(PlayerPrefs.GetString(Constants.SERVER_TIME));
					else
						currentTime=Utility.GetTime();
				
					PlayerPrefs.SetString(Constants.SAVE_STATE_TIME,string.Empty);
					Debug.Log("InIF..."+lastPlayTime+" ----- "+currentTime);
				}
			}
			
			// The int cast drops partial minutes.
			int diffMinutes=(int)currentTime.Subtract(lastPlayTime).TotalMinutes;
			if(Constants.DEBUG)
				Debug.Log("Difference in Minutes: "+diffMinutes);

			int coinsToGenerate=0;
			 	
			// The interval is in seconds, so minutes are converted to seconds first; 90 minutes
			// with a 300-second interval gives 5400/300 = 18 coins.
			coinsToGenerate=((diffMinutes*60)/gameStateController.GetOfflineCoinRegenInterval());
			
			// Caps the total at the limit: with 40 coins and a limit of 50, 18 becomes 10. A
			// balance already above the limit gives a negative count, which is clamped to zero
			// below.
			if((totalCoins+coinsToGenerate)>coinRegenLimit)
				coinsToGenerate=coinRegenLimit-totalCoins;
			
			if(coinsToGenerate<0)
				coinsToGenerate=0;
			
			
			
			if(Constants.DEBUG)
				Debug.Log("Geenrated Coins : "+coinsToGenerate);
			
			// If the game is not running and no window is open, the welcome text is set even for
			// zero coins. Otherwise positive coins stop the game and open the popup. Otherwise the
			// game resumes with a pause prompt and returns before anything is added or the welcome
			// popup shows.
			if(GameStateController.isGameRunning==false && HUDScript.isAnyWindowOpen==false)
			{
				NotificationCenter.DefaultCenter().PostNotification(this,"ClosePopups");
				if(totalCoins>=coinRegenLimit)
					welcomeMessage.text=StringConstants.BANK_FULL;
				else
					welcomeMessage.text=StringConstants.COIN_RECEIVED+coinsToGenerate+" coins!";
						
			}else if(coinsToGenerate>0){
				NotificationCenter.DefaultCenter().PostNotification(this,"ClosePopups");
				GameStateController.isGameRunning=false;
				welcomePopup.transform.parent.gameObject.active=true;
				welcomeMessage.text=StringConstants.COIN_RECEIVED+coinsToGenerate+" coins!";
				
			}else{
				NotificationCenter.DefaultCenter().PostNotification(this,"StartGame");
				GameStateController.isGameRunning=true;
				if(HUDScript.isAnyWindowOpen==false)
				NotificationCenter.DefaultCenter().PostNotification(this,"ShowResume","Your game has been paused, Please tap resume to continue!");
				return;
			}
			
			// Reached only from the first two branches.
			gameStateController.IncrementCoins(coinsToGenerate);
			

			//needed as HUD label start with large font size which overlaps the coin generation messages 
			HUDPanel.alpha=0;

		} else {
			// No last-play time is stored, so the first-run welcome text is shown and no coins are
			// added.
			NotificationCenter.DefaultCenter().PostNotification(this,"ClosePopups");
			if(Constants.DEBUG)
				Debug.Log ("Last Play Time not found;");

			welcomeMessage.text=StringConstants.WELCOME_MESSAGE;
		}
		
		continueBtn.GetComponent<Collider>().enabled=true;
		continueLabel.text="[ffffff]Continue";

		// Every 1440 minutes (one day) LAUNCH_TIME is reset and IS_KIIP_FIRST_TIME is set to 1; a
		// missing key sets both immediately.
		if (PlayerPrefs.HasKey (Constants.LAUNCH_TIME)) {
			DateTime launchTime = DateTime.Parse (PlayerPrefs.GetString (Constants.LAUNCH_TIME));
			DateTime currentTime=Utility.GetTime();
			int diffMinutes=(int)currentTime.Subtract(launchTime).TotalMinutes;
			if(diffMinutes>=1440){
			PlayerPrefs.SetString(Constants.LAUNCH_TIME,string.Empty+currentTime);
			PlayerPrefs.SetInt(Constants.IS_KIIP_FIRST_TIME,1);
			}
		} else {
			PlayerPrefs.SetInt(Constants.IS_KIIP_FIRST_TIME,1);
			PlayerPrefs.SetString(Constants.LAUNCH_TIME,string.Empty+Utility.GetTime());
		}
		
		PlayerPrefs.Save();

		
		onlineCoinRegen.text=""+gameStateController.GetOnlineCoinRegenInterval()+" seconds";
		// Integer division shows whole minutes: 300 gives 5 and 90 gives 1.
		offlineCoinRegen.text=""+(gameStateController.GetOfflineCoinRegenInterval()/60)+" minutes";
		
		coinRegenLimit.text=""+gameStateController.GetCoinRegenLimit()+" coins";
		
		GameStateController.isGameRunning=false;
		NotificationCenter.DefaultCenter().PostNotification(this,"UpdateParticles");
		welcomePopup.transform.parent.gameObject.active=true;

		NotificationCenter.DefaultCenter().PostNotification(this,"PlayWelcomeMusic");

	}
	

	
	/// <summary>
	/// Spreads the coins over 5 units of x starting at -2.2; 10 coins are placed 0.5 apart, from
	/// -2.2 to 2.3. The y and z values add a Sin(i) offset on each pass, so they accumulate, and
	/// the first coin is raised a further 3. The spawn point is restored afterwards so every shower
	/// starts from the same place.
	/// </summary>
	public virtual void  CoinShower ( int coinToShower ){

		if(showerCoin==null)
			showerCoin=MetaDataController.GetMetaDataController().GetTableItem(Constants.SHOWER_COIN);
		
		float coinSpawnSpace=5.0f/coinToShower;
		
		Vector3 beforeShowerPos=coinShowerSpawnPoint;
		
		coinShowerSpawnPoint.x=-2.2f;
		for(int i=0;i<coinToShower;i++)
		{
			coinShowerSpawnPoint.y=coinShowerSpawnPoint.y+ 4 * Mathf.Sin(i);
			coinShowerSpawnPoint.z=coinShowerSpawnPoint.z+Mathf.Sin(i);
			if(i<1) 
				coinShowerSpawnPoint.y= coinShowerSpawnPoint.y + 3;
			GameObject coinReference=gameStateController.GetCoinFromPool(0);
			coinReference.transform.position=coinShowerSpawnPoint;
			// A higher drag slows each coin's fall.
			coinReference.GetComponent<Rigidbody>().drag=2.75f;
			coinShowerSpawnPoint.x=coinShowerSpawnPoint.x+coinSpawnSpace;
		}
		coinShowerSpawnPoint=beforeShowerPos;
		NotificationCenter.DefaultCenter().PostNotification(this,"PlayShowerSound");
	}
}
