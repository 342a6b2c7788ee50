/*
 * Shows a "+N" coin label when PlayCoinAddAnimation is posted: the label scales up to 1.3 over
 * half a second, then one second later shrinks to almost nothing.
 */
using UnityEngine;

[System.Serializable]
public class RedemptionEffectHandeler : MonoBehaviour
{
	public UILabel coinAdd;
	public GameObject labelGameObject;
	public virtual void Start ()
	{
		NotificationCenter.DefaultCenter().AddObserver (this, "PlayCoinAddAnimation");
	}
		
	public virtual void PlayCoinAddAnimation (Notification notification)
	{	
		// The notification's data must be a boxed int, or this cast throws.
		int coinCount = (int)notification.data;
		coinAdd.text = "+" + coinCount;
		iTween.ScaleTo(labelGameObject, iTween.Hash("x", 1.3f, "y", 1.3f, "time", 0.5f));
		Invoke("AnimationTweenComplete",1f);
	}
		
	public virtual void AnimationTweenComplete ()
	{
		iTween.ScaleTo(labelGameObject, iTween.Hash("x", 0.0001f, "y", 0.0001f, "time", 0.5f));
	}

}
