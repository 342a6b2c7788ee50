/*
 * Routes a tap on a menu button to a notification chosen only by the GameObject's name, so
 * renaming a button in the scene disconnects it. OnClick just forwards to OnTap.
 */
using UnityEngine;

[System.Serializable]
public class MenuEvents : MonoBehaviour 
{	
	public virtual void OnClick()
	{
		OnTap();
	}

	public virtual void OnTap()
	{
		var gameObjectName = this.transform.gameObject.name;
		var notificationCenter = NotificationCenter.DefaultCenter();

		// Names are compared exactly and case-sensitively; a name that matches no branch posts
		// nothing.
		if(gameObjectName == "close-btn")
		{
			notificationCenter.PostNotification(this,"ClosePopups");
		}
		else if(gameObjectName == "support")
		{
			// Popups are closed before SendFeedback opens the mail link.
			notificationCenter.PostNotification(this,"ClosePopups");
			notificationCenter.PostNotification(this,"SendFeedback");
		}
		else if(gameObjectName == "backBtn")
		{
			notificationCenter.PostNotification(this,"CloseInfo");
		}
		else if(gameObjectName == "BtnMusic")
		{
			notificationCenter.PostNotification(this,"toggleMusicSettings");
		}
		else if(gameObjectName == "BtnPN")
		{
			notificationCenter.PostNotification(this,"toggleNotificationSettings");
		}
		else if(gameObjectName == "BtnSFX")
		{
			notificationCenter.PostNotification(this,"toggleSoundSettings");
		}
		else if(gameObjectName == "BtnSpecialCoinInfo")
		{
			notificationCenter.PostNotification(this,"ShowInfo");
		}
		else if(gameObjectName=="BtnFB")
		{
		}
	}
}
