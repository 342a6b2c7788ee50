using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using UnityEngine;
using Random = System.Random;
 
[System.Serializable]
public class Utility : MonoBehaviour
{	
	public static string GetDeviceId()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	public static void SaveGameLocally(string data){
		string shaString = SHA1_Sum(data);
		if(Constants.DEBUG)Debug.Log("In SaveGame Method..");
		string path = GetDocumentPath("game.txt");
		if(Constants.DEBUG)Debug.Log("Saving Loocally");
		if(!string.Empty.Equals(data) && null != data && !"undefined".Equals(data))
		{
			PlayerPrefs.SetString("GameSHA-1Hash", shaString);
			File.WriteAllText(path, data);
		}
		else
		{
			if(Constants.DEBUG)Debug.Log("In SaveGame Method.. but data corrupted didnt overwrite");
		}
		if(Constants.DEBUG)Debug.Log("Saving Loocally done"); 
		if(PlayerPrefs.GetInt("isLoadingActive") == 1)
			LoadingScene.isGameLoaded = true;
		if(Constants.DEBUG)Debug.Log("Written Data: "+File.ReadAllText(path));
	}

	public static void SaveMetaDataLocally(string data){
		string shaString = SHA1_Sum(data);
		PlayerPrefs.SetString("MetaDataSHA-1Hash", shaString);
		if(Constants.DEBUG)Debug.Log("In Save MetaData Method..");
		string path = GetDocumentPath("metadata.txt");
		if(Constants.DEBUG)Debug.Log("Saving Loocally");
		if(!string.Empty.Equals(data) && null != data && !"undefined".Equals(data))
			File.WriteAllText(path, data);
		else
		{
			if(Constants.DEBUG)Debug.Log("In Save Metadata Method.. but data corrupted didnt overwrite");
		}
		if(Constants.DEBUG)Debug.Log("Saving Loocally done");
		if(PlayerPrefs.GetInt("isLoadingActive") == 1)
			LoadingScene.isMetaDataLoaded = true;
		
	}
	
	public static void SaveConfigLocally(string data){
		string shaString = SHA1_Sum(data);
		PlayerPrefs.SetString("ConfigSHA-1Hash", shaString);
		if(Constants.DEBUG)Debug.Log("In Save Config Method..");
		string path = GetDocumentPath("config.txt");
		if(Constants.DEBUG)Debug.Log("Saving Loocally");
		if(!string.Empty.Equals(data) && null != data && !"undefined".Equals(data))
			File.WriteAllText(path, data);
		else
		{
			if(Constants.DEBUG)Debug.Log("In Save Config Method.. but data corrupted didnt overwrite");	
		}
		if(Constants.DEBUG)Debug.Log("Saving Loocally done");
		if(PlayerPrefs.GetInt("isLoadingActive") == 1)
			LoadingScene.isConfigLoaded = true;
	}

        public static string PrepareTransactionJson()
        {
            Hashtable transactionHash = MetaDataController.transactionHash;
			string ret = "[";
            foreach(DictionaryEntry item in transactionHash)
			{
				Transaction tx = (Transaction)item.Value;                
				if(ret.Length > 1) ret = ret + ",";
				ret = ret + "{\"productIdentifier\": \"" + tx.GetProductIdentifier()+"\",";
				ret = ret + "\"transactionId\": \"" + tx.GetTransactionId()+"\",";
				ret = ret + "\"base64EncodedTransactionReceipt\": \"" + tx.GetBase64EncodedTransactionReceipt()+"\",";
				ret = ret + "\"rewardAmount\": " + tx.GetRewardAmount()+"}";
			}
			ret = ret + "]";
			return ret;
		}

		public static void SaveTransactionsLocally(string data){
		string shaString = SHA1_Sum(data);
		PlayerPrefs.SetString("TransactionSHA-1Hash", shaString);
		if(Constants.DEBUG)Debug.Log("In Save Transaction Method..");
		string path = GetDocumentPath("inapp.txt");
		if(Constants.DEBUG)Debug.Log("Saving Loocally");
		if(!string.Empty.Equals(data) && null != data && !"undefined".Equals(data))
			File.WriteAllText(path, data);
		else
		{
			if(Constants.DEBUG)Debug.Log("In Save Transaction Method.. but data corrupted didnt overwrite");	
		}
		if(Constants.DEBUG)Debug.Log("Saving Loocally done");
	}
   
	
    public static string SHA1_Sum(string unhashed)
    {
		if(Constants.DEBUG)Debug.Log("Generating SHA-1 hash value from: \""+unhashed+"\"");
        UTF8Encoding ByteConverter = new UTF8Encoding();
		string addSalt = "YOUR_SALT_HERE";
        Byte[]	finalBytes = ByteConverter.GetBytes(unhashed + addSalt);
        SHA1CryptoServiceProvider SHA1 = new SHA1CryptoServiceProvider ();
        Byte[] HashedBytes = SHA1.ComputeHash (finalBytes);
        string finalHash = string.Empty;
        string tmpInHex = string.Empty;
        for(int i=0; i<HashedBytes.Length; i++)
        {
            tmpInHex = Convert.ToString(HashedBytes[i],16);
            while(tmpInHex.Length < 2)
                tmpInHex = "0" + tmpInHex;
            finalHash = finalHash + tmpInHex;
        }
        if(Constants.DEBUG)Debug.Log("Generated SHA-1 hash value: "+finalHash);
        return finalHash;
    }
	
	public static string GetDocumentPath(string fileName)
	{
		string path = string.Empty;
		if(Constants.DEBUG)Debug.Log("app path:  " + Application.dataPath);
		if(Constants.DEBUG)Debug.Log("app persist path:  " + Application.persistentDataPath);
        	path = Application.persistentDataPath+"/" + fileName;
			if(Constants.DEBUG)Debug.Log("path for android is:  " + path);
			return path;
	}

public static json PrepareGameState(){
		int serverCoins = 0;
		JsonParser jsonParser = new JsonParser();
  		json serverGame = null;

  	string path = GetDocumentPath("game.txt");
  	FileInfo fi = new FileInfo(path);
  	if(null == fi || !fi.Exists)
  		File.WriteAllText(path,string.Empty);

    string gameDataServer = File.ReadAllText(path);
        
        Debug.Log("Game DATA "+gameDataServer);
  		if(gameDataServer.Length > 0){
		 		string shaString = SHA1_Sum(gameDataServer);
		 		if(PlayerPrefs.GetString("GameSHA-1Hash").Equals(shaString)){
  				serverGame = json.fromString(gameDataServer);
  				json serverGameData = serverGame._get("data");
				json serverPlayer = null;
				if(serverGameData.values == null)
					serverPlayer = serverGame._get("player");
				else
					serverPlayer = serverGameData._get("player");
  				json serverUserStats = serverPlayer._get("userStats");
  				serverCoins = (int) (double.Parse(serverUserStats._get("coins").toString()));
  				}
  		}
        GameStateController gameState = GameStateController.GetGameStateController();
        
        json gameController = json._object();
        
        UserStats userStats = gameState.GetUserStats();
        int currentCoins = userStats.GetCoins();
        if(serverGame != null && (currentCoins - serverCoins) > 2000){
        	Debug.Log("Coin difference is unrealistic. Not updating game. returning old state.");
        	return serverGame;
        }
        gameController._set("coins", json._number(userStats.GetCoins()));
        gameController._set("xp", json._number(userStats.GetXp()));
        gameController._set("level", json._number(userStats.GetLevel()));
        gameController._set("lastLoadTime", json._number(userStats.GetLastLoadTime()));
        gameController._set("shakePoints", json._number(userStats.GetShakePoints()));
        gameController._set("slotCards",  json._number(userStats.GetSlotCards()));
        gameController._set("btcdDollars",  json._number(userStats.GetBtcdDollars()));
        gameController._set("wallCoinCount",  json._number(userStats.GetWallCoinCount()));
        gameController._set("deltaSideWallTime",  json._number(userStats.GetDeltaSideWallTime()));
        gameController._set("deltaCoinsOnGiant",  json._number(userStats.GetDeltaCoinsOnGiant()));
        gameController._set("deltaCoinsOnShower",  json._number(userStats.GetDeltaCoinsOnShower()));
        gameController._set("basicToSilverRate",  json._number(userStats.GetBasicToSilverRate()));

        json gCPrizes = json._array();

        Hashtable prizesHashTable = gameState.GetPrizes();
        foreach(DictionaryEntry item in prizesHashTable){
            PrizeItem prize = (PrizeItem)item.Value;
            json prizeObject = json._object();
            prizeObject._set("prizeId", json._number(prize.GetItemId()));
            prizeObject._set("name", json._string(prize.GetName()));
  			prizeObject._set("sellPrice", json._number(prize.GetSellPrice()));
  			prizeObject._set("type", json._number(prize.GetItemType()));
  			prizeObject._set("subType", json._number(prize.GetSubType()));
  			prizeObject._set("count", json._number(prize.GetCount()));
 			gCPrizes._push(prizeObject);
        }

        json gCTableState = json._array();

        Hashtable tableItemState = gameState.GetTableState();
        if(Constants.DEBUG)Debug.Log("tableItemState Size Before saving: "+tableItemState.Count);
        foreach(DictionaryEntry item in tableItemState){
            TableStateItem tSI = (TableStateItem)item.Value;
            Transform temp = tSI.GetTransform();
            if(null == temp)
            	continue;
            json tSIObject = json._object();
            tSIObject._set("px", json._number(temp.position.x));
            tSIObject._set("py", json._number(temp.position.y));
            tSIObject._set("pz", json._number(temp.position.z));
            tSIObject._set("rx", json._number(temp.eulerAngles.x));
            tSIObject._set("ry", json._number(temp.eulerAngles.y));
            tSIObject._set("rz", json._number(temp.eulerAngles.z));
            tSIObject._set("type", json._number(tSI.GetCategory()));
            tSIObject._set("itemType", json._number(tSI.GetItemType()));
            tSIObject._set("subType", json._number(tSI.GetSubType()));
            tSIObject._set("itemId", json._number(tSI.GetItemId()));
            gCTableState._push(tSIObject);
        }
        Level gCApLdetails = gameState.GetCurrentLevelMetaData();
		json gCApLobject = json._object();
        if(gCApLdetails.GetLevelNo() > 4)
		{
        	gCApLobject = json._object();
        	gCApLobject._set("requiredXP", json._number(gCApLdetails.GetRequiredXp()));
            gCApLobject._set("levelNo", json._number(gCApLdetails.GetLevelNo()));
            gCApLobject._set("rewardType", json._string(gCApLdetails.GetRewardType()));
            gCApLobject._set("maxCoinsDrop", json._number(gCApLdetails.GetMaxCoinsDrop()));
            gCApLobject._set("regenLimit", json._number(gCApLdetails.GetRegenLimit()));
        }

        json gCBaseLevel = json._object();
        Level previousLevelMetaData;
        if(gCApLdetails.GetLevelNo() > 5)
		{
        	previousLevelMetaData = MetaDataController.GetMetaDataController().GetLevelMetaData(gCApLdetails.GetLevelNo() - 1);
        	gCBaseLevel = json._object();
        	gCBaseLevel._set("requiredXP", json._number(previousLevelMetaData.GetRequiredXp()));
            gCBaseLevel._set("levelNo", json._number(previousLevelMetaData.GetLevelNo()));
            gCBaseLevel._set("rewardType", json._string(previousLevelMetaData.GetRewardType()));
            gCBaseLevel._set("maxCoinsDrop", json._number(previousLevelMetaData.GetMaxCoinsDrop()));
            gCBaseLevel._set("regenLimit", json._number(previousLevelMetaData.GetRegenLimit()));
        }

        json dailyChallengeDataForGameState = json._object();

        DailyChallengeController dcController = DailyChallengeController.GetDailyChallengeController();
        if(dcController.IsChallengeAvailable())
        {
            DailyChallenge dailyChallenge = dcController.GetDailyChallenge();
            Debug.Log("prepare game state: challenge avaiable! Storing it in GameState" + dailyChallenge.GetChallengeDate());
            json dailyChallengeObject = json._object();
            json taskObject = json._object();
            json gCTasks = json._array();
            dailyChallengeObject._set("challengeDate", json._string(dailyChallenge.GetChallengeDate()));
            dailyChallengeObject._set("isChallengeCompleted", json._number(dailyChallenge.IsChallengeCompleted()));
            Hashtable daiyChallengeTaskRecord = (Hashtable)dailyChallenge.GetTaskRecord();
            DailyChallengeTask task = null;
            foreach(DictionaryEntry item in daiyChallengeTaskRecord){
                taskObject = json._object();
                task = (DailyChallengeTask)daiyChallengeTaskRecord[item.Key];
                Debug.Log("adding task in game state: "+task.GetTaskId() + " wid collected quantity:" +task.GetCollectedQuantity());
                taskObject._set("taskId", json._number(task.GetTaskId()));
                taskObject._set("collectedQuantity", json._number(task.GetCollectedQuantity()));
                taskObject._set("isTaskCompleted", json._number(task.IsTaskCompleted()));
                gCTasks._push(taskObject);
            }
            dailyChallengeObject._set("tasks", gCTasks);
            dailyChallengeDataForGameState._set("dailyChallenge", dailyChallengeObject);
        }else
            Debug.Log("No daily challenge to store in game state");
        dailyChallengeDataForGameState._set("userStats", gameController);
        dailyChallengeDataForGameState._set("prizes", gCPrizes);
        dailyChallengeDataForGameState._set("tableState", gCTableState);
        dailyChallengeDataForGameState._set("currentLevelMetaData", gCApLobject);
        dailyChallengeDataForGameState._set("previousLevelMetaData", gCBaseLevel);

        string vDeviceId = PlayerPrefs.GetString("dId");
		string CurrentDeviceID = Utility.GetDeviceId();
		if(!vDeviceId.Equals(CurrentDeviceID))
			vDeviceId = CurrentDeviceID;    

        dailyChallengeDataForGameState._set("deviceId", json._string(vDeviceId));
        vDeviceId =  PlayerPrefs.GetString("gId");
        dailyChallengeDataForGameState._set("gameId", json._string(vDeviceId));
        vDeviceId =  PlayerPrefs.GetString("adId");
        dailyChallengeDataForGameState._set("adId", json._string(vDeviceId));                    
        
        json gameObject = json._object();
        gameObject._set("player", dailyChallengeDataForGameState);
        
        if(Constants.DEBUG)Debug.Log(gameObject.stringify());
        return gameObject;
	}
	
	
	public static DateTime GetTime()
  	{	return DateTime.Now;}
	
	public static int GenerateRandomNumber(int start, int end)
	{ return UnityEngine.Random.Range(start, end + 1); }

    public static float GenerateRandomNumber(float start, float end)
	{ return UnityEngine.Random.Range(start, end); }

	
	public static int GetDeviceType()
	{
		int OS = -1;
		#if UNITY_ANDROID
			OS = Constants.ANDROID;
		#endif
		return OS;
	}
	
	public static void CheckForUpdate(string buildNo, int force, string URL)
		{
			string[] vBuildNo = buildNo.Split(new Char[]{'.'});
			int currentMaj = 0;
			int currentMinor = 0;
			int currentRevision = 0;
			if(vBuildNo[0] != string.Empty && vBuildNo[0] != "undefined" && vBuildNo[0] != null)
				currentMaj = (int)double.Parse(vBuildNo[0]);
			if(vBuildNo.Length > 1 && vBuildNo[1] != string.Empty && vBuildNo[1] != "undefined" && vBuildNo[1] != null)
				currentMinor = (int)double.Parse(vBuildNo[1]);
			if(vBuildNo.Length > 2 && vBuildNo[2] != string.Empty && vBuildNo[2] != "undefined" && vBuildNo[2] != null)
				currentRevision = (int)double.Parse(vBuildNo[2]);
			if(Constants.BUILD_VERSION < currentMaj)
			{			
				Debug.Log("CheckFor Update");
				Constants.LoadLevel = false;
				if(force == 0)
					NotificationCenter.DefaultCenter().PostNotification(typeof(Utility), "ShowUpdatePopup",URL);	
				else
					NotificationCenter.DefaultCenter().PostNotification(typeof(Utility), "ShowUpdatePopupForce",URL);	
		}else if(Constants.BUILD_VERSION == currentMaj && Constants.RELEASE_VERSION < currentMinor)
			{			
				Debug.Log("CheckFor Update");
				Constants.LoadLevel = false;
				if(force == 0)
					NotificationCenter.DefaultCenter().PostNotification(typeof(Utility), "ShowUpdatePopup",URL);
				else
					NotificationCenter.DefaultCenter().PostNotification(typeof(Utility), "ShowUpdatePopupForce",URL);	
		}else if(Constants.BUILD_VERSION == currentMaj && Constants.RELEASE_VERSION == currentMinor && Constants.REVISION_NO < currentRevision)
			{			
				Debug.Log("CheckFor Update");
				Constants.LoadLevel = false;
				if(force == 0)
					NotificationCenter.DefaultCenter().PostNotification(typeof(Utility), "ShowUpdatePopup",URL);	
				else
					NotificationCenter.DefaultCenter().PostNotification(typeof(Utility), "ShowUpdatePopupForce",URL);
		}

		}

		public static string VerifyJSONValue(string data, int keyType)
		{
			string ret = ("undefined".Equals(data)) ? string.Empty : data;
			if(string.Empty.Equals(ret))
                if(keyType == 0)
                    ret = "-1";
                else
                    ret = string.Empty;
			return ret;
		}
 
		public static string GetGameType(){
			if (string.Empty.Equals(GameConfiguration.gameType))
			{
				string[] gameTypeArray = Constants.ANDROID_PACKAGE_NAME.Split(new char[] { '.' });

				string gameType = gameTypeArray[gameTypeArray.Length - 1];

				GameConfiguration.gameType = gameType;
			}
			if(Constants.DEBUG)Debug.Log("GameType ===== " + GameConfiguration.gameType);
			return GameConfiguration.gameType;
		}
		
	public static IEnumerator GetServerTime()
	{
		string url = Constants.BASE_URL+"/state";
       	string param = "{\"method\":\"getServerTime\"}";
		JsonParser parser = new JsonParser();
       	if(Constants.DEBUG)Debug.Log("Inside ServerTime...");
		UTF8Encoding encoding = new UTF8Encoding();
       	WWWForm form = new WWWForm();
		Dictionary<string, string> postHeader = form.headers;
		postHeader["Content-Type"] = "text/json";
		WWW www = new WWW(url, encoding.GetBytes(param), postHeader);
		yield return www;

		Debug.Log("In Util Get Game Server --------------------------------------");
		string responseData = string.Empty;
		int responseCode = 0;
		
		if (www.error != null)  {
			Debug.Log("Error Server Time data: "+www.error);
			PlayerPrefs.SetString(Constants.SERVER_TIME, Utility.GetTime().ToString());
				PlayerPrefs.SetInt(Constants.IS_SERVER_TIME, 0);
				PlayerPrefs.Save();			
		}
		
		else {
			// Code 2000 says request executed ok!
			responseData = www.text;
			var parsedObj = SimpleJSON.JSON.Parse(responseData);
			responseCode = parsedObj["status"].AsInt;
			if(responseCode == 2000)
			{
				if(Constants.DEBUG)Debug.Log("GET-responseData:"+responseData);
				var dataString = parsedObj["data"].AsObject;
				if(("{}".Equals(dataString.ToString()) || string.Empty.Equals(dataString.ToString()))){
					PlayerPrefs.SetString(Constants.SERVER_TIME, Utility.GetTime().ToString());
					PlayerPrefs.SetInt(Constants.IS_SERVER_TIME, 0);
					PlayerPrefs.Save();
				} else{
				string dateString = dataString["serverTime"].Value;
				Debug.Log("Dev Log || data String"+dateString);
				if(dateString != string.Empty){
					DateTime dt = DateTime.Parse(dateString);
					PlayerPrefs.SetString(Constants.SERVER_TIME, dt.ToString());
					PlayerPrefs.SetInt(Constants.IS_SERVER_TIME, 1);
					PlayerPrefs.Save();
				}
				else{
					PlayerPrefs.SetString(Constants.SERVER_TIME, Utility.GetTime().ToString());
					PlayerPrefs.SetInt(Constants.IS_SERVER_TIME, 0);
					PlayerPrefs.Save();
				}
				}
			
			}else{
				PlayerPrefs.SetString(Constants.SERVER_TIME, Utility.GetTime().ToString());
				PlayerPrefs.SetInt(Constants.IS_SERVER_TIME, 0);
				PlayerPrefs.Save();
			}		
		}
		NotificationCenter.DefaultCenter().PostNotification(typeof(Utility), "GenerateOfflineCoin");
	}

	public static void GetServerTimeNow()
	{
		Debug.Log("Get ServerTime Now");
	}	
}
 
// CUSTOM ADD PROPERTIES
[Serializable]
public class CustomAdds
{
	public string message;
	public string title;
	public int installationReward;
	public int isEnabled;
	public string appLink;
	public string appLinkPaid;
	public string appLinkHD;
	public string appLinkHDPaid;
	public string appImageURL;
	public string appImageURLPaid;
	public string appImageURLHD;
	public string appImageURLHDPaid;
	
	public CustomAdds()
	{
		message = string.Empty;
		title = string.Empty;
		installationReward = 0;
		isEnabled = 0;
		appLink = string.Empty;
		appLinkPaid = string.Empty;
		appLinkHD = string.Empty;
		appLinkHDPaid = string.Empty;
		appImageURL = string.Empty;
		appImageURLPaid = string.Empty;
		appImageURLHD = string.Empty;
		appImageURLHDPaid = string.Empty;		
	}
	
	public virtual void RateApp(string message, string title, int installationReward, int isEnabled, string appLink, 
						string appLinkPaid, string appLinkHD, string appLinkHDPaid, string appImageURL, string appImageURLPaid, 
						string appImageURLHD, string appImageURLHDPaid)
	{
		this.message = message;
		this.title = title;
		this.installationReward = installationReward;
		this.isEnabled = isEnabled;
		this.appLink = appLink;
		this.appLinkPaid = appLinkPaid;
		this.appLinkHD = appLinkHD;
		this.appLinkHDPaid = appLinkHDPaid;
		this.appImageURL = appImageURL;
		this.appImageURLPaid = appImageURLPaid;
		this.appImageURLHD = appImageURLHD;
		this.appImageURLHDPaid = appImageURLHDPaid;
	}	
	
	public virtual string GetMessage()
	{ return message; }
	
	public virtual void SetMessage(string message)
	{ this.message = message; }

	public virtual string GetTitle()
	{ return title; }

	public virtual void SetTitle(string title)
	{ this.title = title; }

	public virtual int GetInstallationReward()
	{ return installationReward; }
	
	public virtual void SetInstallationReward(int installationReward)
	{ this.installationReward = installationReward; }

    public virtual int GetIsEnabled()
	{ return isEnabled; }
	
	public virtual void SetIsEnabled(int isEnabled)
	{ this.isEnabled = isEnabled; }
	
	public virtual string GetAppLink()
	{ return appLink; }
	
	public virtual void SetAppLink(string appLink)
	{ this.appLink = appLink; }
public virtual string GetAppLinkPaid()
	{ return appLinkPaid; }
	
	public virtual void SetAppLinkPaid(string appLinkPaid)
	{ this.appLinkPaid = appLinkPaid; }

	public virtual string GetAppLinkHD()
	{ return appLinkHD; }
	
	public virtual void SetAppLinkHD(string appLinkHD)
	{ this.appLinkHD = appLinkHD; }

	public virtual string GetAppLinkHDPaid()
	{ return appLinkHDPaid; }
	
	public virtual void SetAppLinkHDPaid(string appLinkHDPaid)
	{ this.appLinkHDPaid = appLinkHDPaid; }

	public virtual string GetAppImageURL()
	{ return appImageURL; }
	
	public virtual void SetAppImageURL(string appImageURL)
	{ this.appImageURL = appImageURL; }

	public virtual string GetAppImageURLPaid()
	{ return appImageURLPaid; }
	
	public virtual void SetAppImageURLPaid(string appImageURLPaid)
	{ this.appImageURLPaid = appImageURLPaid; }

	public virtual string GetAppImageURLHD()
	{ return appImageURLHD; }
	
	public virtual void SetAppImageURLHD(string appImageURLHD)
	{ this.appImageURLHD = appImageURLHD; }

	public virtual string GetAppImageURLHDPaid()
	{ return appImageURLHDPaid; }
	
	public virtual void SetAppImageURLHDPaid(string appImageURLHDPaid)
	{ this.appImageURLHDPaid = appImageURLHDPaid; }
}
