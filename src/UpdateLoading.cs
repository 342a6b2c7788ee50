/*
 * Drives a loading screen whose progress grows with time alone. A repeating timer event with a
 * 1-second offset adds 3 to the static workDone, and Update shows workDone out of 100 on the bar
 * and label each frame, capped at 95%.
 */
using UnityEngine;

[System.Serializable]
public class UpdateLoading : MonoBehaviour {

	/////////////
	// Members //
	/////////////

	public UISprite loadingGeneral = null;
	public UISprite loadingIphone5 = null;
	public UISprite loadingIpad = null;
	public UIFilledSprite loadingBar = null;
	public UILabel label = null;

	/// <summary>
	/// Being static and public, it is shared by every instance and keeps its value across scene
	/// loads; this class never resets it.
	/// </summary>
	[System.NonSerialized]
	public static float workDone = 0f;

	private TimerController timerController;

	private float totalWork = 100f;

	///////////////////////
	// Interface Methods //
	///////////////////////
	
	public virtual void Start () 
	{
		timerController = TimerController.GetTimerController();
		NotificationCenter.DefaultCenter().AddObserver(this, "UpdateImage");
		UpdateImage();
		// TimeEvent(Component,functionName,repeatable,seconds_offset)
		timerController.RegisterEvent(new TimeEvent(this, "updateLoadingProgress", true, 1));
	}

	public virtual void UpdateImage()
	{
		loadingIpad.gameObject.SetActive(false);
		loadingIphone5.gameObject.SetActive(false);
		loadingGeneral.gameObject.SetActive(true);
	}

	public virtual void Update()
	{
		float progress = workDone/totalWork;
		// After 32 ticks from 0, workDone is 96 and progress would be 0.96, but the bar shows 0.95
		// and the label 95%.
		if(progress > 0.95f)
			progress = 0.95f;
		float progressPercent = progress*100;
		label.text = ""+progressPercent+"%";
		loadingBar.fillAmount = progress;
	}
	
	public virtual void updateLoadingProgress()
	{
		workDone += 3;
	}
}
