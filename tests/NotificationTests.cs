/*
 * These tests post through NotificationCenter.DefaultCenter and check, with EngineTest's Recorder,
 * that the observer's method named by each notification runs. They cover a method that takes the
 * notification, one without parameters, a coroutine over frames, and an observer destroyed before
 * the post.
 */
using UnityEngine;
using Xunit;

public class NotificationTests : EngineTest
{
	NotificationCenter Center { get { return NotificationCenter.DefaultCenter(); } }

	[Fact]
	public void PostReachesTheObserversMethodWithTheNotification()
	{
		Recorder r = NewRecorder();
		object sender = new object();
		Center.AddObserver(r, "Ping");
		Center.PostNotification(sender, "Ping", 42);

		Notification n = Assert.Single(r.notes);
		Assert.Same(sender, n.sender);
		Assert.Equal("Ping", n.name);
		Assert.Equal(42, n.data);
	}

	[Fact]
	public void PostCallsAMethodWithoutParameters()
	{
		Recorder r = NewRecorder();
		Center.AddObserver(r, "Bare");
		Center.PostNotification(this, "Bare");
		Assert.Equal(new[] { "Bare" }, r.calls);
	}

	[Fact]
	public void PostRunsAnEnumeratorMethodAsACoroutineOverFrames()
	{
		Recorder r = NewRecorder();
		Center.AddObserver(r, "Slow");
		Center.PostNotification(this, "Slow");
		// The enumerator runs only up to its first yield when the post is made.
		Assert.Equal(new[] { "Slow:start" }, r.calls);

		// 0.75 s in 0.25 s frames is not enough for the coroutine to finish; 0.5 s more finishes
		// it.
		Engine.Run(0.75f, 0.25f);
		Assert.Equal(new[] { "Slow:start" }, r.calls);
		Engine.Run(0.5f, 0.25f);
		Assert.Equal(new[] { "Slow:start", "Slow:end@1" }, r.calls);
	}

	[Fact]
	public void PostSkipsADestroyedObserver()
	{
		Recorder gone = NewRecorder("gone"), kept = NewRecorder("kept");
		Center.AddObserver(gone, "Ping");
		Center.AddObserver(kept, "Ping");
		// Destroyed before the post, so only the kept observer records the call.
		Object.Destroy(gone.gameObject);

		Center.PostNotification(this, "Ping");
		Assert.Empty(gone.calls);
		Assert.Equal(new[] { "Ping" }, kept.calls);
	}
}
