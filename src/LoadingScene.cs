using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Sits beside NetworkHandler in the loading scene. It starts the config request, and opens the
/// game scene once config, metadata and game are saved, or once the loading bar's work is done,
/// unless an update prompt holds Constants.LoadLevel false.
/// </summary>
[Serializable]
public class LoadingScene : MonoBehaviour
{
	[NonSerialized]
	public static bool isConfigLoaded = false;
	[NonSerialized]
	public static bool isMetaDataLoaded = false;
	[NonSerialized]
	public static bool isGameLoaded = false;

	private NetworkHandler networkHandler;
	private float totalWork = 100f;

	public virtual void Start()
	{
		PlayerPrefs.SetInt("isLoadingActive", 1);
		PlayerPrefs.Save();
		// GameDataLoading reads the pending purchases file, which only a purchase writes, so a
		// first launch starts it empty.
		string inappPath = Utility.GetDocumentPath("inapp.txt");
		if(!File.Exists(inappPath))
			File.WriteAllText(inappPath, string.Empty);
		NotificationCenter.DefaultCenter().AddObserver(this, "LoadGameScene");
		networkHandler = (NetworkHandler)gameObject.GetComponent("NetworkHandler");
		if(Application.internetReachability != NetworkReachability.NotReachable)
			networkHandler.GetGameConfigRequest();
		else
			LoadGameNetworkNotResponding();
	}

	/// <summary>
	/// The stored metadata is already current: it counts as loaded and the game state is asked for,
	/// as the metadata routine does after saving.
	/// </summary>
	public virtual void SetMetaData()
	{
		isMetaDataLoaded = true;
		networkHandler.GetGameStateRequest();
	}

	/// <summary>
	/// Without the server the game goes on with the files saved by an earlier launch.
	/// </summary>
	public virtual void LoadGameNetworkNotResponding()
	{
		isConfigLoaded = true;
		isMetaDataLoaded = true;
		isGameLoaded = true;
	}

	public virtual void Update()
	{
		bool allLoaded = isConfigLoaded && isMetaDataLoaded && isGameLoaded;
		if((allLoaded || UpdateLoading.workDone >= totalWork) && Constants.LoadLevel)
			LoadGameScene();
	}

	public virtual void LoadGameScene()
	{
		PlayerPrefs.SetInt("isLoadingActive", 0);
		PlayerPrefs.Save();
		Application.LoadLevel("Game");
	}
}
