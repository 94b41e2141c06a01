/*
 * Tests player orders given by touch: dragging a ship to move it, releasing on it to stop, tapping
 * an enemy to aim, double-tap selection, GameManager's routing of taps, joining a fleet by
 * dropping on a flagship, and group buttons that make panels. Each message is sent straight to its
 * object with SendMessage while Input.mousePosition holds the matching screen point. Point
 * computes that screen point from the camera scale of BattleScene. Spawn gives each unit a
 * touchable collider. Drag sends press, drag and release in NGUI's order, and a drag that ends
 * where it started works as a tap.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneObjects;

// Player orders by touch, fleets and groups: NGUI's messages sent to the touched object while
// Input.mousePosition holds the screen point, in BattleScene's battle.
public class TouchTests
{
	// BattleScene's camera: at (0, 0), size 8 on 1280x800, so 50 pixels a world unit around the screen's centre.
	static void Point(Vector3 world)
	{
		// Example: world (2, 3) becomes screen (640 + 100, 400 + 150) = (740, 550).
		Input.mousePosition = new Vector3(640 + world.x * 50, 400 + world.y * 50, 0);
	}

	static void Send(Component target, string message, object value, Vector3 world)
	{
		Point(world);
		// RequireReceiver turns a message that no component handles into an error, so a misnamed
		// message fails the test.
		target.gameObject.SendMessage(message, value, SendMessageOptions.RequireReceiver);
	}

	// press on `from`, drag and release at `to`, as NGUI sends them to the pressed object
	static void Drag(Component target, Vector3 from, Vector3 to)
	{
		Send(target, "OnPress", true, from);
		// The drag delta is the world offset times 50 pixels. For example, (-3, 0) to (2, 3) gives
		// (250, 150), and the cast drops z.
		Send(target, "OnDrag", (Vector2)((to - from) * 50), to);
		Send(target, "OnPress", false, to);
	}

	// a unit with the touch collider its prefab has on the touch layer 8 (TouchSize sizes it at Start)
	internal static Unit Spawn(string row, float x, float y)
	{
		UnitValue unit = BattleScene.Spawn(row, new Vector3(x, y, 0));
		unit.gameObject.layer = 8;
		// The capsule's radius is half the exposure width and its height is the exposure height.
		CapsuleCollider touch = unit.gameObject.AddComponent<CapsuleCollider>();
		touch.radius = unit.ExposureSize.x * 0.5f;
		touch.height = unit.ExposureSize.y;
		return unit.unit;
	}

	static Color CircleColor(Transform circle)
	{
		return circle.GetComponent<Renderer>().material.color;
	}

	[Fact]
	public void DraggingAShipShowsItsTargetCircleAndTraceLineAndSendsItToTheReleasePoint()
	{
		BattleScene.Build();
		Unit ship = Spawn(BattleScene.Gunship, -3, 0);
		// Two steps let the spawned unit run its Start, including the TouchSize sizing.
		EngineHost.Step(2);

		// The press selects the ship both in SelectCircle and as GameManager's tap target, and
		// creates the target circle and the trace line.
		Send(ship, "OnPress", true, new Vector3(-3, 0, 0));
		Assert.Same(ship.transform, SelectCircle.Instance.GetTarget());
		Assert.Same(ship.transform, GameManager.Instance.TapTargetUnit);
		TargetCircle circle = Object.FindObjectOfType<TargetCircle>();
		TraceLine line = Object.FindObjectOfType<TraceLine>();
		Assert.Equal(Refs.Instance.TranceLineSelectedColor, CircleColor(circle.transform));

		Vector3 to = new Vector3(2, 3, 0);
		// (250, 150) is the world offset (5, 3) from (-3, 0) to (2, 3), times 50.
		Send(ship, "OnDrag", new Vector2(250, 150), to);
		// The circle's destination is the drag point raised to z 0.2.
		Assert.Equal(new Vector3(2, 3, 0.2f), circle.MoveTo);
		EngineHost.Step();
		Assert.Equal(new Vector3(2, 3, 0.2f), circle.transform.position);
		// The trace line's y scale equals the ship to circle distance, so the line spans the gap.
		Assert.Equal(Vector2.Distance(ship.transform.position, circle.transform.position), line.transform.localScale.y, 3);

		Send(ship, "OnPress", false, to);
		// Release sets the destination to the release point, and the look angle to the angle from
		// the start to that point.
		Assert.Equal(to, ship.destination.TargetPos);
		Assert.Equal(AttributeUtil.getAngle(new Vector3(-3, 0, 0), to), ship.destination.LookAngle);
		EngineHost.Run(12f);
		Assert.True(Vector2.Distance(ship.transform.position, to) <= ship.destination.DistanceTolerance);
		// Both were destroyed, so they compare equal to null through Unity's == operator.
		Assert.True(circle == null && line == null);                // cleared on arrival
	}

	[Fact]
	public void ReleasingOnTheShipStopsItAndNothingHappensWithoutControlOrWhileHalted()
	{
		BattleScene.Build();
		Unit ship = Spawn(BattleScene.Gunship, -3, 0);
		EngineHost.Step(2);
		Drag(ship, ship.transform.position, new Vector3(6, 0, 0));
		EngineHost.Run(2f);

		Vector3 here = ship.transform.position;
		// After 2 seconds toward (6, 0) the ship has moved past x = -2.5.
		Assert.True(here.x > -2.5f);
		// Releasing on the ship itself makes it its own target object, which stops it.
		Drag(ship, here, here);
		Assert.Same(ship.transform, ship.destination.TargetObject);
		EngineHost.Run(3f);
		// It comes to rest within 1.5 units of where it was stopped, well short of the earlier
		// destination.
		Assert.True(Vector2.Distance(ship.transform.position, here) < 1.5f);
		Assert.True(ship.transform.position.x < 6f - 2f);
		Vector3 stopped = ship.transform.position;

		// The tap target is cleared so the asserts can show whether the next drag selects
		// anything.
		GameManager.Instance.TapTargetUnit = null;
		GameManager.Instance.GameControlActive = false;
		Drag(ship, stopped, new Vector3(-6, 4, 0));
		Assert.Null(GameManager.Instance.TapTargetUnit);
		// With control inactive the order is ignored and no target circle is made.
		Assert.Same(ship.transform, ship.destination.TargetObject);
		Assert.Null(Object.FindObjectOfType<TargetCircle>());

		GameManager.Instance.GameControlActive = true;
		ship.IsHalt = true;
		Drag(ship, stopped, new Vector3(-6, 4, 0));
		Assert.Null(GameManager.Instance.TapTargetUnit);
		Assert.Same(ship.transform, ship.destination.TargetObject);
		ship.IsHalt = false;
		// Once the halt is lifted the same drag is taken as an order.
		Drag(ship, stopped, new Vector3(-6, 4, 0));
		Assert.Equal(new Vector3(-6, 4, 0), ship.destination.TargetPos);
	}

	[Fact]
	public void TappingAnEnemyWithAShipSelectedAimsAtItAgainClearsAndADragOnItClearsTheAims()
	{
		BattleScene.Build();
		Unit ship = Spawn(BattleScene.Gunship, -5, 0);
		Unit enemy = Spawn(BattleScene.Raider, 6, 2);
		EngineHost.Step(2);
		// A tap on its own ship selects it.
		Drag(ship, ship.transform.position, ship.transform.position);     // select it

		Vector3 at = enemy.transform.position;
		// A tap on an enemy while a ship is selected makes the enemy that ship's attack target.
		Drag(enemy, at, at);
		Assert.Same(enemy.transform, ship.AttackTarget);
		Transform aim = ship.touchControl.AttackTargetCircle;
		Assert.Same(enemy.transform, aim.GetComponent<TargetCircle>().Target);
		Assert.Equal(Color.red, CircleColor(aim));
		Assert.Equal(Color.red, CircleColor(ship.touchControl.AttackTraceLine));
		// The enemy keeps a list of the touch controls aiming at it.
		Assert.Contains(ship.touchControl, enemy.GetComponent<EnemyTouchControl>().AimTouchList);

		Drag(enemy, at, at);                                               // again: cleared
		Assert.Null(ship.AttackTarget);
		// One step lets the destroyed aim circle compare equal to null.
		EngineHost.Step();
		Assert.True(aim == null);

		Drag(enemy, at, at);
		Assert.Same(enemy.transform, ship.AttackTarget);
		Drag(enemy, at, at + new Vector3(-2, 0, 0));                       // a drag is no tap
		Assert.Null(ship.AttackTarget);
	}

	[Fact]
	public void DoubleTapSelectsEveryShipOfThatNameOnScreenAndTheyAllAimAtATappedEnemy()
	{
		BattleScene.Build();
		Unit a = Spawn(BattleScene.Gunship, -4, 0);
		// Ship b is in view although far from a, since the view spans 8 units above and below the
		// centre.
		Unit b = Spawn(BattleScene.Gunship, 2, -5);
		Spawn(BattleScene.Gunship, 20, 0);                              // off screen (half width 12.8)
		Spawn(BattleScene.LaserShip, -2, 2);                             // another kind
		Unit enemy = Spawn(BattleScene.Raider, 9, 6);
		EngineHost.Step(2);

		// A double click on a selects every Gunship inside the view, in the order they were
		// spawned.
		Send(a, "OnDoubleClick", null, a.transform.position);
		Assert.Equal(new[] { a.transform, b.transform }, MultiSelection.getSelectedUnitList());

		Drag(enemy, enemy.transform.position, enemy.transform.position);
		Assert.Same(enemy.transform, a.AttackTarget);
		Assert.Same(enemy.transform, b.AttackTarget);
		// Giving the selection an order clears the multi selection.
		Assert.False(MultiSelection.isSelected());
	}

	[Fact]
	public void GameManagerRoutesATapToTheBuildButtonTheSelectedShipsSkillOrTheListeners()
	{
		BattleScene.Build();
		Unit ship = Spawn(BattleScene.Gunship, -3, 0);
		// The FSM records the events that the listener components send it.
		PlayMakerFSM fsm = new GameObject("Tutorial").AddComponent<PlayMakerFSM>();
		fsm.gameObject.AddComponent<FieldUnitTapListener>();
		UnitSelectEventListener select = fsm.gameObject.AddComponent<UnitSelectEventListener>();
		select.UnitName = BattleScene.Gunship;
		select.enabled = false;
		select.enabled = true;                                           // registers under the name set
		Animator animator = new GameObject("Turret").AddComponent<Animator>();
		// A charge count of 0 and no delay leave nothing to refuse the skill.
		ship.unitValue.SkillList.Add(new Skill { Index = Skill.SkillIndex.Animator, TargetAnimator = animator, TriggerName = "Open",
			MaxChargingCount = 0, CurrentDelay = 0 });
		EngineHost.Step(2);

		Send(ship, "OnPress", true, ship.transform.position);              // OnUnitTab
		// A unit tap sends OnUnitTap, then OnUnitSelect because the listener is registered under
		// the Gunship name.
		Assert.Equal(new[] { "OnUnitTap", "OnUnitSelect" }, fsm.ReceivedEvents);
		Send(ship, "OnPress", false, ship.transform.position);
		// The skill is chosen by index, without a skill button.
		ship.CurrentSkillIndex = 0;
		TapField(new Vector3(1, 1, 0));
		// The field tap runs the selected ship's skill, then the tap listener sends OnFieldTap.
		Assert.True(animator.IsTriggerSet("Open"));
		Assert.Equal("OnFieldTap", fsm.ReceivedEvents.Last());

		// a build button chosen: the next tap, on a unit too, goes to it and selects nothing
		GameObject button = new GameObject("BuildButton");
		// BuildButton looks these children up by name.
		foreach (string child in new[] { "Overlay", "ResourcePrice", "Selected" })
			new GameObject(child).transform.parent = button.transform;
		button.transform.Find("Overlay").gameObject.AddComponent<UISprite>();
		button.transform.Find("ResourcePrice").gameObject.AddComponent<UILabel>();
		button.AddComponent<UIButton>();
		GameObject built = EngineHost.CreatePrefab("Built");
		// The built unit costs 10 resource.
		built.AddComponent<UnitValue>().BuildNeedResource = 10;
		BuildButton build = button.AddComponent<BuildButton>();
		build.Prefab = built.transform;
		ResourceManager.Instance.CurrentResource = 50;
		// Two steps let the new button and its components start.
		EngineHost.Step(2);
		GameManager.Instance.TapTargetUnit = null;
		GameManager.Instance.OnBuildButtonTab(button.transform);
		// While a build button is chosen, a tap on a unit becomes the warp point of the build, and
		// no unit is selected.
		GameManager.Instance.OnUnitTab(ship.transform, new Vector3(2, 2, 0));
		Assert.Equal(new Vector3(2, 2, 0), build.WarpPoint);
		// At least the cost of 10 was taken from the 50.
		Assert.True(ResourceManager.Instance.CurrentResource < 41);
		Assert.Null(GameManager.Instance.SelectedBuildButton);
		Assert.Null(GameManager.Instance.TapTargetUnit);

		// With control inactive neither kind of tap reaches the listeners.
		GameManager.Instance.GameControlActive = false;
		int events = fsm.ReceivedEvents.Count;
		TapField(new Vector3(1, 1, 0));
		GameManager.Instance.OnUnitTab(ship.transform, ship.transform.position);
		Assert.Equal(events, fsm.ReceivedEvents.Count);
	}

	[Fact]
	public void AShipDroppedOnTheFlagshipJoinsItsFleetKeepsThePlaceItIsMovedToAndLeavesByTheButton()
	{
		BattleScene.Build();
		Unit flag = Spawn(BattleScene.Flagship, 0, 0);
		Unit escort = Spawn(BattleScene.Escort, -3, -2);
		// A UIFollowTarget on the leave button lets the test see which ship the button follows.
		UIFollowTarget follow = LeaveFleetButton.Instance.gameObject.AddComponent<UIFollowTarget>();
		EngineHost.Step(2);

		Send(escort, "OnPress", true, escort.transform.position);
		Send(escort, "OnDrag", new Vector2(150, 100), new Vector3(0.3f, -0.3f, 0));   // over the flagship: the circle snaps to it
		// The release point is 0.3 units off the flagship, yet the circle snaps to the flagship's
		// position.
		Assert.Equal(new Vector3(0, 0, 0.2f), Object.FindObjectOfType<TargetCircle>().MoveTo);
		// Releasing over the flagship puts the escort under its command.
		Send(escort, "OnPress", false, new Vector3(0.3f, -0.3f, 0));
		Assert.Same(flag.transform, escort.underShip.ParentShip);
		Assert.Equal(new[] { escort.transform }, flag.flagShip.UnderCommandUnitList);
		// The escort records the flagship's unique id as its parent id.
		Assert.Equal(flag.unitValue.UniqueId, escort.unitValue.ParentUniqueId);
		// The leave button shows and follows the escort.
		Assert.True(LeaveFleetButton.Instance.gameObject.activeSelf);
		Assert.Same(escort.transform, follow.target);

		Drag(escort, escort.transform.position, new Vector3(2, -2, 0));      // inside the leave range: a new place
		Assert.Same(flag.transform, escort.underShip.ParentShip);
		Drag(flag, Vector3.zero, new Vector3(6, 0, 0));                      // the flagship goes and turns to face +x
		Assert.False(LeaveFleetButton.Instance.gameObject.activeSelf);       // a ship outside any fleet is selected
		EngineHost.Run(15f);
		// The flagship reaches (6, 0) within 15 seconds and turns to face +x on the way.
		Assert.True(Vector2.Distance(flag.transform.position, new Vector3(6, 0, 0)) < 0.05f);
		// (2, -2) from the flagship facing +y is (-2, -2) from it facing +x
		Assert.True(Vector2.Distance(escort.transform.position, new Vector3(4, -2, 0)) < 0.05f);

		Drag(escort, escort.transform.position, escort.transform.position);  // a tap selects it; it keeps following
		Assert.Same(flag.transform, escort.destination.TargetObject);
		Assert.True(LeaveFleetButton.Instance.gameObject.activeSelf);
		// The leave button's click takes the escort out of the fleet and hides the button.
		LeaveFleetButton.Instance.gameObject.SendMessage("OnClick", null, SendMessageOptions.RequireReceiver);
		Assert.Null(escort.underShip.ParentShip);
		Assert.Empty(flag.flagShip.UnderCommandUnitList);
		Assert.False(LeaveFleetButton.Instance.gameObject.activeSelf);

		Drag(escort, escort.transform.position, flag.transform.position);   // dropped on the flagship again
		Assert.Same(flag.transform, escort.underShip.ParentShip);
		// A point one unit beyond the leave range, to the left of the flagship.
		Vector3 far = flag.transform.position - new Vector3(flag.flagShip.getFleetLeaveRange() + 1, 0, 0);
		Drag(escort, escort.transform.position, far);                        // sent beyond the leave range: it leaves
		Assert.Null(escort.underShip.ParentShip);
		Assert.Empty(flag.flagShip.UnderCommandUnitList);
		EngineHost.Run(10f);
		// Once out of the fleet, the escort goes to the drop point as a free ship.
		Assert.True(Vector2.Distance(escort.transform.position, far) < 0.05f);
	}

	// NGUI's group buttons: GroupButtons > a holder its UIPlayTween shows (a TweenAlpha of the holder's widget) > the button.
	static T AddGroupButton<T>(GroupButtons buttons) where T : GroupButton
	{
		// The holder starts at alpha 0 and is tweened from 0, so Shown reads 0 until the
		// UIPlayTween in ShowGroupList shows it.
		GameObject holder = new GameObject("Holder");
		holder.transform.parent = buttons.transform;
		holder.AddComponent<UIWidget>().alpha = 0;
		holder.AddComponent<TweenAlpha>().from = 0;
		buttons.ShowGroupList.Add(holder.AddComponent<UIPlayTween>());
		GameObject go = new GameObject("GroupButton");
		go.transform.parent = holder.transform;
		go.AddComponent<UIWidget>();
		// UIDragObject lets the button be dragged, and it is enabled once the button has a group.
		go.AddComponent<UIDragObject>();
		T button = go.AddComponent<T>();
		GameObject label = new GameObject("Count");
		label.transform.parent = go.transform;
		button.CountLabel = label.AddComponent<UILabel>();
		return button;
	}

	static float Shown(GroupButton button)
	{
		// Reads the holder's alpha: 0 while hidden and 1 once shown.
		return button.transform.parent.GetComponent<UIWidget>().alpha;
	}

	[Fact]
	public void AGroupButtonMakesAPanelTheSelectedShipsFollowWhenItIsDraggedAndDismissReleasesThem()
	{
		BattleScene.Build();
		Unit a = Spawn(BattleScene.Escort, -4, 1);
		Unit b = Spawn(BattleScene.Escort, -4, -1);
		Unit enemy = Spawn(BattleScene.Raider, 9, -6);
		GameObject panelPrefab = EngineHost.CreatePrefab("GroupPanel");
		new GameObject("image").transform.parent = panelPrefab.transform;
		panelPrefab.transform.Find("image").gameObject.AddComponent<SpriteRenderer>();
		// A FlagShip on the panel lets it command the selected ships the way a flagship commands
		// its fleet.
		panelPrefab.AddComponent<FlagShip>();
		panelPrefab.AddComponent<GroupTouchPanel>();
		GroupButtons buttons = new GameObject("GroupButtons").AddComponent<GroupButtons>();
		GroupButton button = AddGroupButton<GroupButton>(buttons);
		button.GroupPanelPrefab = panelPrefab;
		button.ButtonColor = Color.cyan;
		EngineHost.Step(2);

		button.click();                                                      // nothing selected: no group
		Assert.Null(Object.FindObjectOfType<GroupTouchPanel>());
		// The rectangle spans x -5 to -3 and y -2 to 2, so it holds a and b but not the enemy.
		MultiSelection.setSelect(new Rect(-5, -2, 2, 4));
		EngineHost.Step();
		Assert.Equal(1f, Shown(button));                                     // the buttons show on a selection
		button.click();
		GroupTouchPanel panel = Object.FindObjectOfType<GroupTouchPanel>();
		// The panel is placed at the mean position of the selected ships: ((-4, 1) + (-4, -1)) / 2
		// = (-4, 0).
		Assert.Equal(new Vector3(-4, 0, 0), panel.transform.position);
		Assert.Equal(Color.cyan, panel.getColor());
		Assert.Same(panel.transform, SelectCircle.Instance.GetTarget());
		EngineHost.Step();                                                   // the panel's Start takes the selected ships
		Assert.Equal(new[] { a.transform, b.transform }, panel.GetComponent<FlagShip>().UnderCommandUnitList);
		// The count label shows the number of ships in the group.
		Assert.Equal("2", button.CountLabel.text);
		Assert.True(button.GetComponent<UIDragObject>().enabled);
		Assert.False(MultiSelection.isSelected());
		EngineHost.Run(1f);
		Assert.Equal(1f, Shown(button));                                     // a button with a group stays
		// A button with a group slides to local x 15.
		Assert.Equal(15f, button.transform.localPosition.x, 3);

		Drag(panel, panel.transform.position, new Vector3(-4, 6, 0));        // drawn up: the panel faces +y
		EngineHost.Run(15f);
		// After 15 seconds the panel has reached the drag point.
		Assert.True(Vector2.Distance(panel.transform.position, new Vector3(-4, 6, 0)) < 0.01f);
		// (0, 1) and (0, -1) beside the panel facing +x are (-1, 0) and (1, 0) once it faces +y
		Assert.True(Vector2.Distance(a.transform.position, new Vector3(-5, 6, 0)) < 0.05f);
		Assert.True(Vector2.Distance(b.transform.position, new Vector3(-3, 6, 0)) < 0.05f);

		Drag(enemy, enemy.transform.position, enemy.transform.position);     // the selected group aims at a tapped enemy
		Assert.Same(enemy.transform, a.AttackTarget);
		Assert.Same(enemy.transform, b.AttackTarget);

		// Dismissing releases every ship from the group and clears the count.
		button.fleetDismiss();
		Assert.Null(a.underShip.ParentShip);
		Assert.Null(b.destination.TargetObject);
		Assert.Equal(string.Empty, button.CountLabel.text);
		EngineHost.Run(1f);
		// Within a second the panel is destroyed, the button is hidden and it is back at local x
		// 0.
		Assert.True(panel == null);
		Assert.Equal(0f, Shown(button));
		Assert.Equal(0f, button.transform.localPosition.x, 3);
	}

	[Fact]
	public void TheFlagshipGroupButtonAddsTheSelectedShipsToThePlayerFlagshipOrShowsTheFlagship()
	{
		BattleScene.Build();
		Unit flag = Spawn(BattleScene.Flagship, 5, -4);
		Unit a = Spawn(BattleScene.Escort, -4, 1);
		Unit b = Spawn(BattleScene.Escort, -4, -1);
		Spawn(BattleScene.Gunship, -3, 0);                                   // no fleet ship: left out
		// One step lets the spawned units start before the buttons are made.
		EngineHost.Step();
		GroupButtons buttons = new GameObject("GroupButtons").AddComponent<GroupButtons>();
		FlagshipGroupButton button = AddGroupButton<FlagshipGroupButton>(buttons);
		button.FlagshipLabel = new GameObject("FlagshipLabel").AddComponent<UILabel>();
		EngineHost.Step();

		button.click();                                                      // nothing selected: the camera goes to the flagship
		// The camera's target position equals the flagship's x and y.
		Assert.Equal(new Vector2(5, -4), (Vector2)FieldScroll.Instance.ToMovePos);
		Assert.Same(flag.transform, SelectCircle.Instance.GetTarget());

		// The rectangle spans x -5 to -2, so it holds a, b and the Gunship at (-3, 0): three
		// ships.
		MultiSelection.setSelect(new Rect(-5, -2, 3, 4));
		Assert.Equal(3, MultiSelection.getSelectedUnitList().Count);
		button.click();
		// Only the two Escorts join the flagship, in the order they were spawned.
		Assert.Equal(new[] { a.transform, b.transform }, flag.flagShip.UnderCommandUnitList);
		Assert.Equal("2", button.CountLabel.text);
		EngineHost.Run(1f);
		// With ships in the fleet the flagship label moves to local y 20.
		Assert.Equal(20f, button.FlagshipLabel.transform.localPosition.y, 3);

		// A count of 0 moves the label back to local y 0.
		button.setCount(0);
		EngineHost.Run(1f);
		Assert.Equal(0f, button.FlagshipLabel.transform.localPosition.y, 3);
		Assert.True(flag != null);                                           // the flagship is no group panel to destroy
	}
}
