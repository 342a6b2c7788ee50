/*
 * Holds the platform user's id and name. The getters read them from PlayerPrefs when stored and
 * otherwise return the last held value, which is empty at first.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GameCenterHandler : MonoBehaviour {

	private string userId;
	private string userName;

	public GameCenterHandler () {
		userId = string.Empty;
		userName = string.Empty;
		userId = string.Empty;
		userName = string.Empty;
	}
	
	public virtual void AuthenticateUser () {
	}

	IEnumerator callGameCenter (string callBack) {
		// Starts Social authentication with ProcessAuthentication as the callback, then returns an
		// empty enumerator, so a coroutine running this ends at once.
		Social.localUser.Authenticate (ProcessAuthentication);
		return new object[0].GetEnumerator();
	}
	

	public virtual String GetUserID () {
		if(PlayerPrefs.HasKey("game_center_user_id"))
			userId = PlayerPrefs.GetString("game_center_user_id");
		return userId;
	}
	
	public virtual String GetUserName () {
		if(PlayerPrefs.HasKey("game_center_user_name"))
			userName = PlayerPrefs.GetString("game_center_user_name");
		return userName;
	}

	void ProcessAuthentication (bool success) {
	}
}
