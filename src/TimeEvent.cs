using UnityEngine;
using System;

/// <summary>
/// A call of functionName on the target's object once seconds of game time have passed since it
/// was registered with the TimerController; a repeatable event then starts its count again.
/// </summary>
[Serializable]
public class TimeEvent
{
	public Component target;
	public string functionName;
	public bool repeatable;
	public int seconds;
	public float fireTime;

	public TimeEvent(Component target, string functionName, bool repeatable, int seconds)
	{
		this.target = target;
		this.functionName = functionName;
		this.repeatable = repeatable;
		this.seconds = seconds;
	}
}
