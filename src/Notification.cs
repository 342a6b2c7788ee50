using UnityEngine;
using System;

/// <summary>
/// What a posted notification carries to its observers: who posted it, its name and an optional
/// value.
/// </summary>
[Serializable]
public class Notification
{
	public object sender;
	public string name;
	public object data;

	public Notification(object sender, string name, object data)
	{
		this.sender = sender;
		this.name = name;
		this.data = data;
	}
}
