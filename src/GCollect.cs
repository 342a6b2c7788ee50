/*
 * Calls System.GC.Collect every 10 seconds, beginning 30 seconds after Start, through
 * InvokeRepeating naming Test.
 */
using System;
using UnityEngine;


[Serializable]
public class GCollect : MonoBehaviour
{
	// garbage collector
	public GCollect()
	{}
	
	public virtual void Start()
	{
		InvokeRepeating("Test", 30f, 10f);
	}

	public virtual void Test()
	{
		System.GC.Collect();
	}
	
	public virtual void Main()
	{}
}
