/*
 * Posts one GiantShake notification, with 1.0 as data, the first time the giant coin hits the
 * table, the slider or a coin during active play; SetGiantShakeFlag(false) re-arms it.
 */
using System;
using UnityEngine;

[Serializable]
public class GiantCoinEvent : MonoBehaviour {

	private bool isShaked;
	public GiantCoinEvent () {
		
	}

	public virtual void SetGiantShakeFlag (bool val) {
		isShaked = val;
	}

	void OnCollisionEnter (Collision collidingObj) {
		string collidedObjName = collidingObj.gameObject.name;
		string tag = collidingObj.gameObject.tag;
		if(!isShaked && GameStateController.isGameRunning && !HUDScript.isAnyWindowOpen) {
			if(collidedObjName == "Table" || collidedObjName == "Slider" || tag == "Coins") {
				isShaked = true;
				NotificationCenter.DefaultCenter().PostNotification (this, "GiantShake",1.0f);
			}
		}
	}
}
