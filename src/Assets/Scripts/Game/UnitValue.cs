/*
 * Holds the tuning data of one game unit as a Unity component and turns it into runtime behaviour.
 * In Awake it adds a Unit component and copies movement, search, effect and avoid values into it.
 * It then attaches control components chosen by ShipControlType, Side and Grade, and Start adds a
 * Beacon for player ships and platforms. OnEnable and OnDisable keep the shared static ship
 * counters and the GameManager player and enemy lists in step with the unit's active state, so
 * Side and Grade must stay fixed while it is enabled. fillData, run from the inspector context
 * menu, rebuilds the stats and the weapon, skill and range-circle lists from table rows fetched by
 * the object's name, mostly through reflection that maps each field to an upper-cased,
 * underscore-prefixed column.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Adds the component to the editor's Add Component menu. The class is meant to sit on a unit's
/// root object, because Awake looks up direct children such as hpbar and hull by name and adds its
/// Unit component to the same object.
/// </summary>
[AddComponentMenu("StarRaid/UnitValue")]
public class UnitValue : MonoBehaviour
{
    /// <summary> 적 총 유닛 숫자(Flagship은 제외. 왜냐하면 데스카운트에는 플레이어 Flagship만 잡히니까.) </summary>
    public static int EnemyUnitCount = 0;

    /// <summary> 우리 총 유닛 숫자(Flagship은 제외. 왜냐하면 데스카운트에는 플레이어 Flagship만 잡히니까.) </summary>
    public static int PlayerUnitCount = 0;

    /// <summary> 함선,플랫폼 등 유닛 등급 </summary>
    public enum ShipGrade
    {
        /// <summary>
        /// Each grade is a single bit, so grades can be OR-ed into masks and tested with &amp;. For
        /// example TACTICS_SHIP (0x4) &amp; SHIPS (0x0F) is 0x4, so IsShip is true, while PLATFORM
        /// (0x20) &amp; SHIPS is 0.
        /// </summary>
        FLAG_SHIP = 0x1,
        GRAND_SHIP = 0x2,
        TACTICS_SHIP = 0x4,
        STANDARD_SHIP = 0x8,
        LAUNCHVEHICLE = 0x10,
        PLATFORM = 0x20,
        FIGHTER = 0x40,
        WORKER = 0x80,

        //조합
        SHIPS = FLAG_SHIP | GRAND_SHIP | TACTICS_SHIP | STANDARD_SHIP,
        /// <summary>
        /// Value 0x2F: any ship bit plus PLATFORM. IsShipAndPlatform uses it to decide touch
        /// control and Beacon setup.
        /// </summary>
        SHIP_AND_PLATFORM = SHIPS | PLATFORM,
        /// <summary>
        /// Value 0x6F: the ship bits plus FIGHTER and PLATFORM.
        /// </summary>
        SHIP_FIGHTER_PLATFORM = SHIPS | FIGHTER | PLATFORM,
        /// <summary>
        /// 0xFF covers all eight single-bit grades. A combined name such as this one can also be
        /// returned by getShipGradeByString when a table cell spells it out.
        /// </summary>
        ALL = 0xff,
        /// <summary>
        /// 0x800 lies outside ALL, so it fails every mask test above. getShipGradeByString returns
        /// it for names it cannot match, and getCanAttackTargetByString drops it.
        /// </summary>
        NONE = 0x0800,
    }

    /// <summary> 유닛 진영 </summary>
    public enum TeamSide
    {
        /// <summary>
        /// Values follow declaration order from 0. fillData casts the table's integer side column
        /// directly, so 0 becomes PLAYER and 1 becomes ENEMY, and reordering the members changes
        /// how stored data is read.
        /// </summary>
        PLAYER,
        ENEMY,
        PIRATE,
        ALLIANCE,
        NONE,
    }

    /// <summary>
    /// Awake uses this to add a FlagShip or UnderShip component; NormalShip adds neither. fillData
    /// casts the table's control-type integer straight into this enum, so member order matters.
    /// </summary>
    public enum ShipType
    {
        FlagShip,
        UnderCommandShip,
        NormalShip,
    }

    /// <summary>
    /// Created by Awake, which gives it a back reference to this component. Awake and the position
    /// setters below dereference it, so the setters must not run before Awake.
    /// </summary>
    [HideInInspector]
    public Unit unit = null;
    /// <summary>
    /// Decides which GameManager list the unit joins, whether the static counters change, which
    /// touch control Awake adds and whether a unique id is generated.
    /// </summary>
    public TeamSide Side = TeamSide.PLAYER;                        /// <summary> 적,아군 유무 </summary>

    /// <summary> 기지(행성)에 특정 유닛이 있나 없나 체크 하기 위해, 전장과 로비 사용하지 않는 유닛을 구분할 필요가 있어서
    /// 추가함</summary>
    [HideInInspector]
    public bool IsRaid = false;
    #region Status

    public bool IsSceneOnly = false;
    /// <summary>
    /// fillData assigns this from a Resources path when the row's field exists. It stays unchanged
    /// when the path is short or does not load.
    /// </summary>
    public Transform UpgradeTree = null;
    public float TotalPower = 0;
    public int ScorePoint = 0;
    public bool IsStartWithEgg = false;

    [Description("유닛 이름-저장 등 다양한곳에 사용 됨")]
    public string UnitName = string.Empty;                                  /// <summary> 유닛 이름 </summary>
    public string UnitDescription = string.Empty;                               /// <summary> 유닛 설명 </summary>
    public ShipGrade Grade = ShipGrade.STANDARD_SHIP;                   /// <summary> 장비 등급 </summary>

    public string TagForCount = string.Empty; 	// 특정 Tag를 통해 특정 유닛만 카운트 할 수 있게

    // 로비에서 flagship 포함 유닛 숫자 세지 못하게, 그리고 ALT + A 했을 때 flagship 하나만 표시할 수 있게
    public Int32 UnitLimitValue = 1;

    [Description("로비에서 위치")]
    public Vector3 LobyPosition = Vector3.zero;
    [Description("전장에서 위치")]
    public Vector3 BattlePosition = Vector3.zero; /// <summary> 전장에서 위치 </summary>

    /// <summary>
    /// Any positive value makes IsDestroyed true. fillData resets it to 0.
    /// </summary>
    [Description("현재로 부터 회복에 필요한 시간")]
    public float CurrentRemainRecoverTime = 0; /// <summary> 현재로 부터 회복에 필요한 시간 </summary>
    [Description("파괴시 회복에 필요한 시간")]
    public float DestroyRecoverTime = 60; /// <summary> 파괴시 회복에 필요한 시간 </summary>

    [Description("건조시 필요한 자원")]
    public float BuildNeedResource = 10; /// <summary> 건조시 필요한 자원 </summary>	
    [Description("건조시 필요한 시간")]
    public float BuildTime = 3; /// <summary> 건조시 필요한 시간 </summary>
    public bool IsBuildComplete = true; /// <summary> 건조가 완료된 유닛인가? </summary>

    [Description("폭발 이펙트가 발생한 시간으로 부터 유닛을 제거 하기 까지의 딜레이.")]
    public float DestroyDelayFromEffect = 0; /// <summary> 폭발 이펙트가 발생한 시간으로 부터 유닛을 제거 하기 까지의 딜레이. </summary>
    public Transform DestroyEffect = null; /// <summary> 파괴시 이펙트</summary>
    [Description("출격시 필요한 워프 에너지")]
    public float NeedEnergyForWarp = 1; /// <summary> 출격시 필요한 워프 에너지</summary>

    /// <summary> 워프 이펙트 스케일 </summary>
    public float WarpEffectScale = 1;

    /// <summary> 파괴 이펙트 스케일 </summary>
    public float DestroyEffectScale = 1;

    /// <summary> 피격 이펙트 스케일 </summary>
    public float HitEffectScale = 1;

    [Description("현재 실드")]
    public float ShieldPoint = 0; /// <summary> 현재 실드</summary>
    [Description("최대 실드")]
    public float MaxShieldPoint = 0; /// <summary> 최대 실드</summary>
    [Description("0.1초당 실드 재생 양")]
    public float ShieldGenAmount = 0; /// <summary> 0.1초당 실드 재생 양 </summary>
    [Description("방어력")]
    public float Defence = 0; /// <summary> 방어력 </summary>
    /// <summary>
    /// Only a positive rate switches on damage avoidance in Awake. Zero or a negative rate leaves
    /// the Unit's own avoid settings untouched.
    /// </summary>
    [Description("회피율")]
    public float AvoidRate = 0; /// <summary> 회피율 </summary>

    [Description("현재 체력")]
    public float HealthPoint = 100; /// <summary> 현재 체력</summary>
    [Description("최대 체력")]
    public float MaxHealthPoint = 100; /// <summary> 최대 체력</summary>

    [Description("최대 에너지")]
    public float MaxEnergyPoint = 100; /// <summary> 최대 에너지</summary>
    [Description("현재 에너지")]
    public float EnergyPoint = 100; /// <summary> 현재 에너지</summary>
    [Description("0.1초당 재생 되는 에너지")]
    public float EnergyRegenPointPerTick = 0.1f; /// <summary> 0.1초당 재생 되는 에너지 </summary>

    /// <summary>
    /// A negative value asks Awake to derive the range from the hull child's renderer bounds. The
    /// final value is also used as the Beacon range in Start and as the green gizmo radius.
    /// </summary>
    [Description("탐색 범위")]
    public float SeekRange = 2.0f; /// <summary> 탐색 범위 </summary>

    [Description("간접 타격의 경우에 데미지를 입는다.")]
    public bool IndirectDamage = true; /// <summary> 간접 타격의 경우에 데미지를 입는다.</summary>

    /// <summary>
    /// fillData rebuilds this from linked range rows. Entries whose bone is set and active are
    /// drawn as wire spheres while the object is selected.
    /// </summary>
    public List<ShipRangeCircle> ShipRangeCircleList = new List<ShipRangeCircle>();
    #endregion

    #region Weapon

    #region AttackTypeValue
    /// <summary>
    /// fillData clears and rebuilds each of the six lists below, with one entry per linked table id
    /// that resolves, in link order.
    /// </summary>
    public List<NormalAttackInfo> NormalAttackInfoList = new List<NormalAttackInfo>();
    public List<LaserAttackInfo> LaserAttackInfoList = new List<LaserAttackInfo>();
    public List<LauncherAttackInfo> LauncherAttackInfoList = new List<LauncherAttackInfo>();
    public List<ProximityAttackInfo> ProximityAttackInfoList = new List<ProximityAttackInfo>();
    public List<FighterControlInfo> FighterControlInfoList = new List<FighterControlInfo>();
    public List<RepairInfo> RepairInfoList = new List<RepairInfo>();
    #endregion

    #endregion

    #region Control

    /// <summary> 이동 속도 </summary>
    public float MoveSpeed = 0.5f;
    /// <summary> 회전 속도 </summary>
    public float RotateSpeed = 1f;
    /// <summary> 가속도 </summary>
    public float Acceleration = 0.1f;
    /// <summary> 감속도 </summary> 
    public float Deceleration = 0.1f;
    /// <summary> 이동 타입 </summary>
    public Movement.MOVE InitMoveType = Movement.MOVE.FowardMove;

    /// <summary>
    /// Awake copies this into TouchSize.MaxMultiply, and only for player ships and platforms.
    /// </summary>
    [Description("화면 확대, 축소시 터치 영역에 적용할 값")]
    public float TouchMultiply = 10;

    /// <summary> 함선 조작 타입 </summary>
    public ShipType ShipControlType = ShipType.NormalShip;

    #endregion

    #region Main Game for global skill

    /// <summary> 즉시 스킬 체크하는 타입 </summary>
    public bool IsCheckSkillTab = true;

    /// <summary>
    /// fillData rebuilds this from the skill link. Each entry also gets its launch bones resolved
    /// from child transforms.
    /// </summary>
    public List<Skill> SkillList = new List<Skill>();
    #endregion

    #region Target Seek
    /// <summary>
    /// Offset of the exposure box from the unit's position. Awake copies it to the search
    /// component, and the selection gizmo draws the box there.
    /// </summary>
    public Vector3 ExposurePoint = Vector3.zero;
    /// <summary>
    /// Awake uses only x and y. When either is zero or negative, the hull bounds are used instead
    /// if a hull exists, and z only affects the gizmo.
    /// </summary>
    public Vector3 ExposureSize = Vector3.zero;
    /// <summary> 공격당해서 이미지가 가려질 수 있도록 허용 범위 </summary>
    public float HullMinAlphaHP_Percent = 0.2f; 
    #endregion

    #region HPBar
    /// <summary>
    /// Set only in Awake, when a child named hpbar exists. canShowHPBar needs it together with
    /// isNeedShowHPBar.
    /// </summary>
    bool mUseHPBar = false; /// <summary> HPBar 의 존재 여부에 따라 ON/OFF. HPBar를 HullD해서 HUD에 그리는 방향으로 바뀔 경우, 이 플래그는 사라진다. </summary>

    public Color HPBarLineColor = Color.white;
    public Color HPBarLineColorInCombat = Color.white;
    public Color HPBarFillColor = new Color(0.27f, 0.78f, 1f);
    public float HPBarAlpha = 0.2196f;
    /// <summary>
    /// Awake overwrites this with the hpbar child's offset from the root, when that child exists.
    /// </summary>
    public Vector3 HPBarPos = Vector3.zero;
    /// <summary>
    /// Only gates canShowHPBar here, and matters only when an hpbar child was found.
    /// </summary>
    [HideInInspector] public bool isNeedShowHPBar = true;	// HPBar 출력 여부. 함선 클릭(선택)시 무조건 출력됨.

    public Color ShieldGageFillColor = new Color(0, 0, 1);
    public Color EnergyGageFillColor = new Color(0, 1, 0);
    #endregion

    #region Damage Number
    public Transform DamageNumberPrefab = null;
    /// <summary>
    /// Created at most once in OnEnable and removed with its holder object in OnDestroy.
    /// </summary>
    [HideInInspector] public HUDText DamageNumber = null;
    public float DamageNumberShowDuration = 0.2f;

    public Color NormalHitDamageNumberColor = Color.red;
    public Color ShieldHitDamageNumberColor = Color.cyan;
    #endregion

    #region AI param
    /// <summary>
    /// Vector3.zero means unset. Awake replaces it with the spawn position with z forced to 0, so a
    /// unit placed exactly at the origin ends up with the same value either way.
    /// </summary>
    public Vector3 DefaultPositionForAI = Vector3.zero;
    public List<Transform> TargetListForAI = new List<Transform>();
    /// <summary>
    /// Offsets from each AI target to this unit. Awake appends missing ones from the starting
    /// positions and keeps entries that are already filled in.
    /// </summary>
    public List<Vector3> TargetListOffsetForAI = new List<Vector3>();
    public List<float> FloatListForAI = new List<float>();
    public List<int> IntListForAI = new List<int>();
    public List<Vector3> PositionListForAI = new List<Vector3>();
    public float DistanceForAI = 3f;
    public float RandomDistanceForAI = 2f;
    public float RandomDistanceMinForAI = 2f;
    public float RandomDistanceMaxForAI = 5f;
    #endregion

    #region Sync Key
    /// <summary>
    /// Awake generates a new GUID for player units whose id is empty. Other sides keep whatever was
    /// set.
    /// </summary>
    public string UniqueId = string.Empty;
    public string ParentUniqueId = string.Empty;
    #endregion

    // Unit Price Id
    public string UnitSubInfoID = string.Empty;

    // ---------------------------------------------------------------
    // is 함수는 xx.unitValue 속성에서 분리함(했는지는 잘 모르겠지만)

    public bool IsDestroyed  // 이 속성은 유닛 자체에게 물어보고 싶다고 허용합니다. (함수나 속성이든)
    {
        // Treats destroyed as still recovering. A CurrentRemainRecoverTime of 12.5 gives true,
        // while 0 or a negative value gives false.
        get
        {
            //상태, 체력, 에너지 등 다양한 이유로 행동이 불가능 해 질 것임.
            //파괴 상태면 그 이유가 있을 것이고, 어쩐 이유로 파괴 상태인지 물어보는 인터페이스임.
            if (CurrentRemainRecoverTime > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public bool IsShip         // 이 속성은 유닛 자체에게 물어보고 싶다고 허용합니다. (함수나 속성이든)
    {
        get
        {
            // A FLAG_SHIP grade passes this mask too, since SHIPS includes its bit. PLATFORM,
            // FIGHTER, WORKER, LAUNCHVEHICLE and NONE do not.
            if ((Grade & (ShipGrade.SHIPS)) > 0)
            {
                return true;
            }
            return false;
        }
    }

    public bool IsShipAndPlatform         // 이 속성은 유닛 자체에게 물어보고 싶다고 허용합니다. (함수나 속성이든)
    {
        get
        {
            // The 0x2F mask adds PLATFORM to the ship bits, so a PLATFORM unit (0x20) passes while
            // a FIGHTER (0x40) does not.
            if ((Grade & (ShipGrade.SHIP_AND_PLATFORM)) > 0)
            {
                return true;
            }
            return false;
        }
    }

    public bool IsEnemySide  // Side == ENEMY or PIRATE 일때
    {
        get
        {
            // PIRATE counts as enemy here; ALLIANCE and NONE do not.
            if (Side == TeamSide.ENEMY || Side == TeamSide.PIRATE)
            {
                return true;
            }
            return false;
        }
    }

    public bool canShowHPBar()
    {
        // Both conditions must hold: the prefab needs an hpbar child found in Awake, and
        // isNeedShowHPBar must be on.
        if (mUseHPBar && isNeedShowHPBar)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary> 유닛에게 프리팹에 값 채우라고 하기. </summary>
    public virtual void Awake()
    {
        //동적으로 붙히기
        unit = gameObject.AddComponent<Unit>();

        // Builds the runtime Unit from this data, starting with the effect scales and the hull
        // alpha threshold and then the movement settings. Values are copied once here, so later
        // edits to these fields do not reach the Unit through this method.
        unit.WarpEffectScale = this.WarpEffectScale;
        unit.destroyable.DestroyEffectScale = this.DestroyEffectScale;
        unit.destroyable.HullMinAlphaHP_Percent = this.HullMinAlphaHP_Percent;
        
        //값 전달
        unit.movement.MoveSpeed = MoveSpeed;
        unit.movement.RotateSpeed = RotateSpeed;
        unit.movement.Acceleration = Acceleration;
        unit.movement.Deceleration = Deceleration;
        // The initial move mode comes from InitMoveType, which fillData may have set from the
        // table.
        unit.movement.CurrentMove = InitMoveType;
        // Back reference so the Unit and its parts can read the rest of the data from this
        // component.
        unit.unitValue = this;

        // hp bar pos 구하기 해서 -->as를 predix로 붙이고 싶어했으나 일단 hpbar로 변경함
        Transform hpBarTransform = this.transform.Find("hpbar");
        // Transform.Find with a plain name searches only direct children. The offset is in world
        // space at Awake time: a root at (2,1,0) and hpbar at (2,1.5,0) give HPBarPos (0,0.5,0),
        // replacing any inspector value.
        if (hpBarTransform != null)
        {
            mUseHPBar = true;
            HPBarPos = hpBarTransform.position - gameObject.transform.position;
        }

        // The rate is copied only when avoidance is switched on.
        if (AvoidRate > 0)
        {
            unit.destroyable.UseAvoidDamage = true;
            unit.destroyable.AvoidRate = AvoidRate;
        }

        // SeekRange is 0 or minus value, seek range is size of bone of hull
        if (SeekRange < 0)
        {
            // Uses half of the larger hull renderer extent, so bounds of 4 by 2 give a range of 2.
            // Without a hull child SeekRange stays negative, and a value of exactly 0 is not
            // derived and stays 0.
            Transform hull = this.transform.Find("hull");
            if (hull != null)
            {
                SeekRange = Mathf.Max(hull.GetComponent<Renderer>().bounds.size.x, hull.GetComponent<Renderer>().bounds.size.y) * 0.5f;
            }
        }
        // Copied after the derivation so the search component gets the final range.
        unit.search.SeekRange = SeekRange;

        //상속 구조를 몰라서 일단 이렇게 체이스 한다.
        switch (ShipControlType)
        {
            // Only FlagShip and UnderCommandShip add a component; NormalShip and any other value
            // fall through to default.
            case ShipType.FlagShip:
                unit.flagShip = gameObject.AddComponent<FlagShip>();
                break;
            case ShipType.UnderCommandShip:
                unit.underShip = gameObject.AddComponent<UnderShip>();
                break;
			default:
				break;
		}

        // Player ships and platforms get touch control plus a TouchSize capped by TouchMultiply,
        // and enemy ships and platforms get EnemyTouchControl. Fighters, workers, launch vehicles,
        // and units of other sides get neither.
        if (Side == TeamSide.PLAYER && IsShipAndPlatform)
        {
            unit.touchControl = gameObject.AddComponent<TouchControl>();

            TouchSize size = gameObject.AddComponent<TouchSize>();
            size.MaxMultiply = TouchMultiply;
        }
        else if (Side == TeamSide.ENEMY && IsShipAndPlatform)
        {
            gameObject.AddComponent<EnemyTouchControl>();
		}


		// The inspector size is used only when both x and y are positive. Otherwise the hull
		// bounds are used, and if there is no hull either, the search size is left untouched.
		unit.search.ExposurePoint = ExposurePoint;
		if( ExposureSize.x > 0 && ExposureSize.y > 0 )
		{
			unit.search.ExposureSize = new Vector2( ExposureSize.x, ExposureSize.y );
		}
		else if( unit.hull != null )
		{
			unit.search.ExposureSize = new Vector2( unit.hull.bounds.size.x, unit.hull.bounds.size.y );
		}

        if (DefaultPositionForAI == Vector3.zero)
        {
            DefaultPositionForAI = new Vector3(transform.position.x, transform.position.y, 0);
        }

        // Null targets are skipped. An offset is appended only while the offset list has no entry
        // at index i, so existing offsets are never overwritten.
        for (int i = 0; i < TargetListForAI.Count; i++)
        {
            Transform target = TargetListForAI[i];
            if (target == null)
            {
                continue;
            }

            if (TargetListOffsetForAI.Count <= i)
            {
                // The offset points from the target to this unit: a unit at (5,0,0) and a target
                // at (2,0,0) give (3,0,0).
                TargetListOffsetForAI.Add(transform.position - target.position);
            }
        }

		// The comparison is against the empty string, so a null UniqueId is left null.
		if( Side == TeamSide.PLAYER && UniqueId == string.Empty )
		{
			UniqueId = Guid.NewGuid().ToString();
		}

        // The unit is recorded as made only when the Statistics singleton exists.
        if (Statistics.Instance != null)
        {
            Statistics.Instance.addMakedUnit(this);
        }

        LauncherValidate();
    }

    /// <summary>
    /// Runs after this component's Awake, so SeekRange here already holds any hull-derived value.
    /// Only player ships and platforms get a Beacon of that range.
    /// </summary>
    void Start()
    {
        if (IsShipAndPlatform && Side == TeamSide.PLAYER)
        {
            Beacon beacon = gameObject.AddComponent<Beacon>();
            beacon.Range = SeekRange;
        }
    }

    /// <summary> 표적 목록 갱신 </summary>
    void OnEnable()
    {
        // The damage-number label is created only when the global switch is on, a prefab is set
        // and no label exists yet, so re-enabling the unit reuses the first label. It is added
        // under the HUD root and follows this transform.
        if (GameManager.TurnOnDamageNumber && DamageNumberPrefab != null && DamageNumber == null)
        {
            var obj = NGUITools.AddChild(HUDRoot.go, DamageNumberPrefab.gameObject);
            DamageNumber = obj.GetComponentInChildren<HUDText>();
            obj.GetComponent<UIFollowTarget>().target = transform;
        }

        // Registration mirrors OnDisable: PLAYER and ENEMY units change their static counter only
        // when Grade has a ship bit, ALLIANCE and PIRATE only join the player or enemy list, and
        // NONE does nothing. If Side or Grade changed while the unit is enabled, the later
        // decrement would hit a different counter or list than this increment.
        switch (Side)
        {
            case TeamSide.PLAYER:
			{
				// 함선 및 플랫폼 숫자 체크 원본
				if ((Grade & (ShipGrade.SHIPS)) > 0)
				{
					PlayerUnitCount++;
				}
				GameManager.addPlayerUnit(this.transform);
			}
				break;
            case TeamSide.ALLIANCE:
                GameManager.addPlayerUnit(this.transform);
                break;
            case TeamSide.ENEMY:
			{
				// 함선 및 플랫폼 숫자 체크 원본
				if( (Grade & (ShipGrade.SHIPS)) > 0 )
				{
					EnemyUnitCount++;
				}
				GameManager.addEnemyUnit(this.transform);
			}
				break;
            case TeamSide.PIRATE:
                GameManager.addEnemyUnit(this.transform);
                break;
        }
    }

    /// <summary> 유닛 죽음. AI Target 목록 갱신 </summary>
    void OnDisable()
    {
        // Undoes OnEnable with the same Side and Grade tests, so a ship that is disabled and
        // re-enabled is counted once at any moment.
        switch (Side)
        {
            case TeamSide.PLAYER:
			{
				// 함선 및 플랫폼 숫자 체크 원본
				if ((Grade & (ShipGrade.SHIPS)) > 0)
				{
					PlayerUnitCount--;
				}
				GameManager.removePlayerUnit(this.transform);
			}
				break;
            case TeamSide.ALLIANCE:
                GameManager.removePlayerUnit( this.transform );
                break;
            case TeamSide.ENEMY:
			{
				// 함선 및 플랫폼 숫자 체크 원본
				if( (Grade & (ShipGrade.SHIPS)) > 0 )
				{
					EnemyUnitCount--;
				}
				
				GameManager.removeEnemyUnit(this.transform);
			}
				break;
            case TeamSide.PIRATE:
                GameManager.removeEnemyUnit( this.transform );
                break;
        }
    }

    /// <summary>
    /// The unit is recorded as destroyed only when the Statistics singleton exists. The damage
    /// label's holder lives under the HUD root rather than under this unit, so it is destroyed here
    /// through the label's parent.
    /// </summary>
    void OnDestroy()
    {
        if (Statistics.Instance != null)
        {
            Statistics.Instance.addDestroiedUnit(this);
        }

        if (DamageNumber != null)
        {
            Destroy(DamageNumber.transform.parent.gameObject);
        }
    }

    /// <summary>
    /// Editor drawing while selected: the red exposure box, each active range circle, green boxes
    /// for proximity attacks sized by their range, the AI home point and the seek range.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1, 0, 0, 0.3f);
        Gizmos.DrawCube(transform.position + ExposurePoint, ExposureSize);

        foreach (ShipRangeCircle sRange in ShipRangeCircleList)
        {
            if (sRange == null)
            {
                continue;
            }

            if (sRange.Bone == null)
            {
                continue;
            }

			// Circles whose bone object is inactive are hidden, as are null entries and entries
			// without a bone.
			if( !sRange.Bone.gameObject.activeSelf )
			{
				continue;
			}

            Gizmos.color = sRange.Color;
            Gizmos.DrawWireSphere(sRange.Bone.position, sRange.Radius);
        }

        Gizmos.color = new Color(0, 1, 0, 0.4f);
        if (ProximityAttackInfoList.Count > 0)
        {
            foreach (ProximityAttackInfo info in ProximityAttackInfoList)
            {
                if (info.FireBone != null && info.CollisionSizeUseAttackRange)
                {
                    // The box is 2 × AttackRange on each side, so a range of 1.5 gives a 3 by 3
                    // square centred on the fire bone. It is drawn only when the attack uses its
                    // range as collision size.
                    Gizmos.DrawCube(info.FireBone.position, new Vector3(info.AttackRange * 2, info.AttackRange * 2, 0));
                }
            }
        }

        Gizmos.color = new Color(0, 0.5f, 1f, 0.5f);
        // Drawn in world space at DefaultPositionForAI. Before Awake this can still be zero, which
        // places it at the origin.
        Gizmos.DrawSphere(DefaultPositionForAI, 0.2f);

        Gizmos.color = new Color(0, 1, 0, 0.3f);
        Gizmos.DrawWireSphere(transform.position, SeekRange);
    }

    public void LauncherValidate()
    {
        foreach (LauncherAttackInfo info in LauncherAttackInfoList)
        {
            if (info.FireBone == null)
            {
            }
            foreach (SideLauncherAttackInfo sideInfo in info.SideLauncherInfoList)
            {
                if (sideInfo.FireBone == null)
                {
                }
            }
        }
    }

    /// <summary>
    /// Both position setters move the unit at once and set its destination to the same point. They
    /// need the Unit created in Awake.
    /// </summary>
    public void setLobyPosition()
    {
        unit.movement.setPosition(LobyPosition);
        unit.destination.TargetPos = LobyPosition;
    }

    public void setBattlePosition()
    {
        unit.movement.setPosition(BattlePosition);
        unit.destination.TargetPos = BattlePosition;
    }

    /// <summary>
    /// Shows damage as a negative number in the given colour, so 25 appears as -25. Nothing happens
    /// when no damage label was created.
    /// </summary>
    public void showDamage(Color color, float damage)
    {
        if (DamageNumber != null)
        {
            DamageNumber.Add(-damage, color, DamageNumberShowDuration);
        }
    }



    /// <summary>
    /// Uses the GameObject's name, which may carry a suffix such as "(Clone)" after instantiation.
    /// </summary>
    public string getUnitNameForUI()
    {
        return GetUnitNameForUI(gameObject.name);
    }

    /// <summary>
    /// Cuts everything from the first '(' and trims, so "Cruiser (Clone)" looks up the key
    /// "Cruiser". A name without '(' is looked up unchanged, and unitName must not be null.
    /// </summary>
    public static string GetUnitNameForUI(string unitName)
    {
        if( unitName.Contains( "(" ) )
        {
            var words = unitName.Split(new char[] { '(' });
            return Localization.Get(words[0].Trim());
        }
        return Localization.Get(unitName);
    }

    #region member function in refactory
    /// <summary>
    /// Copies table columns into the public fields of curretObject by reflection, matching a field
    /// named Foo with the data field _FOO (MaxHealthPoint with _MAXHEALTHPOINT). It always returns
    /// true, and a null currentObjectType copies nothing.
    /// </summary>
    private bool fillObject(object curretObject, System.Type currentObjectType, object dataObject, System.Type dataObjectType)
    {
        if (currentObjectType != null)
        {
            var fields = currentObjectType.GetFields();
            foreach (var field in fields)
            {
                var type = field.FieldType;

                // && binds tighter than ||, so this accepts non-enum value types (numbers, bools,
                // vectors), strings, and the field named CanAttackTarget. Other enums and
                // reference types are skipped, which is why fillData assigns Grade, Side and the
                // move and control types itself.
                if (type.IsValueType && !type.IsEnum || type == typeof(string) || field.Name == "CanAttackTarget")
                {
                    var nameOfField = "_" + field.Name.ToUpper();
                    var dataField = dataObjectType.GetField(nameOfField);

                    if (dataField != null)
                    {
                        var value = dataField.GetValue(dataObject);

                        if (nameOfField.CompareTo("_CANATTACKTARGET") == 0)
                        {
                            // CanAttackTarget is stored as a list of grade names. It is turned
                            // into the summed grade bits and then into the field's enum type, so
                            // "FIGHTER PLATFORM" becomes 0x60.
                            value = Enum.ToObject(type, getCanAttackTargetByString(value.ToString()));
                        }

                        // Convert.ChangeType adapts the stored value to the field's type, such as
                        // an integer column into a float field. A value that cannot be converted
                        // throws and stops the fill.
                        field.SetValue(curretObject, Convert.ChangeType(value, type));
                    }
                }
                else if (type == typeof(Animator))
                {
                    // Animator fields hold a child path, and the Animator on that child is
                    // assigned. A path of one character or less, a missing child or a child
                    // without an Animator leaves the field as it was.
                    var nameOfField = "_" + field.Name.ToUpper();
                    var dataField = dataObjectType.GetField(nameOfField);

                    if (dataField != null)
                    {
                        var path = (string)dataField.GetValue(dataObject);

                        if (path != null && path.Length > 1)
                        {
                            var transform = this.transform.Find(path);
                            if (transform != null)
                            {
                                var animator = transform.GetComponent<Animator>();
                                if (animator != null)
                                {
                                    field.SetValue(curretObject, Convert.ChangeType(animator, type));
                                }
                            }
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the value of the named public field of obj, or null when objType has no such field.
    /// </summary>
    private object getValueOfInstance(object obj, System.Type objType, string valueName)
    {
        var nameField = objType.GetField(valueName);
        if (nameField != null)
        {
            return nameField.GetValue(obj);
        }
        return null;
    }

    /// <summary>
    /// Builds a multi-line summary of positive stats only: MaxHealthPoint 100, Defence 5 and the
    /// rest 0 give the lines "HP : 100" and "Defence : 5". Zero or negative stats, including an
    /// underived negative SeekRange, are left out.
    /// </summary>
    public string getStatus()
    {
        string status = string.Empty;

        if (MaxHealthPoint > 0)
        {
            status = "HP : " + MaxHealthPoint;
        }

        if (MaxShieldPoint > 0)
        {
            status += "\nShield : " + MaxShieldPoint;
        }

        if (MaxEnergyPoint > 0)
        {
            status += "\nEnergy : " + MaxEnergyPoint;
        }

        if (Defence > 0)
        {
            status += "\nDefence : " + Defence;
        }

        if (AvoidRate > 0)
        {
            status += "\nAvoid : " + AvoidRate;
        }

        if (SeekRange > 0)
        {
            status += "\nSight range : " + SeekRange;
        }
        return status;
    }

    /// <summary>
    /// Context-menu action that reloads this unit's data from the default tables, keyed by the
    /// object's name. It does nothing when the module or the row is missing, so an object whose
    /// name has no row keeps its current values.
    /// </summary>
    [ContextMenu("데이터 채우기")]
    public void fillData()
    {
        if (DefaultGameModule.Instance == null)
        {
            return;
        }

        var defaultValue = DefaultGameModule.Instance.GetUnitData(name);
        if (defaultValue == null)
        {
            return;
        }

        // Reflection copies the matching plain fields first. Right after, the enum fields it skips
        // and a few values that need their own handling are set by hand.
        fillObject(this, typeof(UnitValue), defaultValue, typeof(GoogleFu.UnitListRow));
        // An unknown grade name yields NONE, which fails every grade mask.
        Grade = getShipGradeByString(defaultValue._GRADE.ToString());
        // Side and the two enum fields below are cast from integers, which relies on the enum
        // member order.
        Side = (TeamSide)defaultValue._SIDE;
        HullMinAlphaHP_Percent = defaultValue._HULLMINALPHAHPPERCENT;
        // Scene positions and the recovery timer are reset rather than read from the table. Later
        // calls to setLobyPosition or setBattlePosition therefore move the unit to the origin
        // until the positions are set again, and the unit is not destroyed.
        LobyPosition = Vector3.zero;
        BattlePosition = Vector3.zero;

        CurrentRemainRecoverTime = 0;

        // A path that does not load keeps the previous DestroyEffect.
        var destroyEffect = Resources.Load<Transform>(defaultValue._DESTROYEFFECT);
        if (destroyEffect != null)
        {
            DestroyEffect = destroyEffect;
        }

        InitMoveType = (Movement.MOVE)defaultValue._INITMOVETYPE;
        ShipControlType = (ShipType)defaultValue._SHIPCONTROLTYPE;

        // Looked up by reflection, so a row type without _UPGRADETREE leaves UpgradeTree
        // unchanged.
        var upgradetree = typeof(GoogleFu.UnitListRow).GetField("_UPGRADETREE");
        if (upgradetree != null)
        {
            setPrefabByString(ref UpgradeTree, (string)upgradetree.GetValue(defaultValue));
        }

        // Each link list below follows the same steps: clear the list, split the link on commas
        // and spaces, and look up each id. Ids with no row are skipped without advancing index;
        // each found id gets a filled entry that is appended. A link of one character or less is
        // ignored, so "R1, R2" with only R1 in the table gives one circle.
        ShipRangeCircleList.Clear();
        if (defaultValue._SHIPRANGECIRCLELINK != null && defaultValue._SHIPRANGECIRCLELINK.Length > 1)
        {
            var words = defaultValue._SHIPRANGECIRCLELINK.Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            int index = 0;
            foreach (var word in words)
            {
                var data = DefaultGameModule.Instance.GetShipRangeData(word);
                if (data == null)
                {
                    continue;
                }

                ShipRangeCircle current;
                if (index < ShipRangeCircleList.Count)
                {
                    current = ShipRangeCircleList[index];
                }
                else
                {
                    current = new ShipRangeCircle();
                }

                // The bone is resolved before the reflection copy. The copy does not touch
                // Transform fields, so either order gives the same entry.
                setBoneByString(ref current.Bone, data._BONE);
                fillObject(current, typeof(ShipRangeCircle), data, typeof(GoogleFu.ShipRangeCircleRow));

                if (index >= ShipRangeCircleList.Count)
                {
                    ShipRangeCircleList.Add(current);
                }
                index++;
            }
        }

        SkillList.Clear();
        if (defaultValue._SKILLLINK != null && defaultValue._SKILLLINK.Length > 1)
        {
            var words = defaultValue._SKILLLINK.Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            int index = 0;
            foreach (var word in words)
            {
                var data = DefaultGameModule.Instance.GetSkillData(word);
                if (data == null)
                {
                    continue;
                }

                Skill current;
                if (index < SkillList.Count)
                {
                    current = SkillList[index];
                }
                else
                {
                    current = new Skill();
                }
                fillObject(current, typeof(Skill), data, typeof(GoogleFu.SkillListRow));
                
                // Index and Method are enums, which fillObject skips, so they are cast here from
                // the row, with Method read by field name.
                current.Index = (Skill.SkillIndex)(data._INDEX);

                current.Method = (Skill.SkillMethod)getValueOfInstance(data, typeof(GoogleFu.SkillListRow), "_METHOD");
                setPrefabByString(ref current.LaunchVehiclePrefab, data._LAUNCHVEHICLEPREFAB);

                // Launch points are re-resolved from child names on each fill. Names of one
                // character or less, or names that find no child, are dropped, so the list can be
                // shorter than the name list.
                var boneList = (string)getValueOfInstance(data, typeof(GoogleFu.SkillListRow), "_LAUNCHPOINTBONELIST");
                current.LaunchPointBoneList.Clear();
                if (boneList != null && boneList.Length > 0)
                {
                    var boneNames = boneList.Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                    foreach (var boneName in boneNames)
                    {
                        var bone = getBoneByString(boneName);

                        if (bone != null)
                        {
                            current.LaunchPointBoneList.Add(bone);
                        }
                    }
                }

                if (index >= SkillList.Count)
                {
                    SkillList.Add(current);
                }
                index++;
            }
        }

        // Normal attacks resolve their fire bone, fire, hit and stun effects and both sounds from
        // names and Resources paths. A value that does not resolve keeps the entry's default.
        NormalAttackInfoList.Clear();
        if (defaultValue._NORMALATTACKLINK != null && defaultValue._NORMALATTACKLINK.Length > 1)
        {
            var words = defaultValue._NORMALATTACKLINK.Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            int index = 0;
            foreach (var word in words)
            {
                var data = DefaultGameModule.Instance.GetNormalAttackData(word);
                if (data == null)
                {
                    continue;
                }

                NormalAttackInfo current;
                if (index < NormalAttackInfoList.Count)
                {
                    current = NormalAttackInfoList[index];
                }
                else
                {
                    current = new NormalAttackInfo();
                }

                fillObject(current, typeof(NormalAttackInfo), data, typeof(GoogleFu.NormalAttackRow));

                setBoneByString(ref current.FireBone, data._FIREBONE);
                setPrefabByString(ref current.FireEffect, data._FIREEFFECT);
                setPrefabByString(ref current.HitEffect, data._HITEFFECT);
                setAudioClipByString(ref current.FireSound, data._FIRESOUND);
                setAudioClipByString(ref current.HitSound, data._HITSOUND);
                setPrefabByString(ref current.StunEffect, data._STUNEFFECT);

                if (index >= NormalAttackInfoList.Count)
                {
                    NormalAttackInfoList.Add(current);
                }
                index++;
            }
        }

        // Laser entries resolve the same assets except the fire sound and the stun effect.
        LaserAttackInfoList.Clear();
        if (defaultValue._LASERATTACKLINK != null && defaultValue._LASERATTACKLINK.Length > 1)
        {
            var words = defaultValue._LASERATTACKLINK.Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            int index = 0;
            foreach (var word in words)
            {
                var data = DefaultGameModule.Instance.GetLaserAttackData(word);
                if (data == null)
                {
                    continue;
                }

                LaserAttackInfo current;
                if (index < LaserAttackInfoList.Count)
                {
                    current = LaserAttackInfoList[index];
                }
                else
                {
                    current = new LaserAttackInfo();
                }

                fillObject(current, typeof(LaserAttackInfo), data, typeof(GoogleFu.LaserAttackRow));
                setBoneByString(ref current.FireBone, data._FIREBONE);
                setPrefabByString(ref current.FireEffect, data._FIREEFFECT);
                setPrefabByString(ref current.HitEffect, data._HITEFFECT);
                setAudioClipByString(ref current.HitSound, data._HITSOUND);

                if (index >= LaserAttackInfoList.Count)
                {
                    LaserAttackInfoList.Add(current);
                }
                index++;
            }
        }

        // Launcher entries also resolve the launched vehicle, then build their own side-launcher
        // list from the row's side link with the same skip-and-append steps.
        LauncherAttackInfoList.Clear();
        if (defaultValue._LAUNCHERATTACKLINK != null && defaultValue._LAUNCHERATTACKLINK.Length > 1)
        {
            var words = defaultValue._LAUNCHERATTACKLINK.Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            int index = 0;
            foreach (var word in words)
            {
                var data = DefaultGameModule.Instance.GetLauncherAttackData(word);
                if (data == null)
                {
                    continue;
                }

                LauncherAttackInfo current;
                if (index < LauncherAttackInfoList.Count)
                {
                    current = LauncherAttackInfoList[index];
                }
                else
                {
                    current = new LauncherAttackInfo();
                }

                fillObject(current, typeof(LauncherAttackInfo), data, typeof(GoogleFu.LauncherAttackRow));
                setPrefabByString(ref current.LaunchVehicle, data._LAUNCHVEHICLE);
                setBoneByString(ref current.FireBone, data._FIREBONE);
                setPrefabByString(ref current.FireEffect, data._FIREEFFECT);
                setAudioClipByString(ref current.FireSound, data._FIRESOUND);

                if (data._SIDELAUNCHERLINK != null && data._SIDELAUNCHERLINK.Length > 1)
                {
                    var sideWords = data._SIDELAUNCHERLINK.Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                    int sideIndex = 0;
                    foreach (var sideWord in sideWords)
                    {
                        var sideData = DefaultGameModule.Instance.GetSideLauncherData(sideWord);
                        if (sideData == null)
                        {
                            continue;
                        }

                        SideLauncherAttackInfo sideCurrent;
                        if (sideIndex < current.SideLauncherInfoList.Count)
                        {
                            sideCurrent = current.SideLauncherInfoList[sideIndex];
                        }
                        else
                        {
                            sideCurrent = new SideLauncherAttackInfo();
                        }

                        fillObject(sideCurrent, typeof(SideLauncherAttackInfo), sideData, typeof(GoogleFu.SideLauncherRow));
                        setPrefabByString(ref sideCurrent.LaunchVehicle, sideData._LAUNCHVEHICLE);
                        setBoneByString(ref sideCurrent.FireBone, sideData._FIREBONE);
                        setPrefabByString(ref sideCurrent.FireEffect, sideData._FIREEFFECT);
                        setAudioClipByString(ref current.FireSound, data._FIRESOUND);
                        if (sideIndex >= current.SideLauncherInfoList.Count)
                        {
                            current.SideLauncherInfoList.Add(sideCurrent);
                        }
                        sideIndex++;
                    }
                }
                if (index >= LauncherAttackInfoList.Count)
                {
                    LauncherAttackInfoList.Add(current);
                }
                index++;
            }
        }

        // Proximity entries resolve the bone, the fire, hit and stun effects, and both sounds.
        ProximityAttackInfoList.Clear();
        if (defaultValue._PROXIMITYATTACKLINK != null && defaultValue._PROXIMITYATTACKLINK.Length > 1)
        {
            var words = defaultValue._PROXIMITYATTACKLINK.Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            int index = 0;
            foreach (var word in words)
            {
                var data = DefaultGameModule.Instance.GetProximityAttackData(word);
                if (data == null)
                {
                    continue;
                }

                ProximityAttackInfo current;
                if (index < ProximityAttackInfoList.Count)
                {
                    current = ProximityAttackInfoList[index];
                }
                else
                {
                    current = new ProximityAttackInfo();
                }

                fillObject(current, typeof(ProximityAttackInfo), data, typeof(GoogleFu.ProximityAttackRow));
                setBoneByString(ref current.FireBone, data._FIREBONE);
                setPrefabByString(ref current.FireEffect, data._FIREEFFECT);
                setPrefabByString(ref current.HitEffect, data._HITEFFECT);
                setPrefabByString(ref current.StunEffect, data._STUNEFFECT);
                setAudioClipByString(ref current.FireSound, data._FIRESOUND);
                setAudioClipByString(ref current.HitSound, data._HITSOUND);
                if (index >= ProximityAttackInfoList.Count)
                {
                    ProximityAttackInfoList.Add(current);
                }
                index++;
            }
        }

        // Fighter control entries resolve their bone, and the fighter prefab when the row type has
        // a _FIGHTERUNIT field.
        FighterControlInfoList.Clear();
        if (defaultValue._FIGHTERCONTROLLINK != null && defaultValue._FIGHTERCONTROLLINK.Length > 1)
        {
            var words = defaultValue._FIGHTERCONTROLLINK.Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            int index = 0;
            foreach (var word in words)
            {
                var data = DefaultGameModule.Instance.GetFighterControlData(word);
                if (data == null)
                {
                    continue;
                }

                FighterControlInfo current;
                if (index < FighterControlInfoList.Count)
                {
                    current = FighterControlInfoList[index];
                }
                else
                {
                    current = new FighterControlInfo();
                }

                fillObject(current, typeof(FighterControlInfo), data, typeof(GoogleFu.FighterControlRow));
                setBoneByString(ref current.FireBone, data._FIREBONE);

                var fighterUnitField = typeof(GoogleFu.FighterControlRow).GetField("_FIGHTERUNIT");
                if (fighterUnitField != null)
                {
                    setPrefabByString(ref current.FighterUnit, (string)fighterUnitField.GetValue(data));
                }
                if (index >= FighterControlInfoList.Count)
                {
                    FighterControlInfoList.Add(current);
                }
                index++;
            }
        }

        // Repair entries resolve the bone, the cure and hit effects, and the hit sound.
        RepairInfoList.Clear();
        if (defaultValue._REPAIRLINK != null && defaultValue._REPAIRLINK.Length > 1)
        {
            var words = defaultValue._REPAIRLINK.Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            int index = 0;
            foreach (var word in words)
            {
                var data = DefaultGameModule.Instance.GetRepairData(word);
                if (data == null)
                {
                    continue;
                }

                RepairInfo current;
                if (index < RepairInfoList.Count)
                {
                    current = RepairInfoList[index];
                }
                else
                {
                    current = new RepairInfo();
                }

                fillObject(current, typeof(RepairInfo), data, typeof(GoogleFu.RepairRow));
                setBoneByString(ref current.FireBone, data._FIREBONE);
                setPrefabByString(ref current.CureEffect, data._CUREEFFECT);
                setPrefabByString(ref current.HitEffect, data._HITEFFECT);
                setAudioClipByString(ref current.HitSound, data._HITSOUND);

                if (index >= RepairInfoList.Count)
                {
                    RepairInfoList.Add(current);
                }
                index++;
            }
        }

        // GetComponentsInChildren includes this component and, by default, only active objects.
        // Self is skipped to avoid endless recursion, and inactive sub-units are not refilled.
        // Each descendant reached here also refills its own descendants.
        var subObjs = this.transform.GetComponentsInChildren<UnitValue>();
        foreach (var obj in subObjs)
        {
            if (obj != this)
            {
                obj.fillData();
            }
        }
    }

    /// <summary>
    /// Loads from a Resources path and assigns only on success. A null path, a path of one
    /// character or less, or a failed load keeps the current clip; setPrefabByString follows the
    /// same rule.
    /// </summary>
    private void setAudioClipByString(ref AudioClip target, string path)
    {
        if (path != null && path.Length > 1)
        {
            var clip = Resources.Load<AudioClip>(path);
            if (clip != null)
            {
                target = clip;
            }
        }
    }

    /// <summary>
    /// Same rule as setAudioClipByString, loading a Transform prefab instead of a clip.
    /// </summary>
    private void setPrefabByString(ref Transform target, string path)
    {
        if (path != null && path.Length > 1)
        {
            var prefab = Resources.Load<Transform>(path);
            if (prefab != null)
            {
                target = prefab;
            }
        }
    }

    /// <summary>
    /// Resolves a name or slash path relative to this transform. As with the loaders, a miss keeps
    /// target unchanged.
    /// </summary>
    private void setBoneByString(ref Transform target, string boneName)
    {
        if (boneName != null && boneName.Length > 1)
        {
            var bone = this.transform.Find(boneName);
            if (bone != null)
            {
                target = bone;
            }
        }
    }

    /// <summary>
    /// Unlike setBoneByString, this returns null on a short name or a miss instead of keeping an
    /// old value.
    /// </summary>
    private Transform getBoneByString(string boneName)
    {
        if (boneName != null && boneName.Length > 1)
        {
            return this.transform.Find(boneName);
        }
        return null;
    }

    /// <summary>
    /// Compares the name with each enum member name, case-sensitively, so combined names such as
    /// SHIPS or ALL also match. "PLATFORM" gives 0x20, while "platform" gives NONE.
    /// </summary>
    private ShipGrade getShipGradeByString(string grade)
    {
        foreach (ShipGrade g in Enum.GetValues(typeof(ShipGrade)))
        {
            if (g.ToString().CompareTo(grade) == 0)
            {
                return g;
            }
        }
        return ShipGrade.NONE;
    }

    private int getCanAttackTargetByString(string gradeList)
    {
        // Splits on commas and spaces and adds each recognised grade. Unknown words add nothing,
        // and an empty list gives 0. Values are summed, not OR-ed, so repeated or overlapping
        // names add their bits twice: "SHIPS, FLAG_SHIP" gives 0x0F + 0x1 = 0x10.
        string[] words = gradeList.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        int value = 0;
        foreach (var word in words)
        {
            ShipGrade grade = getShipGradeByString(word);
            if (grade != ShipGrade.NONE)
            {
                value += (int)grade;
            }
        }
        return value;
    }

    #endregion
}
