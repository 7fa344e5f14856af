/*
 * Tests that add components to the running canvas, or reach ones the game created, step time with
 * "wait" commands and check tween end states, event order, countdown text and panel behaviour.
 * Event listeners append strings to the log list, and entries carry Since's elapsed time, so start
 * must be set before any tween is added. Add<T> builds a canvas child with an Image and a child
 * Text, giving colour and fade tweens something to work on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// UI components, from the player and on objects of a scene the player started.
public class UiComponentTests : Play
{
	List<string> log = new List<string>();

	float Fill => Find("Canvas/RevivePanel/ReliveTime/Circle").GetComponent<Image>().fillAmount;

	string Text(string path) => Find(path).GetComponent<Text>().text;

	/// <summary>
	/// Invariant culture and one decimal keep the compared strings free of locale and tiny float
	/// noise.
	/// </summary>
	static string At(Vector3 p) => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", p.x, p.y, p.z);

	[Fact]
	public void ReviveCountdownFillsDown()
	{
		Config("\"reviveMinTime\": 0");
		Start();
		// A fixed random seed and player-only mode keep the round reproducible; the loop below
		// waits at most 300 × 0.1 s for the revive panel.
		Random.InitState(3);
		GameManager.instance.playerOnly = true;
		Do("click Canvas/Play", "wait 1", "axis 1 0");
		for (int i = 0; i < 300 && GameObject.Find("Canvas/RevivePanel") == null; i++) Do("wait 0.1");
		Do("wait 1.5");
		// Between 1.5 s and 3.5 s into the countdown, the fill and the seconds shown both drop (4
		// to 2).
		Assert.InRange(Fill, 0.6f, 0.75f);
		Assert.Equal("4", Text("Canvas/RevivePanel/ReliveTime/Text"));
		Do("wait 2");
		Assert.InRange(Fill, 0.2f, 0.35f);
		Assert.Equal("2", Text("Canvas/RevivePanel/ReliveTime/Text"));
		// A long frame that steps past a whole second still counts it down.
		Find("Canvas/RevivePanel/ReliveTime/Circle").GetComponent<TweenFillAmount>().onValueUpdate.Invoke(0.19f);
		// Pushing the fill to 0.19 jumps the label straight to "1".
		Assert.Equal("1", Text("Canvas/RevivePanel/ReliveTime/Text"));
	}

	[Fact]
	public void NumberTextCountsDownAndFiresAtOnceWhenEqual()
	{
		Start("Home");
		var go = new GameObject("Number");
		go.transform.SetParent(Find("Canvas").transform, false);
		go.AddComponent<Text>();
		var number = go.AddComponent<NumberText>();
		number.format = "x{0}";
		number.onChanged.AddListener(() => log.Add("changed " + number.number));
		Do("wait 0.1");
		// The number is already 0, so Tween(0) fires onChanged at once.
		number.Tween(0);
		Assert.Equal(new[] { "changed 0" }, log);
		number.Tween(10, 4);
		Do("wait 0.5");
		// Halfway from 10 to 4 the label shows x7 through the format string.
		Assert.Equal("x7", Text("Canvas/Number"));
		Do("wait 0.6");
		// onChanged fires once, only when the value reaches 4, not on each step.
		Assert.Equal(new[] { "changed 0", "changed 4" }, log);
		Assert.Equal("x4", Text("Canvas/Number"));
	}

	float start;

	string Since() => System.Math.Round(Time.time - start, 1).ToString(System.Globalization.CultureInfo.InvariantCulture);

	/// <summary>
	/// The listeners record the name and the rounded seconds since start, plus "all" for
	/// onAllComplete.
	/// </summary>
	T Add<T>(string name) where T : Tween
	{
		var go = new GameObject(name);
		go.transform.SetParent(Find("Canvas").transform, false);
		go.AddComponent<Image>();
		new GameObject("Text").AddComponent<Text>().transform.SetParent(go.transform, false);
		var tween = go.AddComponent<T>();
		tween.onComplete.AddListener(g => log.Add(name + " " + Since()));
		tween.onAllComplete.AddListener(g => log.Add(name + " all " + Since()));
		return tween;
	}

	[Fact]
	public void TweensPlayOnStartWithDelayLoopsAndEvents()
	{
		Start("Home");
		start = Time.time;
		var move = Add<TweenMove>("move");
		move.position = new Vector3(10, 0, 0);
		move.delay = 0.5f;
		move.destroyOnComplete = true;
		var scale = Add<TweenScale>("scale");
		scale.scale = new Vector3(2, 2, 1);
		scale.time = 0.5f;
		scale.loopType = iTween.LoopType.pingPong;
		scale.loopTimes = 3;
		var rotate = Add<TweenRotate>("rotate");
		rotate.rotation = new Vector3(0, 0, 90);
		rotate.playDelay = 1f;
		var color = Add<TweenColor>("color");
		color.color = new Color(1, 0, 0);
		bool updated = false;
		color.onUpdate.AddListener(g => updated = true);
		var fade = Add<TweenFade>("fade");
		fade.alpha = 0.2f;
		fade.includeChildren = false;
		var value = Add<TweenFloat>("float");
		value.from = 3;
		value.to = 5;
		value.time = 0.5f;
		value.loopType = iTween.LoopType.loop;
		value.loopTimes = 2;
		float last = 0;
		value.onValueUpdate.AddListener(v => last = v);
		// Move has a 0.5 s delay and is paused for 0.5 s, so it finishes at 2 s instead of 1.5 s.
		Do("wait 0.9");
		move.Pause();
		Do("wait 0.5");
		move.Resume();
		Do("wait 1.2");
		// Sorting removes any dependence on the order in which same-time events fire within a
		// frame.
		log.Sort();
		// Only the two looping tweens log "all" entries. Scale's three 0.5 s ping-pong legs end at
		// 0.5, 1 and 1.5, and float's two 0.5 s loops end at 0.5 and 1.
		Assert.Equal(new[] { "color 1", "fade 1", "float 0.5", "float 1", "float all 1", "move 2", "rotate 2", "scale 0.5", "scale 1", "scale 1.5", "scale all 1.5" }, log);
		// destroyOnComplete removed the object, which Unity's equality reports as null.
		Assert.True(move == null);
		Assert.Equal(2, scale.transform.localScale.x);
		Assert.Equal(90, rotate.transform.eulerAngles.z, 3);
		Assert.True(updated);
		Assert.Equal(new Color(1, 0, 0), color.GetComponentInChildren<Text>().color);
		Assert.Equal(0.2f, fade.GetComponent<Image>().color.a, 3);
		// includeChildren false fades the Image to 0.2 but leaves the child Text at full alpha.
		Assert.Equal(1, fade.GetComponentInChildren<Text>().color.a);
		Assert.Equal(5, last);
	}

	[Fact]
	public void TweenMoveGoesToOrByInLocalOrWorldSpaceAndStopEndsALoop()
	{
		Start("Home");
		start = Time.time;
		var by = Add<TweenMove>("by");
		by.transform.position = new Vector3(1, 1, 0);
		by.transform.eulerAngles = new Vector3(0, 0, 90);
		by.position = new Vector3(2, 0, 0);
		by.offsetMode = true;
		by.localSpace = true;
		var parent = new GameObject("Parent").transform;
		parent.position = new Vector3(5, 5, 0);
		var local = Add<TweenMove>("local");
		local.transform.SetParent(parent, false);
		local.position = new Vector3(1, 0, 0);
		local.localSpace = true;
		var world = Add<TweenMove>("world");
		world.transform.SetParent(parent, false);
		world.position = new Vector3(1, 0, 0);
		var loop = Add<TweenScale>("loop");
		loop.scale = new Vector3(2, 2, 1);
		loop.time = 0.5f;
		loop.loopType = iTween.LoopType.loop;
		// By the world scale: each play moves the same scaled offset.
		var scaled = Add<TweenMove>("scaled");
		scaled.transform.localScale = new Vector3(2, 2, 1);
		scaled.position = new Vector3(1, 0, 0);
		scaled.offsetMode = true;
		scaled.useLossyScale = true;
		Do("wait 1.1");
		// Rotated 90°, the local x axis points along world y, so an offset of (2,0,0) moves (1,1)
		// to (1,3).
		Assert.Equal("(1.0, 3.0, 0.0)", At(by.transform.position));
		// A local target of (1,0,0) under a parent at (5,5) lands at (6,5); without localSpace the
		// same value is taken as a world position.
		Assert.Equal("(6.0, 5.0, 0.0)", At(local.transform.position));
		Assert.Equal("(1.0, 0.0, 0.0)", At(world.transform.position));
		// The endless loop logged at 0.5 s and 1 s; Stop ends it before another completion.
		loop.Stop();
		scaled.Play();
		Do("wait 1.1");
		// With lossy scale 2, each play moves 2 on x: 0 to 2, then 2 to 4, finishing at 1 s and at
		// 2.1 s.
		Assert.Equal("(4.0, 0.0, 0.0)", At(scaled.transform.position));
		log.Sort();
		Assert.Equal(new[] { "by 1", "local 1", "loop 0.5", "loop 1", "scaled 1", "scaled 2.1", "world 1" }, log);
	}

	[Fact]
	public void BlinkSpriteBlinksNTimesThenCallsBack()
	{
		Start("Home");
		var go = new GameObject("Blink");
		var sprite = go.AddComponent<SpriteRenderer>();
		var child = new GameObject("Child").AddComponent<SpriteRenderer>();
		child.transform.SetParent(go.transform, false);
		var blink = go.AddComponent<BlinkSprite>();
		Do("wait 0.1");
		GameManager.instance.SetBraveMode();
		blink.Blink(2, 4, true, "SetNormalMode", GameManager.instance.gameObject);
		var alphas = new List<float>();
		for (int i = 0; i < 8; i++) {
			Do("wait 0.25");
			// The sum covers the parent and child sprites, so 0 and 2 show that both blink
			// together.
			alphas.Add(sprite.color.a + child.color.a);
			// Brave mode lasts through the blinking, and the SetNormalMode callback runs only
			// after the last sample.
			Assert.Equal(i < 7, GameManager.instance.IsBraveMode());
		}
		Assert.Equal(new float[] { 0, 2, 0, 2, 0, 2, 0, 2 }, alphas);
		Do("wait 0.3");
		// After blinking, the sprite's alpha is back to 1.
		Assert.Equal(1, sprite.color.a);
	}

	[Fact]
	public void ToastRisesFadesAndGoes()
	{
		Start();
		// The nickname brave123 makes Play show the brave-mode toast.
		Do("type Canvas/Nickname brave123", "click Canvas/Play", "wait 0.55");
		var toast = Find("Canvas/Toast(Clone)");
		Assert.Equal("Brave mode: every snake has a cannon!", Text("Canvas/Toast(Clone)/Text"));
		Assert.Equal(30, toast.transform.localPosition.y, 3);
		Assert.InRange(toast.GetComponentInChildren<Text>().color.a, 0.9f, 1f);
		Do("wait 0.5");
		// Half a second later the text is about half faded and the background is nearly clear; by
		// 1.1 s the toast is destroyed.
		Assert.InRange(toast.GetComponentInChildren<Text>().color.a, 0.4f, 0.6f);
		Assert.InRange(toast.GetComponent<Image>().color.a, 0.1f, 0.15f);
		Do("wait 0.6");
		Assert.True(toast == null);
	}

	[Fact]
	public void LoadingPanelStartsStopsAndTimesOutWithItsSpinner()
	{
		Start();
		LoadingPanel.StartLoading(2);
		Do("wait 1");
		Assert.True(LoadingPanel.IsLoading());
		// One second into loading, the spinner's z reads 110, that is 250° turned and wrapped into
		// 0–360.
		Assert.Equal(360 - 250, Find("Canvas/LoadingPanel/Loading").transform.eulerAngles.z, 0);
		Assert.DoesNotContain("nothing to click", Do("click Canvas/LoadingPanel/Loading"));
		LoadingPanel.StartLoading(5);
		// A second StartLoading while one is running does not extend it: the first call's 2 s
		// timeout still ends the loading.
		Do("wait 1.1");
		Assert.False(LoadingPanel.IsLoading());
		LoadingPanel.StartLoading(5);
		Do("wait 3");
		Assert.True(LoadingPanel.IsLoading());
		// A fresh 5 s loading is still on after 3 s, and StopLoading ends it at once.
		LoadingPanel.StopLoading();
		Assert.False(LoadingPanel.IsLoading());
	}

	[Fact]
	public void PanelsCancelByBackAndByAClickOutside()
	{
		Start();
		Do("click Canvas/Shop", "wait 1", "click Canvas/Skins/purple", "wait 0.1");
		// Escape cancels the open NotEnoughCoin panel and the game stays in the shop.
		Assert.Contains("Cancel", Do("tap Escape"));
		Assert.Null(GameObject.Find("Canvas/NotEnoughCoin"));
		Assert.Contains("scene: Shop", Do("show Canvas/Coins"));
		Do("click Canvas/Skins/purple", "send GameManager OpenRate", "click Canvas/Skins/purple");
		string back = Do("tap Escape");
		// With Rate open under NotEnoughCoin, Escape cancels only the topmost panel.
		Assert.Contains("NotEnoughCoin/Click/Cancel", back);
		Assert.DoesNotContain("RateForRewardPanel", back);
		var rate = Find("Canvas/RateForRewardPanel").GetComponent<Panel>();
		// With destoryOnClosed off, Close only deactivates the panel, and it no longer counts as
		// opened.
		rate.destoryOnClosed = false;
		Do("send Canvas/RateForRewardPanel Close", "wait 0.1");
		Assert.False(rate.gameObject.activeSelf);
		Assert.False(Panel.IsOpened("RateForRewardPanel"));
		// Escape with no panel open goes back home.
		Assert.Contains("scene: Home", Do("tap Escape", "wait 1", "show Canvas/Play"));
		Do("click Canvas/Shop", "wait 1");
		Do("click Canvas/CoinVideo", "click Canvas/Skins/purple", "click Canvas/NotEnoughCoin/InnerPanel/Button", "wait 0.5");
		Assert.Equal("No video available now, please try again later", Text("Canvas/Toast/Text"));
		Assert.NotNull(Find("Canvas").GetComponent<ToastManager>());
		// A click on the inner panel keeps the rate panel open, while a click on its backdrop
		// cancels it and destroys it.
		Do("tap Escape", "wait 0.5", "send GameManager OpenRate", "click Canvas/RateForRewardPanel/InnerPanel");
		Assert.NotNull(GameObject.Find("Canvas/RateForRewardPanel"));
		Assert.Contains("RateForRewardPanel/Click/Cancel", Do("click Canvas/RateForRewardPanel"));
		Assert.Null(GameObject.Find("Canvas/RateForRewardPanel"));
	}

	[Theory]
	[InlineData(RuntimePlatform.WindowsPlayer)]
	[InlineData(RuntimePlatform.Android)]
	public void ShopTabsColourTheirTextAndAndroidHidesTheCoinTab(RuntimePlatform platform)
	{
		Start();
		// The platform is set after Start, before the shop opens, so the tab layout follows it.
		Application.platform = platform;
		string tabs = Do("click Canvas/Shop", "wait 1", "click Canvas/Tabs/SkillToggle", "show Canvas/Tabs");
		// The selected skill tab's label is expected empty and grey at (50, 150) on Android and at
		// (0, 0) otherwise.
		Assert.Contains("SkillToggle/Text (" + (platform == RuntimePlatform.Android ? "50, 150" : "0, 0") + ") text=\"\" colour=(0.5, 0.5, 0.5, 1)", tabs);
		Assert.Equal(platform != RuntimePlatform.Android, tabs.Contains("CoinToggle"));
	}
}
