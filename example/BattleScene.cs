// The battle scene, as the host builds it (no Unity scene exists here): the managers object, the objects the
// game finds by name or instance, the data tables with the example's own rows, and one prefab template per
// unit row, filled by UnitValue.fillData() as the editor's context menu does. The example program and the
// tests both build their battle with it:
//   BattleScene.Build();                                    // a fresh world with the scene started
//   UnitValue ship = BattleScene.Spawn(BattleScene.Gunship, new Vector3(-3, 0, 0));
using System.Collections.Generic;
using System.Globalization;
using GoogleFu;
using UnityEngine;

public static class BattleScene
{
	// Unit rows (UnitList), each the name of its prefab template.
	public const string Flagship = "PlayerFlagship";
	public const string Gunship = "PlayerGunship";
	public const string Escort = "PlayerEscort";            // a gunship that can join the flagship's fleet
	public const string LaserShip = "PlayerLaserShip";
	public const string MissileShip = "PlayerMissileShip";
	public const string RepairShip = "PlayerRepairShip";
	public const string Raider = "EnemyRaider";
	public const string Cruiser = "EnemyCruiser";
	public const string Platform = "EnemyPlatform";         // an enemy platform (the enemy AI builds and gathers near it)
	public const string Missile = "PlayerMissile";         // the missile ship's launch vehicle
	public const string Carrier = "PlayerCarrier";         // a carrier launching fighters
	public const string Fighter = "PlayerFighter";         // the carrier's fighter

	// Rows of the game's own fixed tables (their row names are the game's; the example fills the first).
	const string LauncherRow = "P01_Torpedo_V2_ATKer_01";
	const string ProximityRow = "P01_Torpedo_V2_ATKer_Proximity";
	const string RepairRow = "P01_Repair_1";

	// Resource paths of the prefabs the rows name.
	const string MissilePath = "Units/PlayerMissile";
	const string LaserBeamPath = "Effects/LaserBeam";
	const string RepairBeamPath = "Effects/RepairBeam";
	const string FighterPath = "Units/PlayerFighter";

	public static GameObject Managers { get; private set; }

	static readonly Dictionary<string, GameObject> sTemplates = new Dictionary<string, GameObject>();

	// A fresh world holding the battle scene, after one step (every Awake and Start has run).
	public static GameObject Build()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;    // the sheets' numbers parse with '.'
		EngineHost.Reset();
		UnityEngine.SceneManagement.SceneManager.activeSceneName = "Battle";
		// the game's statics that outlive a scene (Unity would have run every OnDisable/OnDestroy)
		UnitValue.PlayerUnitCount = 0;
		UnitValue.EnemyUnitCount = 0;
		GameManager.UnitSelectEventList.Clear();
		GameManager.UnitCountLimitList.Clear();
		GameManager.IsMissionClear = GameManager.IsMissionFail = false;
		WarpRegion.RegionList.Clear();
		EnemySpwaner.SpwanerList.Clear();
		EnemySpwaner.AvailableSpwanUnitList.Clear();
		UnitRecover.RecoverWaitUnitList.Clear();
		sTemplates.Clear();

		// the camera, the HUD and the objects found by name or instance
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>().orthographicSize = 8;
		FieldScroll scroll = camera.AddComponent<FieldScroll>();
		camera.AddComponent<CameraMove>().scroll = scroll;
		new GameObject("HUDRoot").AddComponent<HUDRoot>();
		new GameObject("SelectCircle").AddComponent<SelectCircle>();
		new GameObject("UnitSkillLayout").AddComponent<UnitSkillLayout>();
		new GameObject("LeaveFleetButton").AddComponent<LeaveFleetButton>();
		GameObject fog = new GameObject("FogOfWar");
		fog.AddComponent<MeshRenderer>();
		fog.AddComponent<FogOfWar>();

		// the managers
		Managers = new GameObject("Managers");
		Managers.AddComponent<GameManager>().Clear();              // its static unit and search lists
		Refs refs = Managers.AddComponent<Refs>();
		refs.TargetCircle = Placeholder<SpriteRenderer, TargetCircle>("TargetCircle");
		refs.TraceLine = Placeholder<LineRenderer, TraceLine>("TraceLine");
		refs.Circle = Placeholder<Circle>("Circle");
		refs.WarpEffect = Placeholder("WarpEffect");
		refs.SkillPoint = Placeholder("SkillPoint");
		refs.FleetCircle = Placeholder("FleetCircle");
		refs.PlayerNormalHitEffect = refs.EnemyNormalHitEffect = Placeholder("NormalHit");
		refs.PlayerTorpedoHitEffect = refs.EnemyTorpedoHitEffect = Placeholder("TorpedoHit");
		refs.PlayerDirectionHitEffect = refs.EnemyDirectionHitEffect = Placeholder("DirectionHit");
		refs.PlayerDestroyEffect = Placeholder("PlayerDestroy");
		refs.EnemyDestroyEffect = Placeholder("EnemyDestroy");
		refs.PlayerCommentText = Placeholder("PlayerComment");
		refs.EnemyCommentText = Placeholder("EnemyComment");
		Managers.AddComponent<ResourceManager>();
		Managers.AddComponent<PlayerInfo>();
		Managers.AddComponent<Statistics>();
		Managers.AddComponent<ScenarioManager>();
		Managers.AddComponent<PrefInit>();
		Managers.AddComponent<SaveLoadManager>();
		EnemyMainAI ai = Managers.AddComponent<EnemyMainAI>();
		ai.IsDebug = false;
		Managers.AddComponent<DefaultGameModule>();
		FillTables(Managers);

		// the prefabs the rows name, then one template per unit row
		EngineHost.RegisterResource(LaserBeamPath, Placeholder<Animator>("LaserBeam").gameObject);
		EngineHost.RegisterResource(RepairBeamPath, Placeholder<Animator>("RepairBeam").gameObject);
		EngineHost.RegisterResource(MissilePath, Template(Missile, 0.3f, "warhead"));
		Template(Flagship, 2.0f, "gun");
		Template(Gunship, 1.0f, "gun");
		Template(Escort, 1.0f, "gun");
		Template(LaserShip, 1.2f, "laser");
		Template(MissileShip, 1.2f, "launcher");
		Template(RepairShip, 1.0f, "repair");
		Template(Raider, 1.0f, "gun");
		Template(Cruiser, 1.6f, "gun", "laser");
		Template(Platform, 2.0f);
		EngineHost.RegisterResource(FighterPath, Template(Fighter, 0.3f, "gun"));
		Template(Carrier, 1.6f, "hangar");

		EngineHost.Step();
		return Managers;
	}

	// A live unit of that row at the position (its Start runs at the next step).
	public static UnitValue Spawn(string rowName, Vector3 position)
	{
		GameObject unit = UnityEngine.Object.Instantiate(sTemplates[rowName], position, Quaternion.identity);
		return unit.GetComponent<UnitValue>();
	}

	// The prefab template of that row (what a spawner or a spawn rate names).
	public static GameObject Prefab(string rowName)
	{
		return sTemplates[rowName];
	}

	// The example's data, one AddRowGeneric per row as the sheets give them.
	static void FillTables(GameObject module)
	{
		UnitList units = module.AddComponent<UnitList>();
		units.rowNames = new string[] { Flagship, Gunship, Escort, LaserShip, MissileShip, RepairShip, Raider, Cruiser, Missile, Platform, Carrier, Fighter };
		//                  name         grade             side hp   shield def seek speed control  normal     laser      launcher    proximity     repair
		units.AddRowGeneric(UnitRow(Flagship, "FLAG_SHIP", 0, 400, 100, 2, 7, 0.8f, 0, "FlagGun", "", "", "", ""));
		units.AddRowGeneric(UnitRow(Gunship, "STANDARD_SHIP", 0, 120, 0, 1, 6, 1.5f, 2, "Cannon", "", "", "", ""));
		units.AddRowGeneric(UnitRow(Escort, "STANDARD_SHIP", 0, 120, 0, 1, 6, 1.5f, 1, "Cannon", "", "", "", ""));
		units.AddRowGeneric(UnitRow(LaserShip, "TACTICS_SHIP", 0, 100, 30, 0, 7, 1.2f, 2, "", "Beam", "", "", ""));
		units.AddRowGeneric(UnitRow(MissileShip, "TACTICS_SHIP", 0, 100, 0, 0, 8, 1.2f, 2, "", "", LauncherRow, "", ""));
		units.AddRowGeneric(UnitRow(RepairShip, "STANDARD_SHIP", 0, 90, 0, 0, 6, 1.2f, 2, "", "", "", "", RepairRow));
		units.AddRowGeneric(UnitRow(Raider, "STANDARD_SHIP", 1, 80, 0, 1, 6, 1.5f, 2, "RaiderGun", "", "", "", ""));
		units.AddRowGeneric(UnitRow(Cruiser, "GRAND_SHIP", 1, 300, 60, 2, 8, 0.8f, 2, "HeavyGun", "EnemyBeam", "", "", ""));
		units.AddRowGeneric(UnitRow(Missile, "LAUNCHVEHICLE", 0, 5, 0, 0, 3, 4f, 2, "", "", "", ProximityRow, ""));
		units.AddRowGeneric(UnitRow(Platform, "PLATFORM", 1, 500, 0, 3, 6, 0f, 2, "", "", "", "", ""));
		units.AddRowGeneric(UnitRow(Carrier, "GRAND_SHIP", 0, 200, 0, 1, 8, 0.8f, 2, "", "", "", "", "", "CarrierWing"));
		units.AddRowGeneric(UnitRow(Fighter, "FIGHTER", 0, 20, 0, 0, 3, 3f, 2, "FighterGun", "", "", "", ""));

		NormalAttack normal = module.AddComponent<NormalAttack>();
		normal.rowNames = new string[] { "FlagGun", "Cannon", "RaiderGun", "HeavyGun", "FighterGun" };
		//                        range bone   damage fx  scale hit scale rotate before after sounds  targets                      lv    ship  hit+ stun fx piercing
		normal.AddRowGeneric(Row("5", "gun", "12", "", "1", "", "1", "true", "0.3", "1.0", "", "", "SHIP_FIGHTER_PLATFORM", "false", "true", "0", "0", "", "0"));
		normal.AddRowGeneric(Row("5", "gun", "8", "", "1", "", "1", "true", "0.2", "0.6", "", "", "SHIP_FIGHTER_PLATFORM", "false", "true", "0", "0", "", "0"));
		normal.AddRowGeneric(Row("5", "gun", "6", "", "1", "", "1", "true", "0.2", "0.5", "", "", "SHIP_FIGHTER_PLATFORM", "false", "true", "0", "0", "", "0"));
		normal.AddRowGeneric(Row("6", "gun", "10", "", "1", "", "1", "true", "0.4", "1.2", "", "", "SHIP_FIGHTER_PLATFORM", "false", "true", "0", "1", "", "1"));
		normal.AddRowGeneric(Row("2", "gun", "3", "", "1", "", "1", "true", "0.1", "0.4", "", "", "SHIP_FIGHTER_PLATFORM", "false", "true", "0", "0", "", "0"));

		LaserAttack laser = module.AddComponent<LaserAttack>();
		laser.rowNames = new string[] { "Beam", "EnemyBeam" };
		//                       range bone     damage fx            scale core     hit scale rotate sound delay recharge keep cur  front  noAuto trace splash
		laser.AddRowGeneric(Row("6", "laser", "4", LaserBeamPath, "1", "1,1,1", "", "1", "true", "", "0.4", "3", "4", "4", "false", "false", "true", "0.3"));
		laser.AddRowGeneric(Row("6", "laser", "3", LaserBeamPath, "1", "1,1,1", "", "1", "true", "", "0.4", "5", "3", "3", "false", "false", "true", "0"));

		LauncherAttack launcher = module.AddComponent<LauncherAttack>();
		//                          range vehicle      bone        fx  scale before after toTarget sound targets lv ship animator triggers                  side
		launcher.AddRowGeneric(Row("7", MissilePath, "launcher", "", "1", "0.3", "2.5", "true", "", "SHIPS", "false", "true", "", "false", "", "0", "false", "", "0", ""));

		ProximityAttack proximity = module.AddComponent<ProximityAttack>();
		//                           range damage splash range bone       center   extend   fx  scale sound hit scale sound rotate targets  lv     ship   self   stun fx piercing
		proximity.AddRowGeneric(Row("1", "20", "true", "0.5", "warhead", "0,0,0", "0,0,0", "", "1", "", "", "1", "", "true", "SHIPS", "false", "true", "true", "0", "", "2"));

		Repair repair = module.AddComponent<Repair>();
		//                        range bone     heal fx              scale    hit scale rotate sound recharge keep delay height
		repair.AddRowGeneric(Row("5", "repair", "3", RepairBeamPath, "1,1,1", "", "1", "true", "", "2", "5", "0.4", "0.9"));

		module.AddComponent<SkillList>();
		module.AddComponent<SideLauncher>();
		FighterControl fighters = module.AddComponent<FighterControl>();
		fighters.rowNames = new string[] { "CarrierWing" };
		//                          range max freq prepare bone     fighter      noAuto
		fighters.AddRowGeneric(Row("7", "2", "0.5", "3", "hangar", FighterPath, "false"));
		module.AddComponent<GoogleFu.ShipRangeCircle>();
	}

	static List<string> Row(params string[] columns)
	{
		return new List<string>(columns);
	}

	static List<string> UnitRow(string name, string grade, int side, float hp, float shield, float defence, float seek,
		float speed, int control, string normal, string laser, string launcher, string proximity, string repair, string fighter = "")
	{
		string white = "1,1,1,1";
		string hpText = hp.ToString(CultureInfo.InvariantCulture), shieldText = shield.ToString(CultureInfo.InvariantCulture);
		return Row(name, grade, side.ToString(), "60", "10", "3", "1", "1", "1", "0.5", "", "1",
			hpText, hpText, shieldText, shieldText, "0.02", defence.ToString(CultureInfo.InvariantCulture), "0", "100", "0.1",
			seek.ToString(CultureInfo.InvariantCulture), "true", "", speed.ToString(CultureInfo.InvariantCulture), "3", "1", "1",
			name == Missile ? "1" : "0", "10", control.ToString(), "true", "0.2", "1",
			white, white, white, "0.22", white, white, "0.2", white, white,
			"", normal, laser, launcher, proximity, fighter, repair, "");
	}

	// A prefab template named after its unit row: a hull sprite of that size, an hpbar and the fire bones,
	// filled from the tables.
	static GameObject Template(string rowName, float size, params string[] bones)
	{
		GameObject prefab = EngineHost.CreatePrefab(rowName);
		GameObject hull = Child(prefab, "hull");
		hull.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(size, size, 0)) };
		Child(prefab, "hpbar").transform.localPosition = new Vector3(0, size * 0.6f, 0);
		foreach (string bone in bones)
			Child(prefab, bone).transform.localPosition = new Vector3(0, size * 0.4f, 0);
		UnitValue value = rowName == Missile ? prefab.AddComponent<MissileUnit>()
			: rowName == Fighter ? prefab.AddComponent<Fighter>() : prefab.AddComponent<UnitValue>();
		value.ExposureSize = new Vector3(size, size, 0);
		value.ScorePoint = (int)(size * 100);
		value.fillData();
		sTemplates[rowName] = prefab;
		return prefab;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	// A placeholder prefab: an empty template with the components the game's code looks for on it.
	static Transform Placeholder(string name)
	{
		return EngineHost.CreatePrefab(name).transform;
	}

	static Transform Placeholder<T>(string name) where T : Component
	{
		Transform prefab = Placeholder(name);
		prefab.gameObject.AddComponent<T>();
		return prefab;
	}

	static Transform Placeholder<T, U>(string name) where T : Component where U : Component
	{
		Transform prefab = Placeholder<T>(name);
		prefab.gameObject.AddComponent<U>();
		return prefab;
	}
}
