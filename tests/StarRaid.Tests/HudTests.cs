/*
 * Checks the battle HUD on ships built from test prefabs. It covers damage numbers, hp bars that
 * leave their ship and follow it, gauges sized from the maxima, bar fades tied to combat, hiding
 * of enemies out of sight, speech bubbles, range circles, trace lines and arrows, screen-edge
 * arrows, alerts, toasts, log lines and the warp charger. Ship builds the unit prefab with its
 * hpbar child, and CommentText installs the UnitHUD prefab that Refs hands out for both sides.
 * Several HUD parts appear only after a second engine step, which is why many tests call Step(2)
 * before reading them.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using static SceneObjects;
using TeamSide = UnitValue.TeamSide;

// The HUD of a battle (BattleScene), on ships built as a unit prefab carries its HUD parts.
public class HudTests
{
	// A ship prefab with an "hpbar" child holding HPBarLine (and, given, a speech bubble and a damage number).
	static UnitValue Ship(TeamSide side, Vector3 position, float shield = 100, float hp = 400, bool bubble = false, Transform damageNumber = null)
	{
		// The prefab name comes from the side, for example "PLAYERShip". The hpbar child sits one
		// unit above the ship, so tests expect the bar at the ship's position plus (0,1,0).
		GameObject prefab = EngineHost.CreatePrefab(side + "Ship");
		GameObject hpbar = Child(prefab, "hpbar");
		hpbar.transform.localPosition = new Vector3(0, 1, 0);
		hpbar.AddComponent<HPBarLine>();
		if (bubble)
			prefab.AddComponent<SpeechBubble>();
		UnitValue value = prefab.AddComponent<UnitValue>();
		value.Side = side;
		// The chained assignments set each maximum and current value to the same number, so the
		// ship starts full. Energy 0 means the ship gets no energy gauge.
		value.MaxShieldPoint = value.ShieldPoint = shield;
		value.MaxHealthPoint = value.HealthPoint = hp;
		value.MaxEnergyPoint = value.EnergyPoint = 0;
		value.DamageNumberPrefab = damageNumber;
		return Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<UnitValue>();
	}

	// The comment text under HUDRoot (Refs.PlayerCommentText): UnitHUD with three gauges, each fading by a TweenAlpha.
	static void CommentText()
	{
		GameObject prefab = EngineHost.CreatePrefab("PlayerComment");
		UnitHUD hud = prefab.AddComponent<UnitHUD>();
		hud.ShieldGage = Gage(prefab, "shield");
		hud.HPBarGage = Gage(prefab, "hp");
		hud.EnergyGage = Gage(prefab, "energy");
		// Player and enemy ships share this one prefab, so both sides get the same three-gauge
		// HUD.
		Refs.Instance.PlayerCommentText = Refs.Instance.EnemyCommentText = prefab.transform;
	}

	static Gage Gage(GameObject parent, string name)
	{
		GameObject empty = Child(parent, name);
		empty.AddComponent<UISprite>();
		// The fade ends at alpha 1, the value the combat test reads on the gauge while IsCombat
		// holds.
		empty.AddComponent<TweenAlpha>().to = 1f;
		Gage gage = new Gage();
		gage.GageEmpty = empty.transform;
		// GageEmpty is the background sprite, and GageImage is its "fill" child. Tests read the
		// width and fillAmount of each.
		gage.GageImage = Child(empty, "fill").AddComponent<UISprite>();
		return gage;
	}

	static UnitHUD Hud(UnitValue ship)
	{
		// HPBar is the comment text that holds UnitHUD, not the hpbar child that stays near the
		// ship.
		return ship.unit.HPBar.GetComponent<UnitHUD>();
	}

	[Fact]
	public void HitsShowDamageNumbersAndTheBarFollowsTheShipUntilItGoes()
	{
		BattleScene.Build();
		// Damage numbers are shown only while this switch is on.
		GameManager.TurnOnDamageNumber = true;
		CommentText();
		GameObject numberPrefab = EngineHost.CreatePrefab("DamageNumber");
		numberPrefab.AddComponent<UIFollowTarget>();
		Child(numberPrefab, "text").AddComponent<HUDText>();
		UnitValue ship = Ship(TeamSide.PLAYER, new Vector3(1, 0, 0), damageNumber: numberPrefab.transform);
		EngineHost.Step(2);

		HUDText numbers = ship.DamageNumber;
		// The number's follow wrapper is parented to HUDRoot, and the HUDText sits on its "text"
		// child, two levels down.
		Assert.Same(HUDRoot.go.transform, numbers.transform.parent.parent);
		Assert.Same(ship.transform, numbers.transform.parent.GetComponent<UIFollowTarget>().target);
		ship.unit.destroyable.applyDamage(30, null, null);     // on the shield
		EngineHost.Run(1.1f);
		ship.unit.destroyable.applyDamage(90, null, null);     // breaks the shield (70 left): 20 on the hull
		// Each hit adds one entry. The first shows the shield damage in the shield colour. The
		// second shows only the 20 that reached the hull, in the normal colour.
		Assert.Equal(new[] { "-30", "-20" }, numbers.Entries.Select(e => e.text));
		Assert.Equal(ship.ShieldHitDamageNumberColor, numbers.Entries[0].color);
		Assert.Equal(ship.NormalHitDamageNumberColor, numbers.Entries[1].color);

		// the hpbar leaves the ship, follows it, and its comment text under HUDRoot follows the hpbar
		Transform hpbar = ship.unit.UnitHUD.transform;
		Transform comment = ship.unit.HPBar;
		// The hpbar has no parent, yet a step after the ship moves to (3,2,0) it is at (3,3,0),
		// keeping its one-unit offset.
		Assert.Null(hpbar.parent);
		Assert.Same(HUDRoot.go.transform, comment.parent);
		Assert.Same(hpbar, comment.GetComponent<UIFollowTarget>().target);
		ship.transform.position = new Vector3(3, 2, 0);
		EngineHost.Step();
		Assert.Equal(new Vector3(3, 3, 0), hpbar.position);

		Object.Destroy(ship.gameObject);
		EngineHost.Step(2);
		// Destroyed Unity objects compare equal to null, so this checks that both HUD parts went
		// away with the ship.
		Assert.True(hpbar == null && comment == null);
	}

	[Fact]
	public void GaugesAreSizedByTheMaximaAndFilledByThePoints()
	{
		BattleScene.Build();
		CommentText();
		UnitValue ship = Ship(TeamSide.PLAYER, Vector3.zero, shield: 100, hp: 400);
		EngineHost.Step(2);                                               // the comment text starts after the hpbar
		UnitHUD hud = Hud(ship);

		// Widths scale with the maxima: shield 100 × 0.07 = 7 and hp 400 × 0.07 = 28. The hp
		// background matches its fill.
		Assert.Equal(7, hud.ShieldGage.GageImage.width);                  // 100 * 0.07
		Assert.Equal(28, hud.HPBarGage.GageImage.width);
		Assert.Equal(28, hud.HPBarGage.GageEmpty.GetComponent<UISprite>().width);
		Assert.Equal(-10f, hud.HPBarGage.GageEmpty.localPosition.y);      // under the shield gauge
		Assert.Equal(ship.HPBarAlpha, hud.HPBarGage.GageEmpty.GetComponent<UISprite>().alpha);
		Assert.True(hud.EnergyGage.GageEmpty == null);                   // no energy: no gauge

		// Of the 150 damage, 100 empties the shield and 50 leaves hp at 350 of 400, a fill of
		// 0.875.
		ship.unit.destroyable.applyDamage(150, null, null);
		EngineHost.Step();
		Assert.Equal(0f, hud.ShieldGage.GageImage.fillAmount);
		Assert.Equal(350f / 400f, hud.HPBarGage.GageImage.fillAmount, 4);
	}

	[Fact]
	public void BarTweensPlayForwardInCombatAndBackAfterTheCombatReset()
	{
		BattleScene.Build();
		CommentText();
		UnitValue ship = Ship(TeamSide.PLAYER, Vector3.zero);
		EngineHost.Step(2);
		UISprite gauge = Hud(ship).HPBarGage.GageEmpty.GetComponent<UISprite>();

		ship.unit.destroyable.applyDamage(10, null, null);
		// A single hit sets IsCombat, and the gauge reads alpha 1 right away.
		Assert.True(ship.unit.IsCombat);
		Assert.Equal(1f, gauge.alpha);
		// Combat lasts CombatReset seconds after the hit. Just before that the alpha is still 1,
		// and 0.2 s later combat ends and the alpha drops back to HPBarAlpha.
		EngineHost.Run(ship.unit.CombatReset - 0.1f);
		Assert.Equal(1f, gauge.alpha);
		EngineHost.Run(0.2f);
		Assert.False(ship.unit.IsCombat);
		Assert.Equal(ship.HPBarAlpha, gauge.alpha);
	}

	static void StepUntil(System.Func<bool> done)
	{
		// The search decides exposure on its own thread, so this polls up to 500 steps with a 1 ms
		// sleep between them. If the condition never holds, it stops quietly and the assertion
		// that follows fails.
		for (int i = 0; i < 500 && !done(); i++)
		{
			Thread.Sleep(1);
			EngineHost.Step();
		}
	}

	[Fact]
	public void AnEnemyOutOfSightHidesItsBarAndItsDrawnBar()
	{
		BattleScene.Build();
		CommentText();
		UnitValue player = Ship(TeamSide.PLAYER, new Vector3(-1, 0, 0), shield: 50, hp: 200);  // the search skips (0,0,0)
		// Hp 150 of 200 makes the drawn hp quad shorter than its maximum, so the fill length can
		// be checked.
		player.HealthPoint = 150;
		UnitValue enemy = Ship(TeamSide.ENEMY, new Vector3(20, 0, 0));
		EngineHost.Step();
		// After the search marks the enemy unexposed, one more step lets the HUD hide the enemy's
		// bar.
		StepUntil(() => !enemy.unit.search.isExposed());
		EngineHost.Step();
		Assert.False(enemy.unit.HPBar.gameObject.activeSelf);

		// the camera's render in a frame draws the bars of the units that can show one: the player's only
		HpBarDrawer drawer = Camera.main.gameObject.AddComponent<HpBarDrawer>();
		EngineHost.Step();
		Vector3 bar = player.transform.position + player.HPBarPos;
		// Eight quad vertices make two quads of four, shield then hp, all for the player. Vertex 1
		// ends the shield at 50 × 0.01 × BarWidthPer100 past the bar start, and vertex 5 ends hp
		// at 150 × 0.01 × BarWidthPer100.
		var quads = GL.vertices.Where(v => v.mode == GL.QUADS).ToArray();
		Assert.Equal(8, quads.Length);                                    // shield and hp quads
		Assert.Equal(bar.x + 50 * 0.01f * drawer.BarWidthPer100, quads[1].position.x, 4);
		Assert.Equal(bar.x + 150 * 0.01f * drawer.BarWidthPer100, quads[5].position.x, 4);
		Assert.Equal(player.HPBarFillColor, quads[5].color);

		// At (0.5,0,0) the enemy is 1.5 from the player, close enough to be exposed again.
		enemy.transform.position = new Vector3(0.5f, 0, 0);
		StepUntil(() => enemy.unit.search.isExposed());
		EngineHost.Step();
		Assert.True(enemy.unit.HPBar.gameObject.activeSelf);
		Assert.True(enemy.canShowHPBar());
	}

	// the HUD root not ready yet: the comment text removes itself, and the enemy's hpbar still follows it with no bar
	[Fact]
	public void WithoutAHudRootAnEnemysHpbarStillFollowsIt()
	{
		BattleScene.Build();
		CommentText();
		// HUDRoot is cleared after the comment-text prefab is set and before the ship is made.
		HUDRoot.go = null;
		UnitValue enemy = Ship(TeamSide.ENEMY, Vector3.zero);
		EngineHost.Step(2);
		Transform hpbar = GameObject.Find("hpbar").transform;

		enemy.transform.position = new Vector3(3, 2, 0);
		EngineHost.Step();
		// HPBar stays null with no HUD root, yet the hpbar still moves to (3,3,0) with its ship.
		Assert.Null(enemy.unit.HPBar);
		Assert.Equal(new Vector3(3, 3, 0), hpbar.position);
	}

	[Fact]
	public void ShipSaysItsLinesInABubbleThatStaysBrieflyAfterIt()
	{
		BattleScene.Build();
		GameManager.TurnOnSpeechBubble = true;
		Localization.language = "English";
		// These are the lines the ship says when hit and when destroyed.
		Localization.Set("English", "ATTACKED", "Under fire!");
		Localization.Set("English", "NORMALSHIP_DESTROY", "Abandon ship!");
		GameObject bubblePrefab = EngineHost.CreatePrefab("Bubble");
		Child(bubblePrefab, "label").AddComponent<UILabel>();
		Refs.Instance.PlayerSpeechBubble = bubblePrefab.transform;
		UnitValue ship = Ship(TeamSide.PLAYER, Vector3.zero, bubble: true);
		EngineHost.Step();

		ship.unit.destroyable.applyDamage(10, null, null);
		// The bubble is created under HUDRoot with Unity's "(Clone)" suffix and follows the ship.
		Transform bubble = HUDRoot.go.transform.Find("Bubble(Clone)");
		UILabel label = bubble.GetComponentInChildren<UILabel>();
		Assert.Equal("Under fire!", label.text);
		Assert.Same(ship.transform, bubble.GetComponent<UIFollowTarget>().target);
		// After 3.1 s the bubble is hidden again.
		EngineHost.Run(3.1f);
		Assert.False(bubble.gameObject.activeSelf);                        // shown for ShowTime

		ship.unit.destroyable.applyDamage(1000, null, null);               // destroyed: its last line, then targetLost
		Assert.Equal("Abandon ship!", label.text);
		Assert.True(bubble.gameObject.activeSelf);
		// By 2.9 s after the kill the ship is gone but the bubble remains; it goes by 3.1 s.
		EngineHost.Run(2.9f);
		Assert.True(ship == null && bubble != null);
		EngineHost.Run(0.2f);
		Assert.True(bubble == null);
	}

	[Fact]
	public void ShowRangeDrawsEachActiveWeaponsRangeAndHideRangeHidesIt()
	{
		BattleScene.Build();
		GameObject prefab = EngineHost.CreatePrefab("RangeShip");
		NormalWeapon gun = Child(prefab, "gun").AddComponent<NormalWeapon>();
		gun.AttackRange = 4;
		GameObject spare = Child(prefab, "spare");
		spare.AddComponent<NormalWeapon>();
		spare.SetActive(false);
		UnitValue value = prefab.AddComponent<UnitValue>();
		// There are three circles. One has a fixed radius of 2 and no bone, one is bound to the
		// active gun and takes its AttackRange of 4, and one is bound to the inactive weapon.
		value.ShipRangeCircleList.Add(new ShipRangeCircle { Radius = 2, Segments = 20, Color = Color.cyan });
		value.ShipRangeCircleList.Add(new ShipRangeCircle { Bone = gun.transform, Segments = 20 });
		value.ShipRangeCircleList.Add(new ShipRangeCircle { Bone = spare.transform, Segments = 20 });
		// A torpedo skill and an inactive Skill0 button make showRange's effect on the skill
		// layout visible.
		value.SkillList.Add(new Skill { Index = Skill.SkillIndex.Torpedo });
		UnitValue ship = Object.Instantiate(prefab).GetComponent<UnitValue>();
		Transform skillButton = Child(UnitSkillLayout.Instance.gameObject, "Skill0").transform;
		UnitSkillLayout.Instance.SkillButtonList.Add(skillButton);
		skillButton.gameObject.SetActive(false);
		EngineHost.Step();

		ship.unit.showRange();
		EngineHost.Step();
		var circles = ship.ShipRangeCircleList;
		// Point 7 of each circle lies on its radius: 2 for the fixed circle and 4 for the gun.
		// Twenty segments give 21 positions, because the loop repeats its first point.
		Assert.Equal(2f, circles[0].Circle.GetComponent<LineRenderer>().GetPosition(7).magnitude, 4);
		Assert.Equal(4f, circles[1].Circle.GetComponent<LineRenderer>().GetPosition(7).magnitude, 4);
		Assert.Equal(21, circles[1].Circle.GetComponent<LineRenderer>().positionCount);
		Assert.Equal(Color.cyan, circles[0].Circle.GetComponent<Renderer>().material.color);
		Assert.Same(ship.transform, circles[0].Circle.parent);
		Assert.Null(circles[2].Circle);                                    // an inactive weapon gets none
		Assert.True(skillButton.gameObject.activeSelf);                    // and its skill layout

		// hideRange hides the circles and the skill buttons in one call, without a step.
		ship.unit.hideRange();
		Assert.False(circles[0].Circle.gameObject.activeSelf || circles[1].Circle.gameObject.activeSelf);
		Assert.False(skillButton.gameObject.activeSelf);
	}

	static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 1e-4f, "got " + actual);
	}

	[Fact]
	public void TraceLineAndArrowStretchBetweenTheirEnds()
	{
		BattleScene.Build();
		Transform origin = new GameObject("origin").transform;
		origin.position = new Vector3(1, 1, 0);
		Transform target = new GameObject("target").transform;
		target.position = new Vector3(1, 5, 0);
		TraceLine line = Object.Instantiate(Refs.Instance.TraceLine).GetComponent<TraceLine>();
		line.set(origin, target);
		EngineHost.Step();
		// The line sits at the midpoint of its ends: (1,1) and (1,5) give (1,3). Its length of 4
		// goes into the y scale.
		AssertNear(new Vector3(1, 3, 0), line.transform.position);
		AssertNear(new Vector3(8 * 0.0031f, 4, 1), line.transform.localScale);     // as wide as the zoom asks
		target.position = new Vector3(4, 1, 0);
		EngineHost.Step();
		// With the target moved to (4,1), the midpoint is (2.5,1) and up points from the target
		// toward the origin.
		AssertNear(new Vector3(2.5f, 1, 0), line.transform.position);
		AssertNear(new Vector3(-1, 0, 0), line.transform.up);                       // along the line

		// an NGUI arrow under its start, as long as the way to its target less the margin, pointing down at it
		GameObject from = new GameObject("from");
		from.transform.localPosition = new Vector3(10, 10, 0);
		GameObject arrowObject = Child(from, "arrow");
		UIWidget widget = arrowObject.AddComponent<UIWidget>();
		Arrow arrow = arrowObject.AddComponent<Arrow>();
		// The arrow starts at x 10 and the target is at x 60. The distance of 50 less MarginHeight
		// 10 gives a height of 40.
		arrow.MarginHeight = 10;
		arrow.Target = target;
		target.localPosition = new Vector3(60, 10, 0);
		EngineHost.Step();
		Assert.Equal(40, widget.height);
		AssertNear(new Vector3(-1, 0, 0), arrowObject.transform.up);
	}

	[Fact]
	public void AnOffScreenTargetGetsAnArrowOnTheScreenEdge()
	{
		BattleScene.Build();                                                // camera at 0,0 showing 25.6 x 16
		GameObject displayer = EngineHost.CreatePrefab("EdgeArrow");
		Child(displayer, "arrow");
		displayer.AddComponent<DirectionDisplay>();
		GameObject target = new GameObject("target");
		target.transform.position = new Vector3(30, 0, 0);
		target.AddComponent<DirectionIndicator>().Displayer = displayer;
		EngineHost.Step(2);

		Transform edge = HUDRoot.go.transform.Find("EdgeArrow(Clone)");
		Assert.True(edge.GetChild(0).gameObject.activeSelf);
		// Half of the 25.6 view width is 12.8, which floors to 12 at the right edge.
		Assert.Equal(new Vector3(12, 0, 0), edge.localPosition);           // right edge, floored to a pixel
		target.transform.position = new Vector3(3, 2, 0);
		EngineHost.Step();
		// When the target is on screen the arrow child is hidden. Destroying the target removes
		// the displayer two steps later.
		Assert.False(edge.GetChild(0).gameObject.activeSelf);
		Object.Destroy(target);
		EngineHost.Step(2);
		Assert.True(edge == null);
	}

	[Fact]
	public void InfoAlertAndDestroySelfCloseThemselvesAfterTheirTime()
	{
		EngineHost.Reset();
		Localization.language = "English";
		Localization.Set("English", "ID_SAVED", "Saved.");
		new GameObject("LobyUI").AddComponent<LobyUI>();
		GameObject alertPrefab = EngineHost.CreatePrefab("InfoAlert");
		Child(Child(alertPrefab, "panel"), "label").AddComponent<UILabel>();
		alertPrefab.AddComponent<InfoAlert>();
		// ShowInfoAlert loads the alert from this resource path.
		EngineHost.RegisterResource("Prefabs/UI/InfoAlert", alertPrefab);
		GameObject toast = new GameObject("toast");
		UIWidget widget = toast.AddComponent<UIWidget>();
		toast.AddComponent<TweenAlpha>().to = 0f;
		UIPlayTween fade = toast.AddComponent<UIPlayTween>();
		fade.enabled = false;
		DestroySelf destroySelf = toast.AddComponent<DestroySelf>();
		destroySelf.PlayTween = fade;
		// The toast waits 1 s, then plays its fade, and destroys itself 1 s later.
		destroySelf.WaitSecond = destroySelf.PlayWaitSecond = 1;

		InfoAlert.ShowInfoAlert("ID_SAVED");
		EngineHost.Step();
		// The alert becomes the first child of LobyUI and shows the localised text for its key.
		Transform alert = LobyUI.Instance.transform.GetChild(0);
		Assert.Equal("Saved.", alert.GetComponentInChildren<UILabel>().text);
		EngineHost.Run(1.1f);
		Assert.True(fade.enabled && widget.alpha == 0f && toast != null);   // faded out after WaitSecond
		EngineHost.Run(1f);
		Assert.True(toast == null && alert != null);
		EngineHost.Run(1f);
		Assert.True(alert == null);                                         // 3 s
	}

	[Fact]
	public void ShowAlertOpensTheDialogAndShowLogAddsALine()
	{
		BattleScene.Build();
		Localization.language = "English";
		Localization.Set("English", "ID_WAVE", "Wave 2 incoming");
		GameObject dialog = EngineHost.CreatePrefab("AlertDialog");
		Child(dialog, "message").AddComponent<UILabel>();
		dialog.AddComponent<AlertDialog>();
		GameManager.Instance.AlertDialogPrefab = dialog;
		Log log = new GameObject("Log").AddComponent<Log>();
		log.LogLinePrefab = EngineHost.CreatePrefab("LogLine");
		log.LogLinePrefab.AddComponent<UILabel>();

		// showAlert shows the text as given, while showLog looks up the localised text for its
		// key.
		GameManager.showAlert("Not enough resource");
		GameManager.showLog("ID_WAVE");
		EngineHost.Step();
		Transform shown = HUDRoot.go.transform.Find("AlertDialog(Clone)");
		Assert.Equal("Not enough resource", shown.GetComponentInChildren<UILabel>().text);
		Assert.Equal("Wave 2 incoming", log.transform.GetChild(0).GetComponent<UILabel>().text);
	}

	[Fact]
	public void WarpChargerCountsItsChargeAndPlaysItsAnimationsAndSounds()
	{
		EngineHost.Reset();
		GameObject prefab = EngineHost.CreatePrefab("WarpCharger");
		prefab.AddComponent<AudioSource>();
		prefab.AddComponent<AudioSource>();
		prefab.AddComponent<Animation>();
		// The first AudioSource plays the charge sound and the second plays the full-charge sound.
		prefab.AddComponent<WarpCharger>().WarpCountText = Child(prefab, "count").AddComponent<TextMesh>();
		WarpCharger charger = Object.Instantiate(prefab).GetComponent<WarpCharger>();
		AudioSource[] sounds = charger.GetComponents<AudioSource>();
		Animation animation = charger.GetComponent<Animation>();
		Assert.Equal("0/4", charger.WarpCountText.text);

		for (int i = 0; i < 5; i++)                                         // the charge animation's events
		{
			// RequireReceiver makes SendMessage log an error if no component handles the event.
			// Five charge events are sent, but the count stops at 4.
			charger.gameObject.SendMessage("playCharginSound", null, SendMessageOptions.RequireReceiver);
			charger.gameObject.SendMessage("chargingUp", null, SendMessageOptions.RequireReceiver);
		}
		Assert.Equal("4/4", charger.WarpCountText.text);
		Assert.Equal(5, sounds[0].playCount);
		Assert.Equal(1, sounds[1].playCount);                               // full: once, while WarpEndCharge plays
		Assert.Equal("WarpEndCharge", animation.playingClip);

		// A full charger gives up its 4 charges and starts the warp clips.
		Assert.Equal(4, charger.getChargingEnergy(Vector3.zero));
		Assert.Equal("WarpOn", animation.playingClip);
		Assert.Equal(new[] { "WarpChargeWithEvent" }, animation.queuedClips);
		Assert.Equal("0/4", charger.WarpCountText.text);                   // the warp used the charge
		Assert.Equal(0, charger.getChargingEnergy(Vector3.zero));           // no second warp while warping
		charger.stop();
		Assert.Null(animation.playingClip);
	}
}
