/*
 * A click posts HideDailyMessage, which DailyMessageScript observes through NotificationCenter.
 */
using UnityEngine;

[System.Serializable]
public class DailyMessageEvents : MonoBehaviour
{ 
	public virtual void OnClick()
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "HideDailyMessage");
	}
	
}
