/*
 * Checks the example's screen behaviour without sound: browsing, fader, knobs, tilt, sliding
 * panels, pad labels, settings, language, level changes and the second level's inventory. Tests
 * type lines through Run and read state back through Scene's lookups. Some read or reset static
 * state, such as Engine.quit, swop.isAutoNext, UIItemSlot.held and Localization.language, because
 * the engine's state is static.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

/// <summary>The jobs that need no sound, driven through the example's levels and typed lines.</summary>
public class ScreenTests : Scene
{
	[Fact]
	public void ListOpenerPassesBetweenTheBrowserAndTheDeck()
	{
		// The top folder is expected to list tmp; opener1 then switches to deck 1's still empty
		// playlist and back again.
		Run("click OpenLeft1", "wait 1.1", "click opener1");
		Assert.Contains("tmp", Rows("grid1"));
		Run("click opener1");
		Assert.Empty(Rows("grid1"));
		Run("click opener1");
		Assert.Contains("tmp", Rows("grid1"));
	}

	[Fact]
	public void CoresOfALevelLeftBehindNoLongerAnswer()
	{
		// After leaving level 0 and coming back, the file must show as one row and play, so
		// nothing from the level left behind adds rows or takes the click.
		Run("click changescene", "click changescene");
		Load(1, Wav("a.wav", 440, 1));
		Assert.Equal(new[] { "a" }, Rows("grid1"));
		Run("click grid1/0");
		Assert.True(Get<AudioSource>("Player1").isPlaying);
	}

	[Fact]
	public void FaderSetsBothDeckVolumesAndDoubleClickCentresIt()
	{
		// A 50 px drag to the left keeps Player1 at 1 and sets Player2 to log2(1.5) ≈ 0.585; a
		// double-click puts the fader back at 0.5 and Player2 at 1.
		Run("drag fader -50 0");
		Assert.Equal(1, Get<AudioSource>("Player1").volume);
		Assert.Equal(Math.Log(1.5, 2), Get<AudioSource>("Player2").volume, 4);
		Run("dblclick fader");
		Assert.Equal(0.5f, Get<UIScrollBar>("fader").value);
		Assert.Equal(1, Get<AudioSource>("Player2").volume);
	}

	[Fact]
	public void FaderRightOfCentreFadesTheLeftDeckToSilence()
	{
		Run("drag fader 50 0");
		Assert.Equal(Math.Log(1.5, 2), Get<AudioSource>("Player1").volume, 4);
		Assert.Equal(1, Get<AudioSource>("Player2").volume);
		Run("drag fader 100 0");
		Assert.Equal(0, Get<AudioSource>("Player1").volume, 4);
	}

	[Fact]
	public void AReloadedLevelSetsTheDeckVolumesFromItsCentredFader()
	{
		Run("drag fader 60 0", "click changescene", "click changescene");
		Assert.Equal(0.5f, Get<UIScrollBar>("fader").value);
		Assert.Equal(1, Get<AudioSource>("Player1").volume);
	}

	[Fact]
	public void TiltMovesTheFaderOnlyWhenSwitchedOn()
	{
		// Tilt 0.5 does nothing while the switch is off; switched on for 1 s it moves the fader to
		// 0.875, and switching off again leaves it there.
		Run("tilt 0.5", "wait 0.2");
		Assert.Equal(0.5f, Get<UIScrollBar>("fader").value);
		Run("click tilt", "wait 1");
		Assert.Equal(0.875f, Get<UIScrollBar>("fader").value, 3);
		Run("click tilt", "tilt -0.5", "wait 0.2");
		Assert.Equal(0.875f, Get<UIScrollBar>("fader").value, 3);
	}

	[Fact]
	public void KnobDragSetsPanAndDoubleClickResetsIt()
	{
		// Here pan moves 0.01 per pixel of vertical drag: 50 px gives 0.5, with the knob's child
		// turned −67.5° about z, and 100 px back gives −0.5.
		Run("drag pan1 0 50");
		Assert.Equal(0.5f, Get<AudioSource>("Player1").pan, 4);
		Assert.Equal(Quaternion.AngleAxis(-67.5f, new Vector3(0, 0, 1)).z, Obj("pan1/0").transform.rotation.z, 4);
		Run("drag pan1 0 -100");
		Assert.Equal(-0.5f, Get<AudioSource>("Player1").pan, 4);
		Run("dblclick pan1");
		Assert.Equal(0, Get<AudioSource>("Player1").pan);
	}

	[Fact]
	public void DeckVolumeKnobStopsAtItsEndsAndKeepsTheFaderGain()
	{
		// With the fader 50 px right, Player1 is at log2(1.5). A 100 px knob drag down halves
		// that, a long drag down stops at 0, and a long drag up stops at the full fader gain.
		Run("drag fader 50 0", "drag volume1 0 -100");
		Assert.Equal(0.5 * Math.Log(1.5, 2), Get<AudioSource>("Player1").volume, 4);
		Run("drag volume1 0 -1000");
		Assert.Equal(0, Get<AudioSource>("Player1").volume);
		Run("drag volume1 0 1000");
		Assert.Equal(Math.Log(1.5, 2), Get<AudioSource>("Player1").volume, 4);
	}

	[Fact]
	public void BrowserListsFoldersAndSoundFilesAndGoesBack()
	{
		Directory.CreateDirectory(Path.Combine(music, "sub"));
		Wav("a.wav", 440, 0.1f);
		File.WriteAllText(Path.Combine(music, "notes.txt"), "x");
		File.WriteAllText(Path.Combine(music, "LOUD.MP3"), "x");
		// The folder holds a subfolder, a WAV, a text file, an upper-case MP3 and an MP3 of
		// 38000001 bytes; the sorted listing expects only <<, LOUD.MP3, a.wav and sub, so the text
		// file and the large MP3 stay out.
		using (var big = File.Create(Path.Combine(music, "big.mp3"))) big.SetLength(38000001);
		Run("click OpenLeft1", "wait 1.1", "click opener1");
		Assert.DoesNotContain("<<", Rows("grid1"));
		// The ad call is only logged, and Scene captures the console, so the log shows that
		// opening the list requested an interstitial.
		Assert.Contains("showInterstitial", log.ToString());
		foreach (string part in music.Split('/', StringSplitOptions.RemoveEmptyEntries)) Run("click " + Row("grid1", part));
		Assert.Equal(new[] { "<<", "LOUD.MP3", "a.wav", "sub" }, Rows("grid1").OrderBy(r => r, StringComparer.Ordinal));
		Run("click " + Row("grid1", "<<"));
		Assert.Contains(Path.GetFileName(music), Rows("grid1"));
	}

	[Fact]
	public void OpenButtonSlidesItsPanelAndShowsItsButtonAtTheEnd()
	{
		Assert.Null(Obj("opener1"));
		// After 0.5 s the panel is still sliding and opener1 is hidden; by 1.1 s the panel is out
		// and opener1 is shown.
		Run("click OpenLeft1", "wait 0.5");
		Assert.Null(Obj("opener1"));
		Run("wait 0.6");
		Assert.Equal(-490, Obj("panelLeft1").transform.localPosition.x, 2);
		Assert.NotNull(Obj("opener1"));
		Assert.Equal("b_square_list1", Sprite("OpenLeft1"));
		Run("click OpenLeft1", "wait 1.1");
		Assert.Equal(-790, Obj("panelLeft1").transform.localPosition.x, 2);
		Assert.Null(Obj("opener1"));
		Assert.Equal("b_square_list0", Sprite("OpenLeft1"));
	}

	[Fact]
	public void OpeningATopPanelClosesTheSidePanels()
	{
		// Opening a top panel closes the open left and settings panels, while opening a bottom
		// panel afterwards leaves the top one open.
		Run("click OpenLeft1", "click OpenSetting2", "wait 1.1", "click OpenTop2", "wait 1.1");
		Assert.Equal(-790, Obj("panelLeft1").transform.localPosition.x, 2);
		Assert.Equal(790, Obj("panelSetting2").transform.localPosition.x, 2);
		Assert.Equal(260, Obj("panelTop2").transform.localPosition.y, 2);
		Assert.Equal("b_pads_hits1", Sprite("OpenTop2"));
		Run("click OpenBot1", "wait 1.1");
		Assert.Equal(260, Obj("panelTop2").transform.localPosition.y, 2);
		Assert.Equal(-260, Obj("panelBot1").transform.localPosition.y, 2);
		Assert.NotNull(Obj("preset"));
	}

	[Fact]
	public void ASecondButtonOfASideClosesThePanelOpenThereFirst()
	{
		// Opening Top2 closes Top1, which shares its side, and opening the left panel then closes
		// Top2.
		Run("click OpenTop1", "wait 1.1", "click OpenTop2", "wait 1.1");
		Assert.Equal(460, Obj("panelTop1").transform.localPosition.y, 2);
		Assert.Equal(260, Obj("panelTop2").transform.localPosition.y, 2);
		Assert.Equal("b_pads_crash0", Sprite("OpenTop1"));
		Run("click OpenLeft1", "wait 1.1");
		Assert.Equal(460, Obj("panelTop2").transform.localPosition.y, 2);
		Assert.Equal(-490, Obj("panelLeft1").transform.localPosition.x, 2);
	}

	[Fact]
	public void SwitcherShowsAndHidesThePadLabels()
	{
		UILabel label = Obj("pad3").transform.FindChild("Button").FindChild("Label").GetComponent<UILabel>();
		Assert.False(label.enabled);
		Run("click keyLabels");
		Assert.True(label.enabled);
		Run("click keyLabels");
		Assert.False(label.enabled);
	}

	[Fact]
	public void SettingsShowTheBannerPickTheLanguageAndEscapeQuits()
	{
		Assert.True(Get<UITexture>("Banner").enabled);
		Assert.Equal(112, Get<UIWidget>("Banner").topAnchor.absolute);
		Assert.All(Get<Localization>("BuildSettings").languages, l => Assert.StartsWith("Language = ", l.text));
		Assert.False(Engine.quit);
		Run("key escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void LanguageFollowsTheDeviceAndFallsBackToEnglish()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try
		{
			// The language comes from the first word of the UI culture's English name: de-DE gives
			// German and so DE, while the invariant culture's first word matches no language and
			// falls back to EN. The culture is restored in finally.
			CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
			Host.Start();
			Assert.Equal("DE", Localization.language);
			CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
			Host.Start();
			Assert.Equal("EN", Localization.language);
		}
		finally { CultureInfo.CurrentUICulture = culture; }
	}

	[Fact]
	public void SceneButtonLoadsTheOtherLevel()
	{
		Run("click changescene");
		Assert.Null(Obj("Player1"));
		Assert.NotNull(Obj("Character"));
		Run("click changescene");
		Assert.NotNull(Obj("Player1"));
	}

	[Fact]
	public void RepeatAndAutoNextSpritesFollowTheirState()
	{
		Run("click autonext");
		Assert.True(swop.isAutoNext);
		Assert.Equal("b_round_autonext1", Sprite("autonext"));
		Run("click repeat1");
		Assert.Equal("b_round_repeat1", Sprite("repeat1"));
		Run("click autonext", "click repeat1");
		Assert.False(swop.isAutoNext);
		Assert.Equal("b_round_autonext0", Sprite("autonext"));
		Assert.Equal("b_round_repeat0", Sprite("repeat1"));
	}

	[Fact]
	public void InventoryEquipsAtStartAndSlotsSwapItems()
	{
		// held is static and outlives a test, so it is cleared before the level loads.
		UIItemSlot.held = null;
		Run("click changescene", "wait 0.1");
		Assert.Equal("Sword", Label("slotWeapon"));
		Assert.Equal("Armor", Label("slotBody"));
		Transform hand = Obj("Character").transform.FindChild("WeaponPoint");
		Assert.Equal("SwordModel(Clone)", hand.GetChild(0).gameObject.name);
		// Moving both equipped items into storage empties the weapon point; EquipRandom then fills
		// exactly one slot, and exactly one child of Character gets a child.
		Run("click slotWeapon", "click storage2", "click slotBody", "click storage0", "wait 0.1");
		Assert.Equal("Sword", Label("storage2"));
		Assert.Equal("Armor", Label("storage0"));
		Assert.Equal(0, hand.childCount);
		Run("click EquipRandom", "wait 0.1");
		string[] slots = { "slotWeapon", "slotShield", "slotBody", "slotBoots" };
		Assert.Single(slots, s => Label(s) != string.Empty);
		Transform character = Obj("Character").transform;
		Assert.Single(Enumerable.Range(0, character.childCount), i => character.GetChild(i).childCount == 1);
	}

	[Fact]
	public void EquipmentSlotRefusesAnItemOfAnotherSlot()
	{
		UIItemSlot.held = null;
		// Armor taken from the body slot is refused by the weapon slot: the sword stays and the
		// armor stays held until it goes back to the body slot.
		Run("click changescene", "click slotBody", "click slotWeapon", "wait 0.1");
		Assert.Equal("Sword", Label("slotWeapon"));
		Assert.Equal("Armor", UIItemSlot.held.baseItem.name);
		Run("click slotBody", "wait 0.1");
		Assert.Equal("Armor", Label("slotBody"));
		Assert.Null(UIItemSlot.held);
	}
}
