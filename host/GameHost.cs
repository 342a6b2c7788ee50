// The start's command loop: runs frames only while a command asks for them and turns each typed
// command into the input, click or message that Unity would deliver.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public class GameHost
{
	/// <summary>
	/// Seconds of game time per frame; tap, click, key, shake and swipe each run one frame of this
	/// length, and wait runs frames of this length.
	/// </summary>
	public const float Step = 0.05f;
	public bool Quit { get { return Engine.QuitRequested; } }

	public GameHost(string server, string dataFolder)
	{
		// The engine is reset before the base URL and data path are set, and both scenes are
		// registered before LoadScene names one of them.
		Engine.Reset();
		Constants.BASE_URL = server.TrimEnd('/');
		Application.persistentDataPath = System.IO.Path.GetFullPath(dataFolder);
		Engine.RegisterScene("Loading", Scenes.Loading);
		Engine.RegisterScene("Game", Scenes.Game);
		Engine.LoadScene("Loading");
	}

	public static string PathOf(GameObject go)
	{
		// Builds the path from the root down by recursing through parents; an "Anchor" under "UI
		// Root" gives "UI Root/Anchor".
		return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
	}

	static GameObject Find(string path, bool activeOnly)
	{
		// Matches the whole path or a trailing part of it: "Anchor/HUD" finds "UI
		// Root/Anchor/HUD". The leading "/" keeps "HUD" from matching "MyHUD". When several
		// objects match, the first in Engine.Objects wins. With activeOnly false, inactive objects
		// match too.
		return Engine.Objects.FirstOrDefault(o => (!activeOnly || o.activeInHierarchy)
			&& (PathOf(o) == path || PathOf(o).EndsWith("/" + path)));
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same on any machine locale.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>Carries out one command line and returns what it prints.</summary>
	public string Command(string line)
	{
		// Empty entries are dropped, so "tap  10 20" with two spaces still yields three words.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		switch (words[0])
		{
			case "wait": Engine.Run(Number(words[1]), Step); break;
			case "tap":
				// Input is set before the frame runs, so scripts reading it during that frame see
				// the tap.
				Input.fire1 = true;
				Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
				Engine.Frame(Step);
				break;
			case "click":
				// One frame runs before the search, so objects activated during that frame can be
				// found.
				Engine.Frame(Step);
				GameObject button = Find(words[1], true);
				if (button == null) return "no active object " + words[1] + "\n";
				button.SendMessage("OnClick");
				break;
			// The count is optional and defaults to one item: "fall basket 3" drops the three
			// frontmost items.
			case "fall": return Fall(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
			case "key": Input.keyUp = words[1]; Engine.Frame(Step); break;
			case "shake": Input.acceleration = new Vector3(0, 3, 0); Engine.Frame(Step); break;
			case "swipe":
				Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(Number(words[1]), 0) } };
				Engine.Frame(Step);
				break;
			case "pause":
			case "resume":
				// Every object gets the message, with true for pause and false for resume.
				foreach (GameObject go in Engine.Objects) go.SendMessage("OnApplicationPause", words[0] == "pause");
				break;
			case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
			case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
			case "send":
				// An active match is preferred, and an inactive one is the fallback. Words after
				// the message name are joined with single spaces into one string argument.
				GameObject target = Find(words[1], true) ?? Find(words[1], false);
				if (target == null) return "no object " + words[1] + "\n";
				if (words.Length > 3) target.SendMessage(words[2], string.Join(" ", words.Skip(3)));
				else target.SendMessage(words[2]);
				break;
			case "screen": return Screen();
			case "quit": Engine.QuitRequested = true; break;
			default: return "unknown command " + words[0] + "\n";
		}
		return "";
	}

	static GameObject[] TableItems()
	{
		// Only active objects tagged Coins, SpecialCoins or Prizes count as table items.
		return Engine.Objects.Where(o => o.activeInHierarchy && (o.tag == "Coins" || o.tag == "SpecialCoins" || o.tag == "Prizes")).ToArray();
	}

	/// <summary>The items nearest the front enter the trigger: its scripts hear of it first.</summary>
	static string Fall(string triggerName, int count)
	{
		GameObject trigger = Find(triggerName, true);
		if (trigger == null) return "no trigger " + triggerName + "\n";
		// Highest z first. The array is fixed before any message goes out, and the trigger hears
		// of each item before the item hears of the trigger.
		foreach (GameObject item in TableItems().OrderByDescending(o => o.transform.position.z).Take(count).ToArray())
		{
			trigger.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
			item.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
		}
		return "";
	}

	/// <summary>Each active panel, each active label with its text, then the items on the table.</summary>
	static string Screen()
	{
		var text = new StringBuilder();
		// Objects are listed in Engine.Objects order. An object with both a panel and an enabled
		// label gives two lines.
		foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			if (go.GetComponent<UIPanel>() != null) text.Append("panel " + PathOf(go) + "\n");
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled) text.Append("label " + PathOf(go) + ": " + label.text + "\n");
		}
		foreach (GameObject item in TableItems())
			text.Append("item " + item.tag + " " + item.name + " " + item.transform.position + "\n");
		return text.ToString();
	}
}
