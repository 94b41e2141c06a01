using UnityEngine;
using Xunit;

// The camera and the field: NGUI's messages on the field (forwarded to FieldScroll), the camera's follow, zoom and sizes.
public class CameraTests
{
	/// <summary>
	/// The pointer is set before the message is sent, so the handler reads the position for that
	/// message; at size 8 with the camera at (0, 0), (390, 300) maps to world ((390 - 640) / 50,
	/// (300 - 400) / 50) = (-5, -2).
	/// </summary>
	static void Send(GameObject target, string message, object value, float x, float y)
	{
		Input.mousePosition = new Vector3(x, y, 0);                 // screen pixels; 50 a world unit at size 8
		target.SendMessage(message, value, SendMessageOptions.RequireReceiver);
	}

	static Touch Finger(int id, float x, float y)
	{
		// Each finger is in the Began phase; SetTouches replaces the whole touch list the next
		// step reads.
		return new Touch { fingerId = id, phase = TouchPhase.Began, position = new Vector2(x, y) };
	}

	[Fact]
	public void DraggingTheFieldScrollsTheCameraInsideItsBoundsAndTheBackgroundMovesByParallax()
	{
		BattleScene.Build();
		Camera camera = Camera.main;
		FieldScroll scroll = FieldScroll.Instance;
		scroll.CameraShowTopPos = 10;      // bounds while dragging: y within ±(10 * 0.1 + 10 - 8) = ±3; on release ±2
		scroll.CameraShowRightPos = 16;    // x within ±(1.6 + 16 - 8 * 0.6) = ±12.8; on release ±11.2
		GameObject field = new GameObject("Field");
		field.AddComponent<TouchFowardToFieldScroll>();
		GameObject star = new GameObject("Star");
		star.tag = "BackgroundObject";
		star.transform.position = new Vector3(1, 1, 5);
		// The star is tagged first and then the background objects are collected again, so the
		// parallax includes it.
		BattleScene.Managers.GetComponent<ScenarioManager>().checkBackgroundObjects();
		EngineHost.Run(0.5f);                                        // a press within 0.3 s of a two-finger tap (time 0) is ignored

		Send(field, "OnPress", true, 640, 400);
		// -100 and -50 px are -2 and -1 world units; the camera's target moves the other way, by
		// (2, 1), and keeps z -10.
		Send(field, "OnDrag", new Vector2(-100, -50), 540, 350);    // the field dragged left and down by (2, 1)
		Assert.Equal(new Vector3(2, 1, -10), scroll.ToMovePos);
		// Five steps are 0.1 s, so the camera is only part of the way there.
		EngineHost.Step(5);
		Assert.InRange(camera.transform.position.x, 0.1f, 1.9f);   // on its way, smoothly
		Send(field, "OnPress", false, 540, 350);
		EngineHost.Run(2f);
		Assert.True(Vector2.Distance(camera.transform.position, new Vector2(2, 1)) < 0.01f);
		// The star's expected (2, 1.5) is its (1, 1) plus the camera's (2, 1) times its depth 5 /
		// 10.
		Assert.Equal(-10f, camera.transform.position.z);
		// a background object moves by the camera's move times a tenth of its depth
		Assert.True(Vector2.Distance(star.transform.position, new Vector2(2, 1.5f)) < 0.01f);

		Send(field, "OnPress", true, 640, 400);
		// -1000 and -250 px are 20 and 5 world units, so the target (2 + 20, 1 + 5) is held at the
		// drag bounds (12.8, 3).
		Send(field, "OnDrag", new Vector2(-1000, -250), -360, 150);  // 20 right and 5 up: held at the drag bounds
		Assert.Equal(new Vector3(12.8f, 3f, -10), scroll.ToMovePos);
		Send(field, "OnPress", false, -360, 150);
		Assert.Equal(new Vector3(11.2f, 2f, -10), scroll.ToMovePos);  // and inside the limits on release

		// With game control off, a press, drag and release leave ToMovePos where it was.
		GameManager.Instance.GameControlActive = false;
		Send(field, "OnPress", true, 640, 400);
		Send(field, "OnDrag", new Vector2(500, 0), 1140, 400);
		Send(field, "OnPress", false, 1140, 400);
		Assert.Equal(new Vector3(11.2f, 2f, -10), scroll.ToMovePos);
	}

	[Fact]
	public void AShiftDragOrATwoFingerTapOnTheFieldSelectsTheShipsInTheRectangle()
	{
		BattleScene.Build();
		Unit a = BattleScene.Spawn(BattleScene.Gunship, new Vector3(-4, 1, 0)).unit;
		Unit b = BattleScene.Spawn(BattleScene.LaserShip, new Vector3(-2, -1, 0)).unit;
		Unit c = BattleScene.Spawn(BattleScene.Gunship, new Vector3(3, 3, 0)).unit;
		EngineHost.Run(0.5f);
		GameObject field = new GameObject("Field");
		field.AddComponent<TouchFowardToFieldScroll>();

		// With LeftShift held, the press and release mark a rectangle instead of scrolling, so
		// ToMovePos stays (0, 0, -10); a (-4, 1) and b (-2, -1) fall inside (-5..-1.5, -2..2) and
		// c (3, 3) does not.
		Input.SetKey(KeyCode.LeftShift, true);
		Send(field, "OnPress", true, 390, 300);                     // world (-5, -2)
		Send(field, "OnPress", false, 565, 500);                    // world (-1.5, 2)
		Input.SetKey(KeyCode.LeftShift, false);
		Assert.Equal(new[] { a.transform, b.transform }, MultiSelection.getSelectedUnitList());
		Assert.Equal(new Vector3(0, 0, -10), FieldScroll.Instance.ToMovePos);

		EngineHost.Run(1f);
		// Here b (-2, -1) and c (3, 3) fall inside the touch rectangle and a (-4, 1) does not.
		Input.SetTouches(Finger(0, 500, 350), Finger(1, 850, 600));  // world (-2.8, -1) and (4.2, 4)
		FieldScroll.Instance.gameObject.SendMessage("OnClick", null, SendMessageOptions.RequireReceiver);
		Assert.Equal(new[] { b.transform, c.transform }, MultiSelection.getSelectedUnitList());
		Send(field, "OnPress", true, 640, 400);                     // the tap's own press, just after: ignored
		Assert.False(FieldScroll.Instance.IsTouchDown);
		Assert.True(MultiSelection.isSelected());

		EngineHost.Run(0.5f);
		// 0.5 s later is past the 0.3 s window that ignores a press after a two-finger tap.
		Send(FieldScroll.Instance.gameObject, "OnClick", null, 640, 400);   // a later one-finger tap clears the selection
		Assert.False(MultiSelection.isSelected());
	}

	[Fact]
	public void TheTouchColliderGrowsWithTheZoom()
	{
		BattleScene.Build();
		Unit ship = TouchTests.Spawn(BattleScene.Gunship, 0, 0);
		EngineHost.Step(2);
		CapsuleCollider collider = ship.GetComponent<CapsuleCollider>();
		TouchSize size = ship.GetComponent<TouchSize>();
		// MaxMultiply 4 over sizes 5 to 50: at 27.5 the size is halfway, so the radius is 1 + 0.5
		// × (4 - 1) = 2.5 times InitRadius.
		size.MaxMultiply = 4;

		Camera.main.orthographicSize = 5;
		EngineHost.Step();
		Assert.Equal(size.InitRadius, collider.radius, 4);
		Camera.main.orthographicSize = 27.5f;                       // half way from 5 to 50: 2.5 times
		EngineHost.Step();
		Assert.Equal(size.InitRadius * 2.5f, collider.radius, 4);
		// The collider's center is moved along z by the same amount as its radius.
		Assert.Equal(collider.radius, collider.center.z, 4);
	}

	[Fact]
	public void TheBackgroundCameraTakesSize96OnAScreenOneAndAHalfTimesAsTallAsWide()
	{
		EngineHost.Reset();
		Screen.width = 800;
		Screen.height = 1280;
		Camera tall = new GameObject("Background").AddComponent<Camera>();
		tall.gameObject.AddComponent<BackgroundCameraScale>();
		EngineHost.Step();
		// After it sets the size, BackgroundCameraScale removes itself; on the wide screen it
		// leaves the size 6 as set.
		Assert.Equal(9.6f, tall.orthographicSize);
		Assert.Null(tall.GetComponent<BackgroundCameraScale>());

		Screen.width = 1280;
		Screen.height = 800;
		Camera wide = new GameObject("Background").AddComponent<Camera>();
		wide.orthographicSize = 6;
		wide.gameObject.AddComponent<BackgroundCameraScale>();
		EngineHost.Step();
		Assert.Equal(6f, wide.orthographicSize);
	}

	[Fact]
	public void APinchZoomsWithinItsRangeAndALobbyShipTapZoomsTheFarawayFieldOntoIt()
	{
		EngineHost.Reset();
		// The lobby scene's name is what the stub's GetActiveScene reports from here on.
		UnityEngine.SceneManagement.SceneManager.activeSceneName = "Loby";
		GameObject faraway = new GameObject("FarawayField");
		faraway.tag = "MainCamera";
		Camera camera = faraway.AddComponent<Camera>();
		camera.orthographicSize = 10;
		FieldScroll scroll = faraway.AddComponent<FieldScroll>();
		Zoom zoom = faraway.AddComponent<Zoom>();
		EngineHost.Step();

		Input.SetTouches(Finger(0, 600, 400), Finger(1, 700, 400));
		EngineHost.Step();
		// The fingers go from 100 px to 300 px apart; the asserts expect this to take ToOrthoSize
		// from 10 down to 6, and Run(3f) lets the camera ease there.
		Input.SetTouches(Finger(0, 500, 400), Finger(1, 800, 400));   // fingers 200 px further apart: zoom in by 4
		EngineHost.Step();
		Assert.Equal(6f, zoom.ToOrthoSize, 3);
		EngineHost.Run(3f);
		Assert.Equal(6f, camera.orthographicSize, 2);
		Input.SetTouches(Finger(0, 600, 400), Finger(1, 700, 400));
		EngineHost.Step();
		// 1000 px further would mean 6 - 20, so the target is held at ZoomDistanceMin.
		Input.SetTouches(Finger(0, 100, 400), Finger(1, 1200, 400));  // by 20: held at the nearest
		EngineHost.Step();
		Assert.Equal(zoom.ZoomDistanceMin, zoom.ToOrthoSize);

		GameObject ship = new GameObject("LobbyShip");
		ship.transform.position = new Vector3(4, 3, 0);
		CapsuleCollider hull = ship.AddComponent<CapsuleCollider>();
		hull.radius = 1.5f;
		ship.AddComponent<PartsControl>().ToZoom = 2.5f;
		GameObject trigger = new GameObject("UnitSelectTrigger");
		trigger.transform.parent = ship.transform;
		trigger.transform.localPosition = Vector3.zero;
		trigger.AddComponent<CapsuleCollider>();
		UnitSelectTrigger select = trigger.AddComponent<UnitSelectTrigger>();
		EngineHost.Step();
		// After a step the trigger has taken the hull's radius 1.5 and the hull collider is off.
		Assert.False(hull.enabled);                                  // the trigger takes the ship's touch
		Assert.Equal(1.5f, trigger.GetComponent<CapsuleCollider>().radius);

		// The click aims the scroll at the ship (4, 3) with its own z, ignores field touches and
		// zooms to the ship's ToZoom 2.5.
		trigger.SendMessage("OnClick", null, SendMessageOptions.RequireReceiver);
		Assert.Equal(new Vector3(4, 3, scroll.ToMovePos.z), scroll.ToMovePos);
		Assert.True(scroll.IsIgnoreTouch);
		EngineHost.Run(3f);
		Assert.Equal(2.5f, camera.orthographicSize, 2);
		// Exit gives touch back and restores the zoom target to 10, with ZoomDistanceMax at 11.5.
		select.Exit();
		Assert.False(scroll.IsIgnoreTouch);
		Assert.Equal(10f, zoom.ToOrthoSize);
		Assert.Equal(11.5f, zoom.ZoomDistanceMax);
	}
}
