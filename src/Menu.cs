/*
 * Runs the settings menu. Start subscribes it to notifications, loads the music, sound and
 * push-notification flags from PlayerPrefs and shows the matching on/off sprites. The toggle
 * handlers, reached through notifications that MenuEvents posts, flip a flag, save it at once and
 * refresh its sprites; the music toggle also posts StopMusic or PlayBackgroundMusic. The info
 * handlers swap the info panel and the login button, and SendFeedback opens a prefilled mail link.
 */
using UnityEngine;

[System.Serializable]
public class Menu : MonoBehaviour {

	/////////////
	// Members //
	/////////////
    public UISprite musicBtnOn  = null;
    public UISprite musicBtnOff = null;
    public UISprite sfxBtnOn    = null;
    public UISprite sfxBtnOff   = null;
    public UISprite pushNotificationBtnOn  = null;
    public UISprite pushNotificationBtnOff = null;
    public UIImageButton fbLoginBtn   	   = null;
    public UIImageButton specialCoinBtn    = null;
    public UIPanel infoPanel               = null;

    public int music = 1;
    public int sfx = 1;
    public int pushNotification = 1;
	

	///////////////////////
	// Interface Methods //
	///////////////////////

	public virtual void Start () 
	{
		// MenuEvents posts toggleSoundSettings, toggleMusicSettings, toggleNotificationSettings,
		// SendFeedback, CloseInfo and ShowInfo from its buttons.
		NotificationCenter.DefaultCenter().AddObserver(this, "FacebookDefaults");    
        NotificationCenter.DefaultCenter().AddObserver(this, "toggleSoundSettings");
        NotificationCenter.DefaultCenter().AddObserver(this, "toggleMusicSettings");
        NotificationCenter.DefaultCenter().AddObserver(this, "toggleNotificationSettings");
        NotificationCenter.DefaultCenter().AddObserver(this, "SendFeedback");
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowOffers");
        NotificationCenter.DefaultCenter().AddObserver(this, "FacebookLogin");
        NotificationCenter.DefaultCenter().AddObserver(this, "PostOnFbWall");
        NotificationCenter.DefaultCenter().AddObserver(this, "CloseInfo");
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowInfo");

		// Keys that were never saved read as 1, so a first run starts with everything on. The UI
		// updates below must follow these reads so the sprites match.
		music = PlayerPrefs.GetInt(Constants.MUSIC,1);
		sfx = PlayerPrefs.GetInt(Constants.SOUND,1);
		pushNotification = PlayerPrefs.GetInt(Constants.PUSH_NOTIFICATION,1);
		
		updateMusicUI();
		updatePushNotificationUI();
		updateSFXUI();
	}

    /// <summary>
    /// Writes the three preferences only. The music, sfx and pushNotification fields and the
    /// sprites are left unchanged, so they can differ from PlayerPrefs until the next Start.
    /// </summary>
    public virtual void saveSettings(int sound, int music, int notifications)
    {
        PlayerPrefs.SetInt(Constants.SOUND,sound);
        PlayerPrefs.SetInt(Constants.MUSIC,music);
        PlayerPrefs.SetInt(Constants.PUSH_NOTIFICATION,notifications);
    }

	public virtual void toggleSoundSettings()
	{
		// 1 - sfx swaps 1 and 0; the UI methods treat any value other than 1 as off.
		sfx = 1 - sfx;
		PlayerPrefs.SetInt(Constants.SOUND,sfx);
		updateSFXUI();
	}
	
	public virtual void toggleMusicSettings()
	{
		music = 1 - music;
		PlayerPrefs.SetInt(Constants.MUSIC,music);
		updateMusicUI();
		// After a flip from 0 or 1, exactly one of these notifications is posted; a stored value
		// outside 0 and 1 posts neither.
		if(music == 0)
			NotificationCenter.DefaultCenter().PostNotification(this,"StopMusic");
		else if(music == 1)
			NotificationCenter.DefaultCenter().PostNotification(this,"PlayBackgroundMusic");
	}

	public virtual void toggleNotificationSettings()
	{
		pushNotification = 1 - pushNotification;
		PlayerPrefs.SetInt(Constants.PUSH_NOTIFICATION,pushNotification);
		updatePushNotificationUI();
	}
	
    public virtual void updateSFXUI()
    {
        // Exactly one of the two sprites ends up active; both sprite fields must be assigned or
        // this throws NullReferenceException.
        if(sfx == 1)
        {
            sfxBtnOn.gameObject.SetActive(true);
            sfxBtnOff.gameObject.SetActive(false);
        }
        else
        {
            sfxBtnOn.gameObject.SetActive(false);
            sfxBtnOff.gameObject.SetActive(true);
        }
    }

    public virtual void updateMusicUI()
    {
        if(music == 1)
        {
            musicBtnOn.gameObject.SetActive(true);
            musicBtnOff.gameObject.SetActive(false);
        }
        else
        {
            musicBtnOn.gameObject.SetActive(false);
            musicBtnOff.gameObject.SetActive(true);
        }
    }
	
	public virtual void updatePushNotificationUI()
	{
		if(pushNotification == 1)
		{
			pushNotificationBtnOn.gameObject.SetActive(true);
			pushNotificationBtnOff.gameObject.SetActive(false);
		}
		else
		{
			pushNotificationBtnOn.gameObject.SetActive(false);
			pushNotificationBtnOff.gameObject.SetActive(true);
		}
	}

	// Show info

	public virtual void CloseInfo()
	{
		fbLoginBtn.gameObject.SetActive(true);
		infoPanel.gameObject.SetActive(false);
		// FacebookDefaults runs last, so the login button activated above ends up inactive and the
		// special coin button moves to x = 0.
		FacebookDefaults();
	}

	public virtual void ShowInfo()
	{
		infoPanel.gameObject.SetActive(true);
		fbLoginBtn.gameObject.SetActive(false);
	}

	public virtual void ShowOffers()
	{
	}
	
	public virtual void FacebookLogin()
	{
	}
	
	public virtual void FacebookDefaults()
	{
		fbLoginBtn.gameObject.SetActive(false);
		// localPosition is a struct copy, so x is changed on the copy and written back; y and z
		// keep their values.
		Vector3 newPos = specialCoinBtn.transform.localPosition;
		newPos.x = 0;
		specialCoinBtn.transform.localPosition = newPos;
    }
	
	/// <summary>
	/// The pieces are already percent-encoded for a mailto link: %0A is a newline, %20 a space and
	/// %3A a colon. Any new text added here must be encoded the same way, as the OS version is.
	/// </summary>
	public virtual void SendFeedback()
	{
		var osVersion = "%0AOS%20Version%3A%20"+System.Uri.EscapeDataString(SystemInfo.operatingSystem.Trim());
		// PlayerPrefs.GetString returns an empty string when dId was never saved, which leaves the
		// ID line blank.
		var deviceId = "%0ADevice%20ID%3A%20"+PlayerPrefs.GetString("dId");
		var deviceType = "%0ADevice%20Type%3A%20";
		var subject = "Donut%20Dozer%20%7C%20Feedback";
		
		var type = Utility.GetDeviceType();
		
		// Any type that is neither Constants.ANDROID nor Constants.IPAD is reported as
		// iPhone/iPod.
		if(type == Constants.ANDROID)
			deviceType += "Android";
		else if(type == Constants.IPAD)
			deviceType += "iPad";
		else
			deviceType += "iPhone/iPod";
		
		
		var link = "mailto:support@studio.example?subject="+subject+"&body=%0A%0A%0A%0A%0APlease%20don%27t%20delete%20below%3A"+deviceId+deviceType+osVersion;

		UnityEngine.Application.OpenURL(link);
	}
}
