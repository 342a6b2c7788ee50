/*
 * On click, posts the HideLevelUp notification that Levelup handles.
 */
using UnityEngine;
[System.Serializable]
public class LevelupEvents : MonoBehaviour 
{
    public virtual void OnClick () 
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "HideLevelUp");
	}
}
