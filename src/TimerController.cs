using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// This is a lazily created singleton, like MetaDataController. Each frame it sends the due
/// events' messages; a repeatable event is counted again and any other is dropped.
/// </summary>
[Serializable]
public class TimerController : MonoBehaviour
{
	[NonSerialized]
	private static TimerController timerController = null;
	private List<TimeEvent> events = new List<TimeEvent>();

	public static TimerController GetTimerController()
	{
		if(timerController == null)
		{
			if(Constants.DEBUG)
				Debug.Log("Creating first instance of TimerController");

			GameObject singleton = new GameObject("Timer Controller");

			timerController = (TimerController) singleton.AddComponent(typeof(TimerController));
		}
		return timerController;
	}

	/// <summary>
	/// Registering an event again leaves one registration, counted from now.
	/// </summary>
	public virtual void RegisterEvent(TimeEvent timeEvent)
	{
		events.Remove(timeEvent);
		timeEvent.fireTime = Time.time + timeEvent.seconds;
		events.Add(timeEvent);
	}

	public virtual void UnRegisterEvent(TimeEvent timeEvent)
	{
		events.Remove(timeEvent);
	}

	public virtual void Update()
	{
		foreach(TimeEvent timeEvent in events.ToArray())
		{
			if(!events.Contains(timeEvent) || Time.time < timeEvent.fireTime)
				continue;
			if(timeEvent.repeatable)
				timeEvent.fireTime = Time.time + timeEvent.seconds;
			else
				events.Remove(timeEvent);
			if(timeEvent.target != null)
				timeEvent.target.SendMessage(timeEvent.functionName);
		}
	}
}
