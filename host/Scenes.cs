// The start's scene builders: the objects of the Loading and Game scenes, each script on the
// object the code expects it on, buttons named as their handlers' switches expect, and each
// serialized field filled as the scene held it. No art: clips and textures are blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public static class Scenes
{
	/// <summary>Objects that fields of several scripts point at, by field name.</summary>
	static Dictionary<string, GameObject> shared, buttons;
	static List<(MonoBehaviour script, GameObject home)> scripts;
	static List<MonoBehaviour> added;

	/// <summary>Array fields whose length in the scene differs from the script's default.</summary>
	static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
	{
		{ "Levelup.coinSprites", 5 }, { "PopupController.specialCoinPopupList", 12 },
		{ "TableItemCollection.SoundClips", 4 }, { "ShakeUI.audioClips", 3 }, { "DailyChallengeUI.taskImages", 22 },
	};

	/// <summary>Fields that name a shared object otherwise.</summary>
	static readonly Dictionary<string, string> aliases = new Dictionary<string, string>
	{
		{ "HUDPanel", "HUD" }, { "Hud", "HUD" }, { "levelUpPaenl", "Levelup" },
		{ "dailyChallengeWindow", "DailyChallenge" }, { "dailyRewardWindow", "DailyChallengeReward" },
	};

	/// <summary>The sprite each special coin's popup shows, by coin index - 2.</summary>
	static readonly string[] specialCoinSprites = { "bonuscoin", "giantcoin", "xpbonus", "xpbonus", "xpbonus",
		"bucketcoin", "luckycoin", "spintoken", "coinshower", "wallcoin", "giantcoin", "premiumreward" };

	static GameObject Obj(string name, GameObject parent, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type t in components)
			if (go.AddComponent(t) is MonoBehaviour script) added.Add(script);
		return go;
	}

	static GameObject Shared(string name, GameObject parent, bool active, params Type[] components)
	{
		GameObject go = Obj(name, parent, components);
		go.SetActive(active);
		shared[name] = go;
		return go;
	}

	static GameObject Panel(string name, GameObject parent, bool active) { return Shared(name, parent, active, typeof(UIPanel)); }

	static GameObject Button(string name, GameObject parent, Type handler)
	{
		GameObject button = Obj(name, parent, typeof(UIImageButton), typeof(Collider), handler);
		buttons[parent.name + "/" + name] = button;
		return button;
	}

	static UIImageButton ButtonOf(string path) { return buttons[path].GetComponent<UIImageButton>(); }

	static void Buttons(GameObject parent, Type handler, params string[] names)
	{
		foreach (string name in names) Button(name, parent, handler);
	}

	static T Script<T>(GameObject on, GameObject home) where T : MonoBehaviour
	{
		var script = on.AddComponent<T>();
		scripts.Add((script, home));
		return script;
	}

	static T Holder<T>(GameObject controllers, GameObject home, params Type[] components) where T : MonoBehaviour
	{
		return Script<T>(Obj(typeof(T).Name, controllers, components), home);
	}

	static bool Wired(Type type)
	{
		return type == typeof(GameObject) || type == typeof(AudioClip) || type == typeof(Texture)
			|| typeof(Component).IsAssignableFrom(type) && type.Assembly != typeof(GameStateController).Assembly;
	}

	static object Make(string name, Type type, GameObject home)
	{
		if (type == typeof(AudioClip)) return new AudioClip { name = name };
		if (type == typeof(Texture)) return new Texture { name = name };
		string key = aliases.ContainsKey(name) ? aliases[name] : name;
		GameObject found = shared.ContainsKey(key) ? shared[key]
			: shared.Where(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase)).Select(p => p.Value).FirstOrDefault();
		GameObject go = found ?? Obj(name, home);
		if (type == typeof(GameObject)) return go;
		if (type == typeof(UIImageButton) && go.GetComponent<Collider>() == null) go.AddComponent<Collider>();
		return go.GetComponent(type) ?? go.AddComponent(type);
	}

	static void WireFields(MonoBehaviour script, GameObject home, params string[] fields)
	{
		foreach (string field in fields)
		{
			FieldInfo f = script.GetType().GetField(field);
			Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (!f.FieldType.IsArray) { f.SetValue(script, Make(field, type, home)); continue; }
			Array array = Array.CreateInstance(type, ((Array)f.GetValue(script)).Length);
			for (int i = 0; i < array.Length; i++) array.SetValue(Make(field + i, type, home), i);
			f.SetValue(script, array);
		}
	}

	/// <summary>Fills each serialized field still empty: an object of that name from the scene,
	/// else a child of the script's home named after the field, carrying the field's widget.</summary>
	static void Wire(MonoBehaviour script, GameObject home)
	{
		for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				if (f.IsNotSerialized || !Wired(type)) continue;
				if (!f.FieldType.IsArray)
				{
					if ((UnityEngine.Object)f.GetValue(script) == null) f.SetValue(script, Make(f.Name, type, home));
					continue;
				}
				var array = (Array)f.GetValue(script);
				int length = lengths.TryGetValue(t.Name + "." + f.Name, out int l) ? l : array?.Length ?? 0;
				Array filled = Array.CreateInstance(type, length);
				for (int i = 0; i < length; i++)
				{
					object element = array != null && i < array.Length ? array.GetValue(i) : null;
					filled.SetValue((UnityEngine.Object)element == null ? Make(f.Name + i, type, home) : element, i);
				}
				f.SetValue(script, filled);
			}
	}

	static void Begin()
	{
		shared = new Dictionary<string, GameObject>();
		buttons = new Dictionary<string, GameObject>();
		scripts = new List<(MonoBehaviour, GameObject)>();
		added = new List<MonoBehaviour>();
	}

	/// <summary>Wires each script: those placed with a home fill it, the others their own object.</summary>
	static void End()
	{
		foreach (var (script, home) in scripts) Wire(script, home);
		foreach (MonoBehaviour script in added) Wire(script, script.gameObject);
	}

	public static void Loading()
	{
		Begin();
		GameObject anchor = Obj("Anchor", Obj("UI Root", null));
		Script<UpdateLoading>(anchor, anchor);
		GameObject popup = Panel("UpdatePopup", anchor.transform.parent.gameObject, false);
		var update = Script<UpdatePopUp>(Obj("UpdatePopUp", null), popup);
		update.popup = popup.GetComponent<UIPanel>();
		update.yesBtn = Button("YesBtn", popup, typeof(UpdateEvents)).GetComponent<UIImageButton>();
		update.noBtn = Button("NoBtn", popup, typeof(UpdateEvents)).GetComponent<UIImageButton>();
		GameObject network = Obj("NetworkHandler", null, typeof(NetworkHandler), typeof(LoadingScene));
		network.SetActive(false);
		Obj("InitLoading", null, typeof(InitLoading)).GetComponent<InitLoading>().networkCallerObj = network;
		Obj("ApsalarEvents", null, typeof(ApsalarEvents));
		End();
	}

	public static void Game()
	{
		Begin();
		RegisterPrefabs();
		GameObject camera = Obj("Main Camera", null, typeof(Camera));
		camera.tag = "MainCamera";
		GameObject anchor = Obj("Anchor", Obj("UI Root", null));
		GameObject hud = Panel("HUD", anchor, true);
		// The HUD starts before the saved game is parsed, which updates it.
		var hudScript = Script<HUDScript>(camera, hud);
		Script<GameDataLoading>(camera, camera);
		Obj("NetworkHandler", null, typeof(NetworkHandler));
		Obj("TapjoyUnity", null, typeof(TapjoyPlugin.TapjoySample));
		Obj("TransactionHandler", null, typeof(TransactionHandler));

		Buttons(hud, typeof(HudEvents), "FreeCoins", "Shake", "ActivateWallCoin", "Menu", "Slots", "CoinShop", "Prizes",
			"Expanded", "Collapsed", "DailyChallenge", "Leaderboard");
		foreach (string name in new[] { "LeftPanel", "HudPanel" }) Shared(name, hud, true, typeof(UIAnchor));
		foreach (string name in new[] { "WallParticles", "shakeParticle", "challengeParticle" }) Shared(name, hud, true);
		GameObject tapHere = Obj("TapHere", hud, typeof(UISprite));
		Script<TapHere>(tapHere, hud).tapHere = tapHere.GetComponent<UISprite>();
		Script<TapHere>(Obj("TapHereArrow", hud), hud);

		GameObject cabinet = Panel("PrizeCabinet", anchor, false);
		Buttons(cabinet, typeof(CabinetEventsHandler), "close-btn", "prev-btn", "next-btn");
		GameObject[] redemption = Enumerable.Range(101, 10).Select(i => Button("redemption_" + i, cabinet, typeof(CabinetEventsHandler))).ToArray();
		GameObject menu = Panel("Menu", anchor, false);
		Buttons(menu, typeof(MenuEvents), "close-btn", "support", "BtnMusic", "BtnPN", "BtnSFX", "BtnSpecialCoinInfo", "BtnFB");
		Button("backBtn", Panel("InfoPanel", menu, false), typeof(MenuEvents));
		GameObject coinShop = Panel("CoinShop", anchor, false);
		Buttons(coinShop, typeof(CoinShopEvents), "close-btn", "coin-tab", "btn01", "btn02", "btn03", "btn04", "btn02-untag", "btn03-untag", "btn04-untag");
		GameObject dialog = Panel("Dialog", anchor, false);
		Button("OkBtn", dialog, typeof(DialogEvent));
		Buttons(Panel("FreeCoins", anchor, false), typeof(FreeCoinEvents), "close-btn", "CoinShop", "SponsoredVideo", "SponsoredApp");
		GameObject levelup = Panel("Levelup", anchor, false);
		Button("LevelupBtn", levelup, typeof(LevelupEvents));
		GameObject dailyMessage = Panel("DailyMessage", anchor, false);
		Button("DailyMessageBtn", dailyMessage, typeof(DailyMessageEvents));
		GameObject challenge = Panel("DailyChallenge", anchor, false);
		Buttons(challenge, typeof(DailyChallengeEvents), "close-btn", "ClaimBtn");
		GameObject challengeReward = Panel("DailyChallengeReward", anchor, false);
		GameObject bank = Panel("CoinBankPopup", anchor, false);
		Buttons(bank, typeof(EmptyBankEvent), "close-btn", "Buy", "Free");
		GameObject rateApp = Panel("RateAppDialog", anchor, false);
		Buttons(rateApp, typeof(RateAppDialogClickEvents), "YesBtn", "NoBtn");
		GameObject welcome = Shared("welcomePopup", Panel("WelcomePopup", anchor, false), true);
		Button("Continue", welcome, typeof(WelcomePopupEvents));
		GameObject quit = Shared("quitAlert", Panel("QuitAlert", anchor, false), true);
		Buttons(quit, typeof(QuitPopupEvents), "yesBtn", "noBtn");
		GameObject popups = Obj("Popups", anchor);
		foreach (string name in new[] { "popup", "prizePopup", "LevelUpPopup", "specialCoinPopup" }) Shared(name, popups, true, typeof(UIAnchor));

		hudScript.WallBtn = ButtonOf("HUD/ActivateWallCoin");
		hudScript.leaderBoardBtn = buttons["HUD/Leaderboard"];
		Script<CoinGenerationController>(camera, welcome).continueBtn = ButtonOf("welcomePopup/Continue");
		Script<DropCoins>(camera, hud);
		Script<EventScheduler>(camera, camera);
		Script<QuitGame>(camera, quit);
		Script<GCollect>(camera, camera);

		GameObject table = Obj("Table", null, typeof(Collider));
		table.GetComponent<Collider>().size = new Vector3(8, 1, 20);
		Script<ShakeMeter>(table, hud).cam = camera;
		GameObject slider = Obj("Slider", null, typeof(Rigidbody), typeof(Collider), typeof(SliderMovement));
		slider.transform.position = new Vector3(0, 0.75f, -8);
		slider.GetComponent<Collider>().size = new Vector3(8, 0.5f, 1.5f);
		slider.GetComponent<Rigidbody>().isKinematic = true;
		Obj("ParentCoin", null);
		Obj("TapArea", null);
		for (int i = 1; i <= 3; i++) Obj("Walls" + i, null, typeof(Animation));
		Trigger("basket", new Vector3(0, -1, 11), typeof(BasicCoinEvents));
		Trigger("gutter_left", new Vector3(-5, -1, 0), typeof(BasicCoinEvents), typeof(Renderer), typeof(GuttersGlow));
		Trigger("gutter_right", new Vector3(5, -1, 0), typeof(BasicCoinEvents), typeof(Renderer), typeof(GuttersGlow));
		Trigger("SpaceBasket", new Vector3(0, -5, 0));

		GameObject controllers = Obj("Controllers", null);
		Holder<ClosePopup>(controllers, anchor);
		Holder<Dialog>(controllers, dialog).btn = ButtonOf("Dialog/OkBtn");
		Holder<CoinBank>(controllers, bank, typeof(AudioSource));
		Holder<Levelup>(controllers, levelup);
		Holder<RateAppDialog>(controllers, rateApp);
		Holder<DailyMessageScript>(controllers, dailyMessage);
		WireFields(Holder<DailyChallengeUI>(controllers, challenge), challengeReward,
			"rewardMsg", "ampersandLbl", "coinImage", "xpImage", "prizeBg", "prizeRewardImages", "chkBox");
		var popupController = Holder<PopupController>(controllers, popups, typeof(AudioSource));
		popupController.popupList = Enumerable.Range(0, 4).Select(i => Obj("popupList" + i, shared["popup"], typeof(UISprite))).ToArray();
		Holder<RedemptionEffectHandeler>(controllers, hud);
		Holder<PrizeSetCompleted>(controllers, cabinet);
		var menuScript = Holder<Menu>(controllers, menu);
		menuScript.fbLoginBtn = ButtonOf("Menu/BtnFB");
		menuScript.specialCoinBtn = ButtonOf("Menu/BtnSpecialCoinInfo");
		Holder<CoinShop>(controllers, coinShop);
		Holder<UpdateCoinShopLabels>(controllers, coinShop).buttons = new[] { "btn01", "btn02", "btn03", "btn04", "btn02-untag", "btn03-untag", "btn04-untag" }
			.Select(n => ButtonOf("CoinShop/" + n)).ToArray();
		Holder<Cabinet>(controllers, cabinet);
		var prizeCounts = Holder<PrizeCounts>(controllers, cabinet);
		prizeCounts.redemptionBtnArray = redemption.Select(b => b.GetComponent<UIImageButton>()).ToArray();
		prizeCounts.btnArray = redemption.Select(b => b.AddComponent<UISprite>()).ToArray();
		prizeCounts.prizeButtons = redemption;
		Holder<CabinetSounds>(controllers, cabinet, typeof(AudioSource));
		Holder<SoundController>(controllers, controllers, typeof(AudioSource));
		Holder<MusicController>(controllers, controllers, typeof(AudioSource));
		Script<ShakeUI>(Shared("shake", controllers, true, typeof(AudioSource)), hud);
		Holder<HudPanel>(controllers, hud);
		Holder<ArrowsAnimations>(controllers, hud);
		End();
		// The special coin popup shows no coin until one enters the basket.
		for (int i = 0; i < specialCoinSprites.Length; i++)
		{
			popupController.specialCoinPopupList[i].spriteName = specialCoinSprites[i];
			popupController.specialCoinPopupList[i].enabled = false;
		}
	}

	static void Trigger(string name, Vector3 position, params Type[] components)
	{
		GameObject trigger = Obj(name, null, typeof(Collider));
		trigger.transform.position = position;
		trigger.GetComponent<Collider>().isTrigger = true;
		foreach (Type t in components) if (typeof(MonoBehaviour).IsAssignableFrom(t)) Script(trigger, t); else trigger.AddComponent(t);
	}

	static void Script(GameObject on, Type type) { scripts.Add(((MonoBehaviour)on.AddComponent(type), on)); }

	/// <summary>A table item prefab for each prefab that the saved metadata names under
	/// Prefabs/ObjectPrefabs/, and a blank texture for each image.</summary>
	static void RegisterPrefabs()
	{
		string path = Utility.GetDocumentPath("metadata.txt");
		if (!File.Exists(path)) return;
		JsonElement items = JsonDocument.Parse(File.ReadAllText(path)).RootElement.GetProperty("data").GetProperty("items");
		foreach (JsonElement item in items.EnumerateArray())
		{
			string folder = Constants.RESOURCE_PATH + Text(item, "prefabPath");
			bool giant = Text(item, "type") == "3" && Text(item, "itemType") + "," + Text(item, "subType") == Constants.GIANT_COIN;
			if (Text(item, "prefabName") != "") Prefab(folder + Text(item, "prefabName"), Text(item, "prefabName"), giant);
			if (Text(item, "imageId") != "") Resources.Register(folder + Text(item, "imageId"), new Texture { name = Text(item, "imageId") });
		}
	}

	static string Text(JsonElement item, string key)
	{
		return item.TryGetProperty(key, out JsonElement value) ? value.ToString() : "";
	}

	/// <summary>Only the giant coin shakes the table when it lands.</summary>
	static void Prefab(string path, string name, bool giant)
	{
		var prefab = new GameObject(name);
		Resources.Register(path, prefab);
		foreach (Type t in new[] { typeof(TableItemCollection), typeof(Rigidbody), typeof(Collider), typeof(Renderer), typeof(AudioSource) })
			prefab.AddComponent(t);
		if (giant) prefab.AddComponent<GiantCoinEvent>();
		prefab.GetComponent<Collider>().size = new Vector3(0.8f, 0.2f, 0.8f);
		prefab.GetComponent<TableItemCollection>().SoundClips = Enumerable.Range(0, 4).Select(i => new AudioClip { name = name + i }).ToArray();
	}
}
