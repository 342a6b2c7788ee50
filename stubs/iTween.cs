// Stand-in for the iTween animation library. There are no animations here: a tween ends at once,
// MoveTo and ScaleTo at the end values they were given, PunchScale and ShakePosition where they began.
using System;
using System.Collections;
using UnityEngine;

public static class iTween
{
	public enum EaseType { easeOutElastic }

	/// <summary>Pairs of name and value, as the scripts pass them.</summary>
	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>Sets each axis given ("x", "y", "z"); "islocal" true moves the local position.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
		Vector3 p = local ? target.transform.localPosition : target.transform.position;
		p = EndValue(p, args);
		if (local) target.transform.localPosition = p; else target.transform.position = p;
	}

	/// <summary>Sets each axis given ("x", "y", "z") of the local scale.</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		target.transform.localScale = EndValue(target.transform.localScale, args);
	}

	public static void PunchScale(GameObject target, Hashtable args) { }

	public static void ShakePosition(GameObject target, Vector3 amount, float time) { }

	static Vector3 EndValue(Vector3 v, Hashtable args)
	{
		if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}
}
