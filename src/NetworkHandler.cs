/*
 * Talks to the game server for a Unity loading flow and for in-app purchases, and keeps local
 * copies of game state, config and metadata. Each request method builds a JSON body and starts a
 * coroutine. The coroutine POSTs the body as UTF-8 with a text/json content type, waits for the
 * reply, and acts only when the reply parses with status 2000. At load, config comes first and its
 * reply decides whether metadata is fetched; a metadata success then requests game state, and
 * these coroutines raise UpdateLoading.workDone by 3 at start and again on success. Start must run
 * before any request, because it settles the device id and finds the loading script the config
 * step calls. Replies to purchases, rewards and stats credit coins through GameStateController and
 * notifications.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Text;
using Boo.Lang.Runtime;
using SimpleJSON;
using UnityScript.Lang;

/// <summary>
/// MonoBehaviour holding the device identity and the loading-scene links used by the requests
/// below; of its fields, deviceId is the one the request methods read.
/// </summary>
[Serializable]
public class NetworkHandler : MonoBehaviour
{
	
	/// <summary>
	/// Resolved in Start: the id stored under the PlayerPrefs key dId wins over the current one
	/// from Utility.GetDeviceId, so a device keeps its first id until a successful save rewrites
	/// dId.
	/// </summary>
	public string deviceId ;
	public string serverDeviceId ;
	public string gameId ;
	public float osV;
	public string osVs;
	
	/// <summary>
	/// Found on the same GameObject in Start; the config routine calls it to continue from local
	/// metadata or to report that the network does not respond, so it is null until Start has run.
	/// </summary>
	private LoadingScene loadingSceneScript;
	/// <summary>
	/// Looked up on the scene object named Anchor; if no such object exists, the GetComponent call
	/// in Start throws a null reference exception.
	/// </summary>
	private UpdateLoading updateLoadingScript;

	
	/// <summary>
	/// Sets the string fields to empty rather than null; Start later overwrites deviceId.
	/// </summary>
	public NetworkHandler()
	{		
		deviceId = string.Empty;
		serverDeviceId = string.Empty;
		gameId = string.Empty;
		osVs = string.Empty;
		
	}  
	

	//the base script for fetching game related data from the server
	// Use this for initialization
	public virtual void  Start ()
	{
		deviceId = Utility.GetDeviceId();
		Debug.Log("Device Id : " + deviceId);
		// An empty stored value means a first launch, and the current id is stored. Example: with
		// A stored and B current, deviceId becomes A and the stored value is left as it is.
		string existingDid = PlayerPrefs.GetString("dId");
		Debug.Log("Existing Id : " + existingDid);
		if(string.IsNullOrEmpty(existingDid) || existingDid.Equals(deviceId))
		{
			PlayerPrefs.SetString("dId", deviceId);
			PlayerPrefs.Save();
		}
		else 
		{
			deviceId = existingDid;
		}
		Debug.Log("udid is: " + deviceId);
		loadingSceneScript = ((LoadingScene) (gameObject.GetComponent("LoadingScene")));
		updateLoadingScript = ((UpdateLoading) (GameObject.Find("Anchor").GetComponent("UpdateLoading")));
	}

	
	//base methods for various server requests and responses 
   

	public virtual void GetGameStateRequest()
	{
		if (Constants.DEBUG)
			Debug.Log("Network- getGameStateRequest");
		
		// Game state uses the same /state endpoint as saves, config, purchases and stats; the
		// method field in the body picks the operation.
		string url = Constants.BASE_URL + "/state";
		
		string curDeviceId = string.Empty;
		// This local gameId hides the field of the same name, so the value read from the file goes
		// only into the request and never into the field.
		string gameId = string.Empty;
		string lastAdId = string.Empty;
		
		JsonParser parser = new JsonParser();
		// The local copy in game.txt is created empty when missing, so the read below finds a
		// file, and an empty file skips the local lookup.
		string documentFilePath = Utility.GetDocumentPath("game.txt");		
		FileInfo fileInformation = new FileInfo(documentFilePath);		
		if(fileInformation == null || !fileInformation.Exists)
		{
			System.IO.File.WriteAllText(documentFilePath, string.Empty);
		}
		string gameData = System.IO.File.ReadAllText(documentFilePath);
		string gameHash;
		
		if(gameData.Length > 0)
		{
			gameHash = Utility.SHA1_Sum(gameData);
			// The file is used only when its SHA-1 matches the hash kept under GameSHA-1Hash; on a
			// mismatch deviceId, gameId and adId stay empty, as if there were no file.
			if(PlayerPrefs.GetString("GameSHA-1Hash").Equals(gameHash))
			{
				SimpleJSON.JSONNode obj = SimpleJSON.JSON.Parse(gameData);
				SimpleJSON.JSONNode playerdata = obj["player"].AsObject;
				
				SimpleJSON.JSONNode data=null;
				
				// Saved state may nest the player object one level deeper: when the inner player
				// node prints as empty or {}, the outer player object is read, otherwise the inner
				// one.
				if(string.Empty.Equals(playerdata["player"].ToString()) || "{}".Equals(playerdata["player"].ToString()))
				{
					data = obj["player"].AsObject;
				}
				else
				{
					data = playerdata["player"].AsObject;					
				}
				curDeviceId = data["deviceId"].Value;					
				Debug.Log("Parser Device ID " + curDeviceId);				
				gameId = data["gameId"].Value;
				
				Debug.Log("Parser Device lgid " + gameId);
				
				lastAdId = data["adId"].Value;
				
				Debug.Log("Parser Device ladid " + lastAdId);
				
			}
		}
		
		// With no usable local file the id settled in Start is sent.
		if(string.Empty.Equals(curDeviceId))
		{
			curDeviceId = deviceId;
		}

		
		// socialId is sent empty and skin, label and versionNumber are fixed; the reply goes to
		// FetchGetGameRoutine.
		string param = "{\"method\":\"getGameStats\",\"deviceId\":\"" + curDeviceId
			+ "\",\"socialId\":\"\",\"skin\":1,\"label\":1,\"gameType\":\"" + Utility.GetGameType()
			+ "\",\"versionNumber\":2,\"adId\":\"" + lastAdId
			+ "\",\"gameId\":\"" + gameId + "\"}";
		Debug.Log("GET_PARAMS: " + param);
		StartCoroutine(FetchGetGameRoutine(url, param));
	}
	
	// gets the server time for creating the record of last play of the game on server
	public virtual IEnumerator GetServerTime (string url,string param)
	{		
        JsonParser parser = new JsonParser(); 

		if (Constants.DEBUG)
		{
			Debug.Log("Inside ServerTime...");
		}
			
		// Same POST pattern as the other coroutines: the form is used only for its default
		// headers, text/json is added as the content type, and the yield waits until the download
		// finishes.
		UTF8Encoding encoding = new UTF8Encoding();
		WWWForm form = new WWWForm();
		Dictionary<string, string> postHeader = form.headers;
		postHeader["Content-Type"] = "text/json";
		WWW www = new WWW(url, encoding.GetBytes(param), postHeader);
		yield return www;
		string responseData = string.Empty;
		int responseCode = 0;
		
		// A transport error is only logged, and nothing in PlayerPrefs changes.
		if (www.error != null)
		{
			Debug.Log("Error Server Time data: " + www.error);
		}
		else
		{
			responseData = www.text;
			SimpleJSON.JSONNode parsedObj = SimpleJSON.JSON.Parse(responseData);	
			responseCode = parsedObj["status"].AsInt;
			
			if(responseCode == 2000)
			{	
				if(Constants.DEBUG)
				{
					Debug.Log("GET-responseData:" + responseData);
				}
				SimpleJSON.JSONNode dataString = parsedObj["data"].AsObject;
				// The literal text undefined, for data or for serverTime, counts as absent;
				// otherwise the time is stored under SERVER_TIME and the IS_SERVER_TIME flag is
				// set to 1.
				if(dataString.Value != "undefined")
				{
					string dateString = dataString["serverTime"].Value;
					if(dateString != "undefined")
					{
		    			PlayerPrefs.SetString(Constants.SERVER_TIME, dateString);
		    			PlayerPrefs.SetInt(Constants.IS_SERVER_TIME, 1);
		    			PlayerPrefs.Save();
					}
				}
			}
		}
	}
    /// <summary>
    /// Credits an engagement reward in two places: the UserCoins total in PlayerPrefs and the count
    /// in GameStateController both rise by coinsReward. For example, 200 stored plus 50 gives 250.
    /// Popups are closed before the status dialog opens, and the reward timer is unscheduled last.
    /// </summary>
    public virtual void OnAppEngageRewardCallBack(int coinsReward)
    {
        int localCoins = coinsReward;
        int userCoins = PlayerPrefs.GetInt("UserCoins");
        PlayerPrefs.SetInt("UserCoins", (userCoins + localCoins));
        GameStateController.GetGameStateController().IncrementCoins(localCoins);
        NotificationCenter.DefaultCenter().PostNotification(this, "ClosePopups");
        var source = StringConstants.CONGRATULATIONS + localCoins + StringConstants.COINS_ADDITION + ";1";
        NotificationCenter.DefaultCenter().PostNotification(this, "ShowStatusDialog", source);
        // The event payload is the source name and the amount joined by a plus sign, for example
        // AppEngage+50.
        NotificationCenter.DefaultCenter().PostNotification(this, "FreeCoinsEvent", "AppEngage" + "+" + localCoins);
        //removes the task scheduled for rewarding the user
        NotificationCenter.DefaultCenter().PostNotification(this, "UnScheduleTimerForAppEngageReward");
    }
	// gets the game data from server and writes to local storage only in case
	//either the version in the server is newer or failure to detect game integrity
	//local metadata synced by caller	
	
	public virtual IEnumerator FetchGetGameRoutine(string url,string param)
	{	
        JsonParser parser = new JsonParser();     	
		// Both XP values start at -1, meaning no usable copy, so a server XP of 0 or more beats a
		// local file that is missing, empty or fails the hash check.
		int serverGameXP = -1;
		int localGameXP = -1;

		if (Constants.DEBUG)
		{
			Debug.Log("Inside FetchRoutine...");
		}
		// This share of loading progress is added before the request, so it counts even when the
		// request fails.
		UpdateLoading.workDone += 3; 
		UTF8Encoding encoding = new UTF8Encoding();
		WWWForm form = new WWWForm();
		
		Dictionary<string, string> postHeader = form.headers;
		postHeader["Content-Type"] = "text/json";
		WWW www = new WWW(url, encoding.GetBytes(param), postHeader);
		yield return www;
		string responseData = string.Empty;
		int responseCode = 0;
		
		if (www.error != null)
		{
			Debug.Log("Error fetching data: " + www.error);
		}
		else
		{
			responseData = www.text;
			
			SimpleJSON.JSONNode parsedObj = SimpleJSON.JSON.Parse(responseData);
			
			responseCode = parsedObj["status"].AsInt;
			
			if (responseCode == 2000)
			{
				
				if(Constants.DEBUG)
				{
					Debug.Log("GET-responseData:" + responseData);
				}
				
				// A nonzero reset state forces the server copy to be saved, whatever the XP
				// values.
				int fetchServerState = parser.GetResteState(responseData);
				Debug.Log("Reset state: " + fetchServerState);

				serverGameXP = parser.GetGameXP(responseData);
				
				string documentFilePath = Utility.GetDocumentPath("game.txt");		
				FileInfo fileInformation = new FileInfo(documentFilePath);		
				
				if(fileInformation == null || !fileInformation.Exists)
				{
					File.WriteAllText(documentFilePath, string.Empty);
				}
				
				string gameData = File.ReadAllText(documentFilePath);
				
				if(gameData.Length>0)
				{
					string gameHash = Utility.SHA1_Sum(gameData);
					if(PlayerPrefs.GetString("GameSHA-1Hash").Equals(gameHash))
					{			
						localGameXP = parser.GetGameXP(gameData);
					}
					else
					{
						localGameXP = -1;
					}
				}
							
				// Example: server XP 120 against local 150 with reset 0 keeps the local file;
				// server 150 against local 150 saves the server copy, since ties go to the server.
				if(fetchServerState != 0 || serverGameXP >= localGameXP)
				{
					Debug.Log("serverGame is Newer then local version");
					Utility.SaveGameLocally(responseData);				
				}
				// The second share of progress is added only while the isLoadingActive flag is 1.
				if(PlayerPrefs.GetInt("isLoadingActive") == 1)
				{					
					UpdateLoading.workDone += 3;	
					
				}
						
			}
			else
			{
				if(Constants.DEBUG)
				{
					Debug.Log("Invalid Game JSON Sent by SERVER!");
				}
			}
		}
	}
	
	//posts the request for updated game state to the server
	public virtual void SaveGameStateRequest(json gameState)
	{

		if (Constants.DEBUG)
		{
			Debug.Log("Network- SaveGameStateRequest");
		}	
		string url = Constants.BASE_URL + "/state";
		// The request carries both the id settled in Start (deviceId) and the current hardware id
		// (newDeviceId); after a successful save FetchPostRoutine stores the current id under dId,
		// and the next Start uses it.
		json requestJson = json._object();
		
		requestJson._set("method",json._string("saveGameStats"));
		string curSocialId = PlayerPrefs.GetString("sdid");
		requestJson._set("deviceId",json._string(deviceId));
		requestJson._set("newDeviceId", json._string(Utility.GetDeviceId()));
		// The gameId sent is the value stored under gid.
		curSocialId = PlayerPrefs.GetString("gid");
		requestJson._set("gameId",json._string(curSocialId));
		requestJson._set("socialId",json._string(string.Empty));
		requestJson._set("skin",json._number(1));
		requestJson._set("gameType",Utility.GetGameType());
		requestJson._set("label",json._number(1));
		requestJson._set("versionNumber",json._number(2));
		requestJson._set("facebookId",json._string("YOUR_FACEBOOK_APP_ID"));
		string gameCenterId = string.Empty;
		requestJson._set("gameCenterId",json._string(gameCenterId));
		requestJson._set("deviceType",json._string(SystemInfo.deviceModel));
		string osVersion = SystemInfo.operatingSystem;
		string ov = osVersion.Trim();
		// osVersion defaults to empty and holds the trimmed operating system string only on iPhone
		// players.
		requestJson._set("osVersion", string.Empty);
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			requestJson._set("osVersion", json._string(ov));
		}
		json bodyParams = json._object();
		// The state travels as a string inside bodyParams with its double quotes
		// backslash-escaped, while the hash below uses the unescaped text.
		string jsonString = gameState.stringify();
		string requestData = jsonString.Replace("\"","\\\"");
		
		bodyParams._set("gameState", json._string(requestData));

		
		// requestHash is the SHA-1 of the unescaped state JSON with the send time appended, and
		// requestTime carries that same time text.
		string sendTime = Utility.GetTime().ToString();
		string jsoninput = jsonString + sendTime;
		string requestHash = Utility.SHA1_Sum(jsoninput);
		requestJson._set("requestTime",sendTime);
		requestJson._set("requestHash",requestHash);
		requestJson._set("bodyParams",bodyParams);
		string param = "{\"method\":\"saveGameStats\",\"gameType\":\"" + Utility.GetGameType() + "\",\"deviceId\":" + deviceId + "} ";
		string postData = requestJson.stringify();				
		
		StartCoroutine(FetchPostRoutine(url, postData));
	}		
	
	/// <summary>
	/// Posts a saved state. On status 2000 it writes the current hardware id to dId, and when data
	/// holds a serverTime that is neither empty nor {}, it stores that time under SAVE_STATE_TIME.
	/// A failed save is only logged and leaves both values unchanged.
	/// </summary>
	public virtual IEnumerator FetchPostRoutine (string url, string postData)
	{		
		if (Constants.DEBUG)
		{
			Debug.Log("Inside FetchRoutine...");
		}			
		
		UTF8Encoding encoding = new UTF8Encoding();
		WWWForm form = new WWWForm();
		
		Dictionary<string, string> postHeader = form.headers;
		postHeader["Content-Type"] = "text/json";
		
		WWW www = new WWW(url, encoding.GetBytes(postData), postHeader);
		yield return www;		
		string responseData = string.Empty;
		int responseCode = 0;
		
		if (www.error != null)
		{
			if (Constants.DEBUG)
			{
				Debug.Log("Error uploading data: " + www.error);
			}				
		}
		else
		{
			responseData = www.text;
			Debug.Log("save Game response: " + responseData);
			SimpleJSON.JSONNode parsedObj = SimpleJSON.JSON.Parse(responseData);			
			responseCode = parsedObj["status"].AsInt;
			if (responseCode == 2000)
			{
				PlayerPrefs.SetString("dId", Utility.GetDeviceId());
				PlayerPrefs.Save();
		
				SimpleJSON.JSONNode data = parsedObj["data"].AsObject;
				
				if(( ! string.Empty.Equals(data.ToString()) ) && ! "{}".Equals(data.ToString()))
				{
					string dateString = data["serverTime"].Value;
					if(( ! string.Empty.Equals(dateString) ) && ! "{}".Equals(dateString))
					{
						PlayerPrefs.SetString(Constants.SAVE_STATE_TIME, dateString);
						PlayerPrefs.Save();
					}
				}
				
				if(Constants.DEBUG)
				{
					Debug.Log("POST-responseData:" + responseData);
				}
			}
			else
			{
				if(Constants.DEBUG)
				{
					Debug.Log("Error while uploading Game State on SERVER!");
				}
			}
		}
	}
	//gets the game configurations by sending data specific to the game and device to the server 
	public virtual void GetGameConfigRequest()
	{
		if (Constants.DEBUG)
		{
			Debug.Log("Network- GetGameConfigRequest");
		}
		
		string url = Constants.BASE_URL + "/state";
		string param = null;
		
		// When the two package-name constants compared here are equal, skin 4 is sent, otherwise
		// skin 3; gameId is sent empty either way.
		if(Constants.ANDROID_PACKAGE_NAME == Constants.AMAZON_PACKAGE_NAME)
		{
			param = "{\"method\":\"getConfigs\",\"gameId\":\"\",\"gameType\":\"" + Utility.GetGameType() + "\",\"skin\":4}";		
		}
		else
		{
			param = "{\"method\":\"getConfigs\",\"gameId\":\"\",\"gameType\":\"" + Utility.GetGameType() + "\",\"skin\":3}";		
			
		}
		

		StartCoroutine(FetchGetConfigRoutine(url, param));
	}
	
	//the  routine that fetches game configuration from server
	public virtual IEnumerator FetchGetConfigRoutine(string url,string param)
	{		
		if (Constants.DEBUG)
		{
			Debug.Log("Inside FetchRoutine...");
		}
			
		// Progress rises by 3 before the request and by 3 more on status 2000; unlike in the state
		// and metadata routines, this second share does not depend on isLoadingActive.
		UpdateLoading.workDone += 3; 
		UTF8Encoding encoding = new UTF8Encoding();
		WWWForm form = new WWWForm();
		
		Dictionary<string, string> postHeader = form.headers;
		postHeader["Content-Type"] = "text/json";
		
		
		WWW www = new WWW(url, encoding.GetBytes(param), postHeader);
		yield return www;
		string responseData = string.Empty;
		int responseCode = 0;
		
		if (www.error != null)
		{
			if (Constants.DEBUG)
			{
				Debug.Log("Error fetching data: " + www.error);
			}
				
		}
		else
		{
			responseData = www.text;
			SimpleJSON.JSONNode parsedObj = SimpleJSON.JSON.Parse(responseData);
				
			responseCode = parsedObj["status"].AsInt;
				
			if (responseCode == 2000)
			{
				UpdateLoading.workDone += 3;
				SimpleJSON.JSONNode rateAppJson = SimpleJSON.JSON.Parse("{}");
					
					// Any exception while reading the config goes to the catch, which fetches
					// metadata when the network is reachable and otherwise reports that it is not
					// responding.
					try
					{
						SimpleJSON.JSONNode dataJson = parsedObj["data"].AsObject;	
						// UpdateParams and rateApp arrive as JSON text inside string values, so
						// each is parsed a second time.
						string updateParamsString = dataJson["UpdateParams"].Value;
						SimpleJSON.JSONNode updateJson = SimpleJSON.JSON.Parse(updateParamsString);
						
						string buildVersion = updateJson["buildVersion"].Value;
						
						int forceUpdate = updateJson["forceUpdate"].AsInt;
						int showDialog = updateJson["showUpdateDialog"].AsInt;
						string rateAppParamsString = dataJson["rateApp"].Value;						
						string URL = string.Empty;
						
						// rateAppJson stays an empty object when rateApp is empty or "{}", so the
						// rate link below is empty.
						if(!string.Empty.Equals(rateAppParamsString) && !"{}".Equals(rateAppParamsString))
						{
							rateAppJson = SimpleJSON.JSON.Parse(rateAppParamsString);							
						}
						
						// The rate link depends on device and game type. On iPhone and iPad only
						// the one listed game type gets appLink or appLinkHD. On Android the two
						// listed types get appLink and any other type gets appLinkHD. Other
						// devices leave the link empty.
						if(Utility.GetDeviceType() == Constants.IPHONE)
						{
							if("bakerydozer".Equals(Utility.GetGameType()))
								URL = Utility.VerifyJSONValue(rateAppJson["appLink"].Value, 1);
						}
						else if(Utility.GetDeviceType() == Constants.IPAD)
						{
							if("bakerydozerhd".Equals(Utility.GetGameType()))
								URL = Utility.VerifyJSONValue(rateAppJson["appLinkHD"].Value, 1);
						}
						else if(Utility.GetDeviceType() == Constants.ANDROID)
						{
							if(Utility.GetGameType() == "bakerydozer" || Utility.GetGameType() == "bakerydozerk")
								URL = Utility.VerifyJSONValue(rateAppJson["appLink"].Value, 1);
							else
								URL = Utility.VerifyJSONValue(rateAppJson["appLinkHD"].Value, 1);
						}
						
						// The update check runs only when showUpdateDialog is 1, and it receives
						// the build version, the force flag and the link.
						if(showDialog == 1)
						{
							Utility.CheckForUpdate(buildVersion, forceUpdate, URL);
							
						}
						
						int serverMetaDataVersion = dataJson["metaDataVersionNo"].AsInt;
						
						// serverTime is read as an int and widened to long; zero or negative
						// values are replaced by the base value, which gives a delta of 0.
						long serverTime = dataJson["serverTime"].AsInt;
						
						// The base is 8 hours past the Unix epoch, which is 28800 seconds.
						// Example: serverTime 28900 gives deltaServerTime 100, and serverTime 0
						// becomes 28800 and gives 0.
						System.DateTime epochStart = new System.DateTime(1970, 1, 1, 8, 0, 0 ,DateTimeKind.Utc);
						long epochTicks = (long)(epochStart - new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
						
						if(serverTime <= 0)
						{
							serverTime = epochTicks;
						}
						
						long deltaTime = serverTime - epochTicks;
						// The epoch is counted in Unix seconds, as serverTime is.
						GameStateController.deltaServerTime = (int)deltaTime;
						
						// Metadata is refetched when the server version is newer than the stored
						// one, or when no metadata was saved yet (a failed first fetch: the version
						// is stored before it).
						if(PlayerPrefs.HasKey("metaDataVersionNo"))
						{
							int localMetaDataVersion = PlayerPrefs.GetInt("metaDataVersionNo");
							if(localMetaDataVersion < serverMetaDataVersion || !File.Exists(Utility.GetDocumentPath("metadata.txt")))
							{
								GetGameMetaDataRequest();
							}
							else
							{
								loadingSceneScript.SetMetaData();
							}
						}
						else
						{
							PlayerPrefs.SetInt("metaDataVersionNo", serverMetaDataVersion);
							
							if(Application.internetReachability != NetworkReachability.NotReachable)
							{
								GetGameMetaDataRequest();
							}
							else
							{
								loadingSceneScript.LoadGameNetworkNotResponding();
							}
						}
				}catch(System.Exception){
					
					if(Application.internetReachability != NetworkReachability.NotReachable)
					{
						GetGameMetaDataRequest();
					}
					else
					{
						loadingSceneScript.LoadGameNetworkNotResponding();
					}
				}
				if(Constants.DEBUG)
				{
					Debug.Log("GET-responseData:" + responseData);
				}
					
				// The raw config reply is saved after the branch above, even when the try block
				// threw.
				Utility.SaveConfigLocally(responseData);
			}
			else
			{
				if (Constants.DEBUG)
				{
					Debug.Log("Invalid Config JSON Sent by SERVER!");
				}
					
			}
		}
	}	
	
	//gets the metadata related to the game based on the socialidand game specific configuration
	public virtual void GetGameMetaDataRequest()
	{
		if (Constants.DEBUG)
		{
			Debug.Log("Network- GetGameMetaDataRequest");
		}
		
		// Metadata has its own /meta endpoint; the body sends deviceId from Start with fixed skin,
		// level and userType values.
		string url = Constants.BASE_URL + "/meta";
		string param = "{\"method\":\"getMetadata\",\"gameId\":\"\",\"deviceId\":\"" + deviceId + "\",\"socialId\":\"\",\"gameType\":\"" + Utility.GetGameType() + "\",\"skin\":1,\"level\":1, \"userType\":1}";
		
		StartCoroutine(FetchGetMetaDataRoutine(url, param));		
	}
	
	//the coroutine for fetching game metadata from the server
	public virtual IEnumerator FetchGetMetaDataRoutine(string url,string param)
	{		
		if (Constants.DEBUG)
		{
			Debug.Log("Inside FetchRoutine...");
		}
			
		UpdateLoading.workDone += 3; 
		UTF8Encoding encoding = new UTF8Encoding();
		WWWForm form = new WWWForm();
		
		Dictionary<string, string> postHeader = form.headers;
		postHeader["Content-Type"] = "text/json";
		
		WWW www = new WWW(url, encoding.GetBytes(param), postHeader);
		yield return www;
		string responseData = string.Empty;
		int responseCode = 0;
		
		if (www.error != null)
		{
			if (Constants.DEBUG)
			{
				Debug.Log("Error fetching data: " + www.error);
			}
				
		}
		else
		{
			responseData = www.text;
			
			SimpleJSON.JSONNode parsedObj = SimpleJSON.JSON.Parse(responseData);
			
			responseCode = parsedObj["status"].AsInt;
			// Only a status 2000 reply continues the load, by saving the metadata and then
			// requesting game state; an error or any other status ends the chain here and starts
			// nothing more.
			if (responseCode == 2000)
			{
				if(PlayerPrefs.GetInt("isLoadingActive") == 1)
				{
				UpdateLoading.workDone += 3;
				}
				if(Constants.DEBUG)
				{
					Debug.Log("GET-responseData:" + responseData);
				}
					
				Utility.SaveMetaDataLocally(responseData);
				GetGameStateRequest();		
			}
			else
			{
				if (Constants.DEBUG)
				{
					Debug.Log("Invalid Config JSON Sent by SERVER!");
				}		
			}
		}
	}	
	#region IAP Verification
	public virtual void VerifyInAppPurchaseRequest(int transaction)
	{
		
	}
		
	// The transaction holds the product id, the transaction id and the Base64 receipt, in that
	// order, as EventScheduler builds it.
	public virtual void VerifyInAppPurchaseRequest(UnityScript.Lang.Array transaction)
	{
		if (Constants.DEBUG)
		{
			Debug.Log("Network- VerifyInAppPurchaseRequest");
		}
		
		string url = Constants.BASE_URL + "/state";
		// Entries 0, 1 and 2 of the transaction become inAppIdentifier, transactionId and receipt.
		string param = "{\"method\":\"verifyInAppPurchase\",\"inAppIdentifier\":\"" + transaction[0] + "\",\"transactionId\":\"" + transaction[1] + "\",\"receipt\":\"" + transaction[2] + "\",\"gameType\":\"" + Utility.GetGameType() + "\"}";
		StartCoroutine(FetchVerifyInAppRoutine(url, param));
	}
	
	/// <summary>
	/// Handles the verification reply. On status 2000 it credits the coins the metadata lists for
	/// the product and saves the game state locally. It then drops the product from the pending
	/// transactions and asks the server to mark the receipt consumed.
	/// </summary>
	public virtual IEnumerator FetchVerifyInAppRoutine(string url,string param)
	{	
		if (Constants.DEBUG)
		{
			Debug.Log("Inside FetchRoutine...");
		}
			
		UTF8Encoding encoding = new UTF8Encoding();
		WWWForm form = new WWWForm();
		
		Dictionary<string, string> postHeader = form.headers;
		postHeader["Content-Type"] = "text/json";
		
		WWW www = new WWW(url, encoding.GetBytes(param), postHeader);
		yield return www;
		string responseData = string.Empty;
		int responseCode = 0;
		
		if (www.error != null)
		{
			if (Constants.DEBUG)
			{
				Debug.Log("Error fetching data: " + www.error);
			}
				
		}
		else
		{
			responseData = www.text;
			if(Constants.DEBUG)
			{
				Debug.Log("GET-responseData: " + responseData);
			}
				
			SimpleJSON.JSONNode parsedObj = SimpleJSON.JSON.Parse(responseData);
			
			responseCode = parsedObj["status"].AsInt;
			if (responseCode == 2000)
			{
				string transactionId = string.Empty;
				string productIdentifier = string.Empty;
				
				try
				{
					SimpleJSON.JSONNode dataobj = parsedObj["data"].AsObject;
					transactionId  = dataobj["transactionId"].Value;
					productIdentifier  = dataobj["inAppIdentifier"].Value;
					
					if(Constants.DEBUG)
					{
						Debug.Log("GET-responseData:" + responseData);
					}
						
					// Coins are credited only when the reply names a product; a transactionId on
					// its own still leads to the consumed request below.
					if(productIdentifier != null && productIdentifier.Length > 0)
					{
						var coins = MetaDataController.GetMetaDataController().GetCoins(productIdentifier);
						GameStateController.GetGameStateController().IncrementCoins(coins);
						NotificationCenter.DefaultCenter().PostNotification(this, "ShowDialog");
						var msg = StringConstants.CONGRATULATIONS + coins + StringConstants.COINS_ADDITION + ";1";
						NotificationCenter.DefaultCenter().PostNotification(this, "ShowStatusDialog", msg);
						NotificationCenter.DefaultCenter().PostNotification(this, "PlayInAppSound");
					
						NotificationCenter.DefaultCenter().PostNotification(this, "InAppEvent", coins);
					
						var gameState = Utility.PrepareGameState().stringify();
					
						Utility.SaveGameLocally(gameState);
					
						// transactionHash is keyed by product identifier, and the pending list is
						// written back only while entries remain after the removal.
						Hashtable transactionHash = MetaDataController.transactionHash;
						
						if(transactionHash.Count > 0)
						{
							transactionHash.Remove(productIdentifier);
							if(transactionHash.Count > 0)
							{
								var mTransactionJson = Utility.PrepareTransactionJson();
								Utility.SaveTransactionsLocally(mTransactionJson);
							}
						}
					}
					
					// The consumed request comes after the crediting, so it is not sent if any
					// step above throws.
					if(transactionId != null && transactionId.Length > 0)
						ReceiptConsumedRequest(transactionId);
					
				}catch(System.Exception){
					
				// Any exception while reading the reply or crediting posts
				// ScheduleTimerForPendingTransactions; coins credited before the throw stay
				// credited.
				NotificationCenter.DefaultCenter().PostNotification(this, "ScheduleTimerForPendingTransactions");
					
				}
				
			}
			else
			{
				if(Constants.DEBUG)
				{
					Debug.Log("In app verification failded on server");
				}
			}
		}
    }
	/// <summary>
	/// Tells the server that a transaction's receipt was used, sending skin 2 and an empty gameId.
	/// </summary>
	public virtual void ReceiptConsumedRequest(string transactionId)
	{
		if (Constants.DEBUG)
		{
			Debug.Log("Network- ReceiptConsumed");
		}
		
		string url = Constants.BASE_URL + "/state";
		string param = "{\"method\":\"receiptConsumed\",\"gameId\":\"\", \"transactionId\":\"" + transactionId + "\",\"gameType\":\"" + Utility.GetGameType() + "\",\"skin\":2}";		
		StartCoroutine(FetchReceiptRoutine(url, param));
		
	}
	
	/// <summary>
	/// Same POST pattern, but the reply is only checked and logged; no state changes on success or
	/// failure.
	/// </summary>
	public virtual IEnumerator FetchReceiptRoutine(string url,string param)
	{	
		if (Constants.DEBUG)
		{
			Debug.Log("Inside FetchRoutine...");
		}
			
		UTF8Encoding encoding = new UTF8Encoding();
		WWWForm form = new WWWForm();
		
		Dictionary<string, string> postHeader = form.headers;
		postHeader["Content-Type"] = "text/json";
		
		WWW www = new WWW(url, encoding.GetBytes(param), postHeader);
		yield return www;
		string responseData = string.Empty;
		int responseCode = 0;
		
		if (www.error != null)
		{
			if (Constants.DEBUG)
			{
				Debug.Log("Error fetching data: " + www.error);
			}
				
		}
		else
		{
			responseData = www.text;
			
			SimpleJSON.JSONNode parsedObj = SimpleJSON.JSON.Parse(responseData);
			
			responseCode = parsedObj["status"].AsInt;
			if (responseCode == 2000)
			{
				if (Constants.DEBUG)
				{
					Debug.Log("GET-responseData:" + responseData);
				}
					
			}
			else
			{
				if (Constants.DEBUG)
				{
					Debug.Log("Receipt consumed not done by SERVER!");
				}
			}
		}
	}
		/// <summary>
		/// Requests the user's coin stats for deviceId; FetchStatsRoutine credits any coins the
		/// server holds above the local total.
		/// </summary>
		public virtual void GetStatsRequest()
	{
		if (Constants.DEBUG)
		{
			Debug.Log("Network- Stats Request");
		}
			
		
		string url = Constants.BASE_URL + "/state";
		string param = "{\"method\":\"getUserStats\",\"gameId\":\"\",\"deviceId\":\"" + deviceId + "\",\"gameType\":\"" + Utility.GetGameType() + "\",\"socialId\":\"\",\"skin\":1}";
		StartCoroutine(FetchStatsRoutine(url, param));
		
	}
	
	public virtual IEnumerator FetchStatsRoutine(string url,string param)
	{	
		if (Constants.DEBUG)
		{
			Debug.Log("Inside FetchRoutine...");
		}
			
		UTF8Encoding encoding = new UTF8Encoding();
		WWWForm form = new WWWForm();
		
		Dictionary<string, string> postHeader = form.headers;
		postHeader["Content-Type"] = "text/json";
		
		WWW www = new WWW(url, encoding.GetBytes(param), postHeader);
		yield return www;
		string responseData = string.Empty;
		int responseCode = 0;
		
		if (www.error != null)
		{
			if (Constants.DEBUG)
			{
				Debug.Log("Error fetching data: " + www.error);
			}
				
		}
		else
		{
			responseData = www.text;
			
			if(Constants.DEBUG)			
				Debug.Log ("get UserStats response: " + responseData);
			
			SimpleJSON.JSONNode parsedObj = SimpleJSON.JSON.Parse(responseData);
			
			responseCode = parsedObj["status"].AsInt;
			if (responseCode == 2000)
			{
				if (Constants.DEBUG)
				{
					Debug.Log("GET-responseData:" + responseData);
				}
				try
				{
					SimpleJSON.JSONNode dataobj = parsedObj["data"].AsObject;
					int serverCoins = dataobj["coins"].AsInt;
					int savedCoins = PlayerPrefs.GetInt("UserCoins");
					// Only a gain is applied. Example: server 150 against saved 100 gives diff 50,
					// so UserCoins becomes 150 and 50 coins are added; server 80 against 100
					// changes nothing.
					int diff = serverCoins - savedCoins;
					
					if(diff > 0)
					{
						PlayerPrefs.SetInt("UserCoins", serverCoins);
						GameStateController.GetGameStateController().IncrementCoins(diff);
						NotificationCenter.DefaultCenter().PostNotification(this, "ClosePopups");
						var msg = StringConstants.CONGRATULATIONS + diff + StringConstants.COINS_ADDITION + ";1";
						NotificationCenter.DefaultCenter().PostNotification(this, "ShowStatusDialog", msg);
												
						NotificationCenter.DefaultCenter().PostNotification(this, "FreeCoinsEvent", "Aarki" + "+" + diff);
						
						
					}
					
				}catch(System.Exception){
					// Exceptions from reading data or crediting coins are only logged, and only in
					// debug builds.
					if(Constants.DEBUG)
						Debug.Log("Exception at Aarki Get Stats Response.");
				}
				
			}
			else
			{
				if (Constants.DEBUG)
				{
					Debug.Log("Receipt consumed not done by SERVER!");
				}
			}
		}
	}
	#endregion
}
