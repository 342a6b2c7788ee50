/*
 * Holds the rate-this-app settings as a serializable data object with public fields and get/set
 * pairs, and has no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class RateApp 
{
    public string  rateAppMessage;
    /// <summary>
    /// isEnabled is an int flag rather than a bool, and the default constructor leaves it at 0.
    /// </summary>
    public int  rateAppLevel ;
    public int  isEnabled;
    public int  timeInterval;
    /// <summary>
    /// There are four link fields, appLink and appLinkHD plus a second pair with suffix 2, each
    /// with its own get/set pair.
    /// </summary>
    public string  appLink;
    public string  appLinkHD;
    public string  appLink2;
    public string  appLinkHD2; 

	/// <summary>
	/// The defaults are empty strings, with -1 for the level and the time interval.
	/// </summary>
	public RateApp()
	{
		rateAppMessage = string.Empty;
		rateAppLevel = -1;
    	isEnabled = 0;
   		timeInterval = -1;
   		appLink = string.Empty;
    	appLinkHD = string.Empty;
    	appLink2 = string.Empty;
    	appLinkHD2 = string.Empty;
	}
	/// <summary>
	/// Copies each argument into the field of the same name.
	/// </summary>
	public RateApp( string rateAppMessage, int rateAppLevel,  int isEnabled,int timeInterval, string appLink, string appLinkHD, string appLink2, string appLinkHD2 )
	{
		this.rateAppMessage = rateAppMessage;
		this.rateAppLevel = rateAppLevel;
		this.isEnabled = isEnabled;
		this.timeInterval = timeInterval;
		this.appLink = appLink;
		this.appLinkHD = appLinkHD;
		this.appLink2 = appLink2;
		this.appLinkHD2 = appLinkHD2;
	}
	public virtual string GetRateAppMessage()
	{ 
		return rateAppMessage;
	}
	public virtual void SetRateAppMessage(string rateAppMessage)
	{
		this.rateAppMessage = rateAppMessage;
	}
	public virtual int GetRateAppLevel()
	{ 
		return rateAppLevel;
	}
	public virtual void SetRateAppLevel(int rateAppLevel)
	{
		this.rateAppLevel = rateAppLevel;
	}
	/// <summary>
	/// Returns the int flag as stored, so callers decide which values count as enabled.
	/// </summary>
	public virtual int GetEnabled()
	{
		return isEnabled;
	}
	public virtual void SetEnabled(int isEnabled)
	{ 
		this.isEnabled = isEnabled;
	}
	public virtual int GetTimeInterval()
	{
		return timeInterval;
	}
	public virtual void SetTimeInterval(int timeInterval)
	{ 
		this.timeInterval = timeInterval;
	}
	public virtual string GetAppLink()
	{
		return appLink;
	}
	public virtual void SetAppLink(string appLink)
	{
		this.appLink = appLink;
	}
	public virtual string GetAppLinkHD()
	{
		return appLinkHD;
	}
	public virtual void SetAppLinkHD(string appLinkHD)
	{
		this.appLinkHD = appLinkHD;
	}
	public virtual string GetAppLink2()
	{ 
		return appLink2;
	}
	public virtual void SetAppLink2(string appLink2)
	{ 
		this.appLink2 = appLink2;
	}
	public virtual string GetAppLinkHD2()
	{
		return appLinkHD2;
	}
	public virtual void SetAppLinkHD2(string appLinkHD2)
	{ 
		this.appLinkHD2 = appLinkHD2;
    }
}
