/*
 * A lazily created singleton component that holds three integer settings, for ad display and extra
 * coins for paid users, each behind a virtual get/set pair. GetGameConfiguration builds it on
 * first use by adding the component to a new GameObject.
 */
using UnityEngine;
using System;

/**
 * A GameConfiguration holds attributes from the configuration table on the server.
 */
[System.Serializable]
public class GameConfiguration : MonoBehaviour {

	/////////////
	// Members //
	/////////////
	[NonSerialized]
	private static GameConfiguration gameConfiguration = null;

	[NonSerialized]
	public static String   gameType = String.Empty;
	
	private int	showChartBoost;
	private int	tapjoyAdInterval;
	private int extraCoinsForPaidUsers;
	
	public static GameConfiguration GetGameConfiguration()
	{
		// Unity's overloaded == also reports a destroyed component as null. If the GameObject is
		// destroyed, for example by a scene load, the next call builds a fresh instance whose
		// settings start at 0 again.
		if(gameConfiguration == null)
		{			
			if(Constants.DEBUG)
				Debug.Log("Creating first instance of Game Configuration");
			
			var singleton = new GameObject("Game Configuration");
			gameConfiguration = (GameConfiguration) singleton.AddComponent(typeof(GameConfiguration));
		}
		return gameConfiguration;
	}
	
	public virtual void SetTapjoyAdInterval(int tapjoyAdInterval)
	{
		this.tapjoyAdInterval = tapjoyAdInterval;
	}

	public virtual int GetTapjoyAdInterval()
	{
		return tapjoyAdInterval;
	}
	
	public virtual void SetShowChartBoost(int showChartBoost)
	{
		this.showChartBoost = showChartBoost;
	}

	public virtual int GetShowChartBoost()
	{
		return showChartBoost;
	}
	
	public virtual void SetExtraCoinsForPaidUsers(int extraCoins)
	{
		this.extraCoinsForPaidUsers = extraCoins;
	}
	
	public virtual int GetExtraCoinsForPaidUsers()
	{
		return extraCoinsForPaidUsers;
	}
}
