/*
 * Builds the two levels in code, object by object, as a scene file would. Register only stores the
 * builder methods; each builder runs later and composes GameObjects through the small helpers,
 * which nest on one another: a widget is an object, and a button is a widget with a sprite.
 * Core<T> turns an alternating list of objects and function names into the two parallel lists a
 * Core reads. The static atlas is shared state: PlayerScreen sets it first, and every later sprite
 * reads it, including the sprites Inventory builds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Example;

/// <summary>
/// The two levels, built in code as a scene file would set them: 0 the player screen, 1 NGUI's
/// inventory example.
/// </summary>
public static class Levels
{
	/// <summary>
	/// Set at the start of PlayerScreen and read by every Sprite call, so a sprite made before
	/// PlayerScreen has ever run gets a null atlas.
	/// </summary>
	static UIAtlas atlas;

	public static void Register()
	{
		// The keys are level numbers; the changescene buttons below get N 1 and 0 to match them.
		Engine.levels[0] = PlayerScreen;
		Engine.levels[1] = Inventory;
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent; z is always
	/// 0.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	/// <summary>
	/// The widget sits at its parent's origin; height defaults to 40 here, not the 100 the UIWidget
	/// field starts with.
	/// </summary>
	static T Widget<T>(string name, GameObject parent = null, int width = 100, int height = 40) where T : UIWidget, new()
	{
		T w = Obj(name, parent).AddComponent<T>();
		w.width = width;
		w.height = height;
		return w;
	}

	/// <summary>A button for MonoBehaviours: UIButton and a "Background" sprite on the atlas.</summary>
	static GameObject Plain(string name, string sprite = "b_square", GameObject parent = null)
	{
		// The sprite child must be named "Background": the repeat and autonext toggles find it by
		// that name with FindChild, and a null result would throw on GetComponent.
		GameObject go = Widget<UIWidget>(name, parent).gameObject;
		go.AddComponent<UIButton>();
		Sprite("Background", sprite, go);
		return go;
	}

	static UISprite Sprite(string name, string sprite, GameObject parent)
	{
		UISprite s = Widget<UISprite>(name, parent);
		s.atlas = atlas;
		s.spriteName = sprite;
		return s;
	}

	/// <summary>A button that Cores bind functions to.</summary>
	static GameObject Button(string name, string sprite = "b_square", GameObject parent = null)
	{
		// Same as Plain plus a Core_button; Bound adds the same component to objects that are not
		// buttons but that a Core still lists.
		GameObject go = Plain(name, sprite, parent);
		go.AddComponent<Core_button>();
		return go;
	}

	static GameObject Bound(GameObject go)
	{
		go.AddComponent<Core_button>();
		return go;
	}

	/// <summary>
	/// Even indices must be GameObjects and odd ones strings, or Cast throws; e.g. (play, "play",
	/// next, "next") gives buttons [play, next] and functions ["play", "next"]. No bindings gives
	/// two empty lists, as for the path marker.
	/// </summary>
	static T Core<T>(GameObject go, int number, params object[] bindings) where T : Core, new()
	{
		T core = go.AddComponent<T>();
		core.number = number;
		core.buttons = bindings.Where((b, i) => i % 2 == 0).Cast<GameObject>().ToList();
		core.functions = bindings.Where((b, i) => i % 2 == 1).Cast<string>().ToList();
		return core;
	}

	static void PlayerScreen()
	{
		atlas = Engine.Prefab("Atlas").AddComponent<UIAtlas>();
		atlas.spriteNames.AddRange(new[] {
			"b_round_play0", "b_round_pause1", "b_round_rec0", "b_round_rec1", "b_round_autonext0", "b_round_autonext1",
			"b_round_repeat0", "b_round_repeat1", "b_knob0", "b_knob1", "b_pads_crash0", "b_pads_crash1", "b_pads_hits0",
			"b_pads_hits1", "b_pads_uplift0", "b_pads_uplift1", "b_square_pan0", "b_square_pan1", "b_square_options0",
			"b_square_options1", "b_square_list0", "b_square_list1", "b_square_synthesizer0", "b_square_synthesizer1" });

		Obj("UI Root").AddComponent<UIRoot>().manualHeight = 720;
		GameObject settings = Obj("BuildSettings");
		BuidSettings build = settings.AddComponent<BuidSettings>();
		build.banner = true;
		build.language = BuidSettings.LanguageSettings.Multilang;
		settings.AddComponent<Localization>();
		Widget<UITexture>("Banner", null, 1280, 200).gameObject.AddComponent<Banner>();
		Obj("FullScreenBanner").AddComponent<FullScreenBanner>().AllowFullScreenBanner = true;

		// Created once and bound into both decks' players, so both decks list the same three
		// buttons.
		GameObject allStop = Button("AllStop"), synch = Button("Synch"), mute = Button("mute");
		var decks = new List<GameObject>();
		var inner = new List<GameObject>();
		// d is 1 and 2; deck d lands at decks[d - 1], and deck 1 takes the left positions (x =
		// -300) and the left volume function.
		for (int d = 1; d <= 2; d++)
		{
			GameObject deck = Bound(Obj("Player" + d));
			deck.AddComponent<AudioSource>();
			decks.Add(deck);
			GameObject eq = Obj("eq" + d);
			// Ten sliders named band{d}_0 to band{d}_9 under eq{d}, handed to the player as its
			// equalizer.
			GameObject[] bars = Enumerable.Range(0, 10).Select(i => { GameObject b = Obj("band" + d + "_" + i, eq); b.AddComponent<UISlider>(); return b; }).ToArray();
			GameObject repeat = Button("repeat" + d, "b_round_repeat0");
			repeat_button toggle = repeat.AddComponent<repeat_button>();
			toggle.target = repeat.transform.FindChild("Background").GetComponent<UISprite>();
			toggle.sprite1 = "b_round_repeat1";
			toggle.sprite2 = "b_round_repeat0";

			// Disc 1 sits at (-300, 100) with its substrate centre straight below at (-300, 0);
			// disc 2 mirrors it at x = 300.
			GameObject disc = Bound(Obj("disc" + d, null, d == 1 ? -300 : 300, 100));
			disc.AddComponent<SphereCollider>();
			Sprite("vinyl", "vinyl", disc).height = 300;
			rotate spin = disc.AddComponent<rotate>();
			spin._audio = deck;
			spin.SubstrateCenter = Obj("substrateCenter" + d, null, d == 1 ? -300 : 300, 0);
			spin.Substrate = Obj("substrate" + d, null, 0, 100);

			GameObject opener = Button("opener" + d, "b_square_list0");
			// The openers take inner[0] and inner[1]; the panel loop below hands them out in that
			// order.
			inner.Add(opener);
			GameObject list = Bound(Obj("list" + d));
			list.AddComponent<UIPanel>().width = 400;
			list.AddComponent<UIScrollView>();
			GameObject grid = Bound(Obj("grid" + d, list));
			grid.AddComponent<UIGrid>();
			// Row template: a copy is expected to carry the Label, path and Background children
			// added here.
			GameObject row = Engine.Prefab("row" + d);
			row.AddComponent<UIWidget>();
			row.AddComponent<UIButton>();
			row.AddComponent<UIDragScrollView>();
			// Only the x drag survives, since the stub UIDragObject scales each axis of the delta
			// by dragMovement.
			row.AddComponent<UIDragObject>().dragMovement = new Vector3(1, 0, 0);
			row.AddComponent<Core_button>();
			Widget<UILabel>("Label", row);
			Widget<UILabel>("path", row);
			Sprite("Background", "b_square", row);

			// Core numbers: players 1 and 2, browsers 3 and 4 (d + 2, matching NofFolders),
			// cross-fader 5, gyroscope 6, synth 7, hot keys 8, recorder 9, panels 10, path marker
			// 11.
			Core_myplayer player = Core<Core_myplayer>(deck, d,
				Button("play" + d, "b_round_play0"), "play", Button("next" + d), "next", Button("prev" + d), "prev",
				repeat, "repeat", Bound(Widget<UILabel>("time" + d).gameObject), "time", opener, "FillPlaylist",
				grid, "grid", row, "prefab", list, "ScrollView", disc, "vinil", allStop, "AllStop", synch, "Synch", mute, "mute");
			player.playlist = new List<AudioClip>();
			player.equalizer = bars;
			player.NofFolders = d + 2;
			Core<Core_Folders>(Obj("Browser" + d), d + 2, opener, "FillFolder", grid, "grid", row, "prefab", list, "ScrollView", deck, "playlist")
				.NofPlayer = d;

			// Pan starts at 0.5 and volume at 1; Knob reads the AudioSource added to the deck at
			// the top of the loop, so it must run after that.
			Knob("pan" + d, deck, "pan", 0.5f);
			Knob("volume" + d, deck, d == 1 ? "volumePlayerLeft" : "volumePlayerRight", 1);
		}

		GameObject fader = Bound(Widget<UIWidget>("fader", null, 200).gameObject);
		// 0.5 puts the fader in the middle; the slider clamps any value to 0..1.
		fader.AddComponent<UIScrollBar>().value = 0.5f;
		Core<Core_CrossFader>(fader, 5, decks[0], "PlayerLeft", decks[1], "PlayerRight", fader, "fader");
		Core<Core_Gyroscope>(Obj("Gyroscope"), 6, Button("tilt"), "Enable").CrossFader = fader;
		// Made with Plain, not Button, so it gets no Core_button and no Core binds it.
		GameObject autonextButton = Plain("autonext", "b_round_autonext0");
		autonextButton.AddComponent<autonext>().target = autonextButton.transform.FindChild("Background").GetComponent<UISprite>();

		GameObject piano = Obj("Piano");
		piano.AddComponent<AudioSource>();
		GameObject keys = Obj("keys");
		GameObject preset = Button("preset"), volume = Bound(Widget<UIWidget>("synthVolume", null, 200).gameObject), meter = Bound(Obj("meter"));
		volume.AddComponent<UISlider>().value = 1;
		meter.AddComponent<UISlider>();
		// 36 keys named "0" to "35", each paired with an empty function name, so buttons and
		// functions both hold 36 entries.
		Core_Synth synth = Core<Core_Synth>(piano, 7, Enumerable.Range(0, 36).SelectMany(i => new object[] { Bound(Widget<UIWidget>("" + i, keys, 30, 120).gameObject), "" }).ToArray());
		synth.changepreset = preset;
		synth.volume = volume;
		synth.presetLabel = Widget<UILabel>("presetLabel");
		synth.presetLabel.text = "1";
		synth.Visualozator = meter;

		Core_HotKey hotKey = Core<Core_HotKey>(Obj("HotKey"), 8, Button("keyLabels"), "switcher");
		// Pads pad0 to pad5, each with a "Button" child whose label reads 1 to 6; none is bound.
		hotKey.Pads = Enumerable.Range(0, 6).Select(i =>
		{
			GameObject pad = Obj("pad" + i);
			Widget<UILabel>("Label", Obj("Button", pad)).text = "" + (i + 1);
			return pad;
		}).ToArray();

		GameObject camera = Obj("Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		GameObject marker = Engine.Prefab("pathMarker");
		marker.AddComponent<UISprite>();
		Core<destroyPathVisual>(marker, 11);
		// The marker fades over 3 seconds of game time.
		marker.AddComponent<TweenAlpha>().duration = 3;
		Widget<UILabel>("Label", marker, 300);
		Core_RecToWAV recorder = Core<Core_RecToWAV>(camera, 9, Button("rec", "b_round_rec0"), "start", Button("recStop"), "stop");
		recorder.PathWidget = Widget<UIWidget>("pathWidget", null, 300).gameObject;
		recorder.PrefabPathVisual = marker;

		// Core_Panels reads (open, panel) pairs at (1,0) (3,2) (6,5) (8,7) (13,12) (16,15) (18,17) (20,19) (22,21).
		inner.AddRange(new[] { meter, preset, volume });
		var panels = new List<object>();
		int n = 0;
		foreach (string[] p in new[] {
			new[] { "OpenLeft1", "PanelLeft", "b_square_list0" }, new[] { "OpenRight1", "PanelRight", "b_square_list0" },
			new[] { "But1Panel1" }, new[] { "OpenTop1", "PanelTop", "b_pads_crash0" }, new[] { "OpenTop2", "PanelTop", "b_pads_hits0" },
			new[] { "But1Panel2" }, new[] { "ScrollBarBot1" }, new[] { "But1Bot1" }, new[] { "OpenBot1", "PanelBot", "b_square_synthesizer0" },
			new[] { "VolumeSynth" }, new[] { "OpenFeatures", "PanelBot", "b_square_options0" }, new[] { "OpenSetting1", "PanelLeft", "b_square_pan0" },
			new[] { "OpenSetting2", "PanelRight", "b_square_pan0" }, new[] { "OpenTop3", "PanelTop", "b_pads_uplift0" } })
		{
			// A one-name entry adds two items; a three-name entry adds four (panel, panel name,
			// open button, its name).
			if (p.Length == 1) { panels.Add(inner[n++]); panels.Add(p[0]); continue; }
			// Drops the leading "Open": "OpenLeft1" gives "panelLeft1" and "OpenTop3" gives
			// "panelTop3".
			UIWidget panel = Widget<UIWidget>("panel" + p[0].Substring(4), null, 300, 200);
			// Left panels sit at (-790, 0), right at (790, 0), top at (0, 460), bottom at (0,
			// -460).
			panel.transform.localPosition = p[1] == "PanelLeft" ? new Vector3(-790, 0) : p[1] == "PanelRight" ? new Vector3(790, 0)
				: new Vector3(0, p[1] == "PanelTop" ? 460 : -460);
			// Disabled so the tween does not play at load; it runs only while enabled.
			panel.gameObject.AddComponent<TweenPosition>().enabled = false;
			panel.gameObject.AddComponent<Core_button>();
			panels.AddRange(new object[] { panel.gameObject, p[1], Button(p[0], p[2]), p[0] });
		}
		Core<Core_Panels>(Obj("Panels"), 10, panels.ToArray());

		Plain("changescene").AddComponent<changescene>().N = 1;
	}

	/// <summary>
	/// The knob sprite starts as b_knob0, 80 wide; the deck must already have its AudioSource.
	/// </summary>
	static void Knob(string name, GameObject deck, string func, float value)
	{
		GameObject go = Obj(name);
		UIKnob knob = go.AddComponent<UIKnob>();
		knob.target = Sprite("knob", "b_knob0", go);
		knob.target.width = 80;
		knob.foreground = knob.target.transform;
		knob.playSprite = "b_knob1";
		knob.pauseSprite = "b_knob0";
		knob._audio = deck.GetComponent<AudioSource>();
		knob.func = func;
		knob.default_value = value;
	}

	static void Inventory()
	{
		// Items get ids 0 to 3 in this order, so EquipItems' ids {0, 2} name the Sword and the
		// Armor.
		InvBaseItem.Slot[] slots = { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body, InvBaseItem.Slot.Boots };
		string[] names = { "Sword", "Shield", "Armor", "Boots" };
		InvDatabase db = Obj("Database").AddComponent<InvDatabase>();
		for (int i = 0; i < names.Length; i++)
			db.items.Add(new InvBaseItem { id = i, name = names[i], slot = slots[i], attachment = Engine.Prefab(names[i] + "Model") });

		GameObject character = Obj("Character");
		InvEquipment equipment = character.AddComponent<InvEquipment>();
		character.AddComponent<EquipItems>().itemIDs = new[] { 0, 2 };
		foreach (InvBaseItem.Slot slot in slots)
		{
			// Each point is named after the slot, e.g. "WeaponPoint"; it must sit under the
			// character, because InvEquipment only searches its own object's children for
			// attachment points.
			Obj(slot + "Point", character).AddComponent<InvAttachmentPoint>().slot = slot;
			UIEquipmentSlot ui = Obj("slot" + slot).AddComponent<UIEquipmentSlot>();
			ui.equipment = equipment;
			ui.slot = slot;
			ui.label = Widget<UILabel>("Label", ui.gameObject);
		}
		Plain("EquipRandom").AddComponent<EquipRandomItem>().equipment = equipment;

		UIItemStorage storage = Obj("Storage").AddComponent<UIItemStorage>();
		storage.maxItemCount = 4;
		// One UI slot per storage index, 0 to 3; storage Replace hands back any item for an index
		// at or past maxItemCount.
		for (int i = 0; i < storage.maxItemCount; i++)
		{
			UIStorageSlot ui = Obj("storage" + i).AddComponent<UIStorageSlot>();
			ui.storage = storage;
			ui.slot = i;
			ui.label = Widget<UILabel>("Label", ui.gameObject);
		}
		Plain("changescene").AddComponent<changescene>().N = 0;
	}
}
