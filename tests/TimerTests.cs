/*
 * Checks the timer's events against a Recorder, whose Tick notes the game time it ran at, while
 * Engine.Run moves the clock in quarter-second steps. Repeating and single events, unregistering,
 * and registering the same event twice are each covered.
 */
using UnityEngine;
using Xunit;

public class TimerTests : EngineTest
{
	TimerController Timer { get { return TimerController.GetTimerController(); } }

	[Fact]
	public void RepeatingEventFiresOncePerItsSeconds()
	{
		Recorder r = NewRecorder();
		Timer.RegisterEvent(new TimeEvent(r, "Tick", true, 2));
		Engine.Run(7, 0.25f);
		Assert.Equal(new[] { "Tick@2", "Tick@4", "Tick@6" }, r.calls);
	}

	[Fact]
	public void SingleEventFiresOnce()
	{
		Recorder r = NewRecorder();
		Timer.RegisterEvent(new TimeEvent(r, "Tick", false, 2));
		Engine.Run(7, 0.25f);
		Assert.Equal(new[] { "Tick@2" }, r.calls);
	}

	[Fact]
	public void UnregisteredEventNeverFires()
	{
		Recorder r = NewRecorder();
		TimeEvent e = new TimeEvent(r, "Tick", true, 2);
		Timer.RegisterEvent(e);
		Engine.Run(1, 0.25f);
		Timer.UnRegisterEvent(e);
		Engine.Run(6, 0.25f);
		Assert.Empty(r.calls);
	}

	[Fact]
	public void RegisteringAgainRestartsTheCount()
	{
		Recorder r = NewRecorder();
		TimeEvent e = new TimeEvent(r, "Tick", false, 2);
		Timer.RegisterEvent(e);
		Engine.Run(1.5f, 0.25f);
		// Registering the same event again at 1.5 starts its two seconds over instead of adding a
		// second firing.
		Timer.RegisterEvent(e);
		Engine.Run(5.5f, 0.25f);
		// One registration, counted from 1.5.
		Assert.Equal(new[] { "Tick@3.5" }, r.calls);
	}
}
