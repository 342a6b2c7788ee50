using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Posting sends the message named like the notification, with the Notification as its argument,
/// to every object that observes that name and still exists. Observers need not be active.
/// </summary>
[Serializable]
public class NotificationCenter
{
	private static NotificationCenter defaultCenter = null;
	private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter()
	{
		if(defaultCenter == null)
			defaultCenter = new NotificationCenter();
		return defaultCenter;
	}

	public virtual void AddObserver(object observer, string name)
	{
		if(!observers.ContainsKey(name))
			observers[name] = new List<Component>();
		if(!observers[name].Contains((Component)observer))
			observers[name].Add((Component)observer);
	}

	public virtual void PostNotification(object sender, string name)
	{
		PostNotification(sender, name, null);
	}

	public virtual void PostNotification(object sender, string name, object data)
	{
		if(!observers.ContainsKey(name))
			return;
		Notification notification = new Notification(sender, name, data);
		List<Component> observerList = observers[name];
		// Destroyed observers are dropped; an object with several observing scripts gets the
		// message once, as SendMessage already reaches each of its scripts.
		observerList.RemoveAll(observer => observer == null);
		List<GameObject> notified = new List<GameObject>();
		foreach(Component observer in observerList.ToArray())
		{
			if(observer == null || notified.Contains(observer.gameObject))
				continue;
			notified.Add(observer.gameObject);
			observer.gameObject.SendMessage(name, notification);
		}
	}
}
