using UnityEngine;
using React;
using System.Collections;
using System.Collections.Generic;

using SkillIndex = Skill.SkillIndex;


[AddComponentMenu("StarRaid/Unit")]
/**
 * 유닛 클래스. 함선이나 구조물 모두 유닛 클래스를 구현한다.
 * AI Task Node들에서는 이 클래스의 함수들을 이용해서 만든다.
 */
public class Unit : MonoBehaviour {
	// 유닛의 모든 속성들 및 상태 값등이 기록되어 있는 클래스이다.
	public UnitValue unitValue;
	// 목적지 이동을 위한 목적지 기록등 제어 클래스
	public Destination destination;
	// 이동을 제어하는 클래스
	public Movement movement;
	// 주변에 적이 있는지 검색을 위한 제어 클래스
	public Searching search;
	// 유닛의 보이는 hull(껍데기) 이미지를 터치 제어하는 클래스 : 유저가 터치해서 조종함 (일부 함선만 이용)
	public TouchControl touchControl;
	// 피격시 데미지 연출을 위한 제어 클래스
	public Destroyable destroyable;
	// FlagShip
	public FlagShip flagShip;
	// UnderShip
	public UnderShip underShip;
	
	// GUI 말풍선 제어 클래스
	public SpeechBubble speechBubble;
	
	// 원본 Prefab 의 Transform
	public Transform Prefab;
	
	// 버튼으로 skill 을 사용할 때 active 된 버튼을 담음.
	public Transform selectedSkillButton;
	// 화면에 보이는 실체의 이미지를 모두 담고 있는 전체를 가지는 게임 오브젝트
	public Renderer hull;

	// 유닛의 HP Bar (일부 유닛만 있음. 적기 또는 함장이 탄 함선 및 Station)
	public Transform HPBar;
	// UnitCommet(HP Bar 부근에 표시되는 유닛에 대한 텍스트 정보들)
	public UnitComment UnitHUD;

	// 현재 공격 대상
	public Transform AttackTarget;

	// 현재 공격 대상과의 주시된 각도
	public float AngleWithAttackTarget;
	
	// 현재 공격 대상과의 각도 정보 (Init 된 이후 해당 공격 대상방향과의 각도)
	public float AngleWithTarget;
	
	// 이 유닛이 전투 상태인지 나타내는 변수
	public bool IsCombat;
		
	// AI 시 랜덤하게 쓰이는 값
	public float RandomFloatForAI;
	public float RandomIntForAI;
	
	// 미사일인지 그렇지 않은지
	bool mIsMissile;
	
	// 스턴 당했을 때 스턴 지속 시간
	public float StunRemainTime = 0.0f;
	
	public bool IsHalt;
	
	public float WarpEffectScale = 1.0f;
	
	public int SpriteSortingOrder = 0;
	
	// This is the current state if this unit when it is select by your finger press. (It's for evolve skill)
	public string CurrentState = string.Empty;
	public Hashtable DataTable = new Hashtable();
	public int CurrentSkillIndex = -1;
	
	public float CombatReset = 5.0f;
	private float mCombatReset = 5.0f;
	
	// Warp Movement range effect object
	private GameObject mWarpMoveRangeEffect;
	
	// for Glow Sprite color change
	private SpriteRenderer mGlowRenderer;
	private Color mGlowInitColor = Color.white;

	private float prevTolerance = -1.0f;
	private float mMaxAttackRange = -1.0f;
	private float mMinAttackRange = 100.0f;

	private float mTargetAroundAngle = 0.0f;
	
	private int prevMoveType = -1;
	
	private float mDistanceAdd = 0.0f;
	
	/**
	 * 기본 Awake. Unit 관련 클래스들을 세팅해주게 된다.
	 */
	public virtual void Awake() {
		// AddComponent always creates a new component, so any inspector value in these fields is
		// replaced here.
		this.destination = this.gameObject.AddComponent<Destination>();
		this.movement = this.gameObject.AddComponent<Movement>();
		this.search = this.gameObject.AddComponent<Searching>();
		this.destroyable = this.gameObject.AddComponent<Destroyable>();
		
		// With speech bubbles turned off, the field keeps whatever was serialized.
		if(GameManager.TurnOnSpeechBubble) {
			this.speechBubble = this.gameObject.GetComponent<SpeechBubble>();
		}
		
		// Only a direct child named exactly "hull" is found.
		Transform fHull = this.transform.Find("hull");
		if(fHull != null) {
			this.hull = fHull.GetComponent<Renderer>();
		}

		if(this.transform.GetComponent<MissileUnit>() != null) {
			mIsMissile = true;
		}
	}

	/**
	 * 기본 Start. Player 함선일 경우 PlayerInfo 에 자신을 player ship 으로 등록한다.
	 */
	public virtual void Start() {
		// Grade is a bit mask. Having any one of the three grades is enough to register.
		if(unitValue.Side == UnitValue.TeamSide.PLAYER && unitValue.IsSceneOnly == false && (unitValue.Grade & (UnitValue.ShipGrade.SHIPS | UnitValue.ShipGrade.LAUNCHVEHICLE | UnitValue.ShipGrade.PLATFORM)) > 0) {
			PlayerInfo.Instance.addPlayerUnit(this.transform);
		}
		
		// Each unit gets a block of 5 sorting orders, so later units draw above earlier ones. With
		// UnitCount 3, every child SpriteRenderer gets 15 added to the order it already has. The
		// offset is added, not assigned, so running this a second time on the same hierarchy would
		// shift it again.
		SpriteSortingOrder = GameManager.UnitCount * 5;
		adjustSpriteOrder(transform);
		
		// Ship Weapon Parts : Start
		PartsControl fParts = GetComponent<PartsControl>();
		if(fParts != null) {
			// 함선에 장착한 무기 개조 파츠를 지정한다.
			foreach(PartsSlot partsSlot in fParts.PartsSlotList) {
				if(partsSlot == null) continue;
				partsSlot.OwnUnit = this;
				partsSlot.PartsUpdate();
				partsSlot.applyPartsAbility();
			}
		}
		
		// LaserAttackInfoList attack
		foreach (LaserAttackInfo attackInfo in unitValue.LaserAttackInfoList) {
			// The argument is the AttackTarget value at this moment. Later setAttackTarget calls
			// do not change what was passed here.
			StartCoroutine(attackInfo.attack(this.AttackTarget, this.transform));
		}
		
		// Normal Attack
		foreach(NormalAttackInfo attackInfo in unitValue.NormalAttackInfoList) {
			StartCoroutine(attackInfo.attack(this.AttackTarget, this.transform));
		}
		// ~Ship Weapon Parts : End
	}
	
	private void adjustSpriteOrder(Transform target) {
		SpriteRenderer[] fSpriteRendererList = target.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer fSpriteRenderer in fSpriteRendererList) {
			fSpriteRenderer.sortingOrder += SpriteSortingOrder;
		}
	}
	
	/**
	 * 기본 OnEnable. NormalAttackInfoList, LaserAttackInfoList attack
	 */
	public virtual void OnEnable() {
		if(unitValue != null) {
			foreach(NormalAttackInfo attackInfo in unitValue.NormalAttackInfoList) {
				StartCoroutine(attackInfo.attack(this.AttackTarget, this.transform));
			}
			foreach (LaserAttackInfo attackInfo in unitValue.LaserAttackInfoList) {
				StartCoroutine(attackInfo.attack(this.AttackTarget, this.transform));
			}
		}
	}

	/**
	 * 기본 OnDisable. 소멸되면서 HUD 로 표시되는 정보들도 사라지게 한다.
	 * 공격 정보들의 IsAttack 을 false 로 하고 LaserAttackInfoList 의 발사체도 
	 * 삭제해줘야 한다.
	 */
	public virtual void OnDisable() {
		// A destroyed HPBar then compares equal to null in Unity, so the later checks skip it.
		if(HPBar != null) {
			GameObject.Destroy(HPBar.gameObject);
		}

		if(unitValue.RepairInfoList.Count > 0) {
			foreach(RepairInfo repairArea in unitValue.RepairInfoList) {
				repairArea.OnDisable();
			}
		}

		if(unitValue.RepairInfoList.Count > 0) {
			foreach(RepairInfo repairArea in unitValue.RepairInfoList) {
				repairArea.OnDisable();
			}
		}

		if(touchControl != null) {
			touchControl.OnDisable();
		}
		
		// LaserAttackInfoList attackInfo disable
		foreach (LaserAttackInfo attackInfo in unitValue.LaserAttackInfoList) {
			attackInfo.IsAttack = false;

			if(attackInfo.FireBone != null) {
				// Destroy fire object
				for(int i=0; i<attackInfo.FireBone.childCount; i++) {
					GameObject.Destroy(attackInfo.FireBone.GetChild(i).gameObject);
				}
			}
		}
		
		// LauncherAttackInfoList attackInfo disable
		foreach(LauncherAttackInfo attackInfo in unitValue.LauncherAttackInfoList) {
			attackInfo.IsAttack = false;
		}
		
		// ProximityAttackInfoList attackInfo disable
		foreach(ProximityAttackInfo attackInfo in unitValue.ProximityAttackInfoList) {
			attackInfo.IsAttack = false;
		}
		
		// FighterControlInfoList attackInfo disable
		foreach(FighterControlInfo attackInfo in unitValue.FighterControlInfoList) {
			attackInfo.IsAttack = false;
		}
		
		// This hides any range circles so they do not stay visible while the unit is disabled.
		hideShipRange();
	}

	/**
	 * 전투 상태 해제, 스턴, 스킬 딜레이, 주변 적에 대한 공격, 수리, 에너지 회복을 처리한다.
	 */
	public virtual void FixedUpdate() {
		// [2014.08.24] Apply combat reset
		if(IsCombat) {
			// 전투 진행될 때마다 계속 reset 된다.
			if(mCombatReset > 0.0f)
				mCombatReset -= Time.fixedDeltaTime;
			else { // 전투 종료 : 적을 CombatReset 초 동안 발견하지 못하면 전투종료로 간주함.
				IsCombat = false;
				// HP bar 와 shield bar 가 나타나지 않도록 Tween 을 역재생
		        if (HPBar != null) {
					UITweener[] twenList = HPBar.GetComponentsInChildren<UITweener>();
					foreach (var t in twenList) {
						t.Play(false);
					}
				}
			}
		}
		
		// While stunned, the early return skips skill cooldown and charging, attacks, repair and
		// energy regen. The combat timer above still counts down.
		if(StunRemainTime > 0.0f) {
			StunRemainTime -= Time.fixedDeltaTime;
			// 움직이지 않도록 한다.
			movement.IsStuned = true;
			return;
		}
		else {
			movement.IsStuned = false;
		}
		
		// 스킬 딜레이.
		foreach(Skill fSkill in unitValue.SkillList) {
			if(fSkill == null) continue;
			if(fSkill.Index == Skill.SkillIndex.None) continue;
			
			// Charging is capped at MaxChargingCount even when RechargingPerTick overshoots.
			if(fSkill.isUseChargingCount() == true && fSkill.CurrentChargingCount < fSkill.MaxChargingCount) {
				fSkill.CurrentChargingCount += fSkill.RechargingPerTick;
				if(fSkill.CurrentChargingCount > fSkill.MaxChargingCount) {
					fSkill.CurrentChargingCount = fSkill.MaxChargingCount;
				}
			}
			
			// CurrentDelay can end slightly below zero, because one fixed step is subtracted and
			// the result is not clamped.
			if(fSkill.CurrentDelay > 0.0f) {
				fSkill.CurrentDelay -= Time.fixedDeltaTime;
			}
		}
			
		// 주변에 적이 있으면 공격함
		if(search.isExistNearEnemy()) {
			// LauncherAttackInfoList attack
			foreach(LauncherAttackInfo attackInfo in unitValue.LauncherAttackInfoList) {
				// IsAttack being false is the only check here, so a launcher whose coroutine is
				// still running is not started again.
				if(attackInfo.IsAttack == false) {
					StartCoroutine(attackInfo.attack(this.AttackTarget, this.transform));
				}
			}
			
			// ProximityAttackInfoList attack
			foreach(ProximityAttackInfo attackInfo in unitValue.ProximityAttackInfoList) {
				if(attackInfo.IsAttack == false) {
					StartCoroutine(attackInfo.attack(this.AttackTarget, this.transform));
				}
			}
			
			// FighterControlInfoList attack - Strike type aircraft
			foreach(FighterControlInfo attackInfo in unitValue.FighterControlInfoList) {
				// 자동으로 붙어서 항상 전투로 빠진다.
				StartCoroutine(attackInfo.attack(this.AttackTarget, this.transform));
			}
			// A missile with no target takes the nearest ship in SeekRange. This happens only
			// while an enemy is near.
			if(this.destination.TargetObject == null) {
				if(mIsMissile) {
					this.destination.TargetObject = this.search.getNearestUnitInDistance(this.search.SeekRange, UnitValue.ShipGrade.SHIPS);
				}
			}
		}
		
		// RepairInfoList Repair
		if(unitValue.RepairInfoList.Count > 0) {
			foreach(RepairInfo repairArea in unitValue.RepairInfoList) {
				if(repairArea.IsAttack == false) StartCoroutine(repairArea.attack(null, this.transform));
			}
		}

		// Apply EnergyPoint regen
		if(unitValue.EnergyPoint < unitValue.MaxEnergyPoint) {
			unitValue.EnergyPoint += unitValue.EnergyRegenPointPerTick;
			if(unitValue.EnergyPoint > unitValue.MaxEnergyPoint) {
				unitValue.EnergyPoint = unitValue.MaxEnergyPoint;
			}
		}
	}
	
	public void inCombat() {
		// Tweens play only on the switch into combat. Later calls just refresh the timer.
		if(IsCombat == false && HPBar != null) {
	        // 전투 진입 시 HP bar 와 shield bar 가 나타나도록 Tween 을 플레이
			UITweener[] twenList = HPBar.GetComponentsInChildren<UITweener>();
			foreach (var t in twenList) {
				t.Play(true); // forward
			}
		}
		IsCombat = true;
		mCombatReset = CombatReset;
	}
	
	/**
	 * 전달받은 게임 오브젝트를 공격 대상으로 설정한다.
	 */
	public void setAttackTarget(Transform target) {
		this.AttackTarget = target;
	}
	
	/**
	 * 자신을 공격한 상대를 공격하도록 설정한다.
	 */
	public void setTargetToAttacker() {
		this.AttackTarget = this.destroyable.AttackUnit;
	}

	// 공격 대상이 존재하는지
	public bool isTargetExist() {
		if(this.AttackTarget != null) {
			return true;
		}
		else {
			return false;
		}
	}

	// 공격 대상이 없음
	public bool isTargetNotExist() {
		if(this.AttackTarget != null) {
			return false;
		}
		else {
			return true;
		}
	}

	/**
	 * 함선의 원을 보여준다. 현재 이 게임에서는 특정 스킬에 대해서만 원의 범위를 표현해야 하므로
	 * 필요한 경우에만 부른다.
	 */
	// 비활성화된 무기에 대해서는 원을 만들지 않는다.
	public void showShipRange() {
		foreach(ShipRangeCircle rangeCircle in unitValue.ShipRangeCircleList) {
			if(rangeCircle.Circle == null) {
				Weapons weapons = null;
				if(rangeCircle.Bone != null) {
					weapons = rangeCircle.Bone.GetComponent<Weapons>();
					if(weapons != null && !weapons.gameObject.activeInHierarchy) continue;
				}
				// A circle is created once per entry and then reused through SetActive. An entry
				// whose weapon is inactive is skipped and tried again on the next call.
				rangeCircle.Circle = GameObject.Instantiate(Refs.Instance.Circle, this.transform.position, Quaternion.identity) as Transform;
				rangeCircle.Circle.parent = this.transform;
				Circle fCircle = rangeCircle.Circle.GetComponent<Circle>();
				
				if(weapons == null) {
					fCircle.xradius = rangeCircle.Radius;
					fCircle.yradius = rangeCircle.Radius;
				}
				else {
					// When the bone has a Weapons component, its AttackRange is used in place of
					// the configured Radius.
					fCircle.xradius = weapons.AttackRange;
					fCircle.yradius = weapons.AttackRange;
				}
				
				fCircle.LineColor = rangeCircle.Color;
				fCircle.lineWidth = rangeCircle.LineWidth;
				fCircle.segments = rangeCircle.Segments;
				// Reading .material gives this renderer its own material instance, so the color
				// does not change other circles.
				rangeCircle.Circle.GetComponent<Renderer>().material.SetColor("_Color", rangeCircle.Color);
				rangeCircle.Circle.name = "shipRangeCircle";
			}
			else { // Circle 이 이미 있는 상태
				rangeCircle.Circle.gameObject.SetActive(true);
			}
		}
	}

	/**
	 * 함선의 원을 숨긴다.
	 */
	public void hideShipRange() {
		foreach(ShipRangeCircle rangeCircle in unitValue.ShipRangeCircleList) {
			if( rangeCircle.Circle != null)
				rangeCircle.Circle.gameObject.SetActive(false);
		}
	}
	
	/**
	 * 함선의 사거리 원과 스킬 UI 를 표시한다.
	 */
	public void showRange() {
		showShipRange();
		// Only the first skill decides whether the skill layout is shown.
		if(unitValue.SkillList.Count > 0 && unitValue.SkillList[0].Index != Skill.SkillIndex.None) {
			UnitSkillLayout.Instance.show(this.transform);
		}
		else {
			UnitSkillLayout.Instance.hide();
		}
		
		if(touchControl != null) {
			touchControl.setTraceLineColor(Refs.Instance.TranceLineSelectedColor);
		}
		
		// Leave Fleet 버튼 대상 지정
		LeaveFleetButton.Instance.setTargetUnit(this.transform);
	}
	
	public void hideRange() {
		hideShipRange();
		if(unitValue.SkillList.Count > 0 && unitValue.SkillList[0].Index != Skill.SkillIndex.None) {
			UnitSkillLayout.Instance.hide();
		}
		
		if(touchControl != null) {
			touchControl.setTraceLineColor(Refs.Instance.TranceLineDefaultColor);
		}
		
		// Leave Fleet 버튼 대상 해제
		LeaveFleetButton.Instance.setTargetUnit(null);
	}
	
	/**
	 * 지정한 Transform 이 Tween group == group 인 것을 forward 한다.
	 */
	public void playTweens(Transform target, bool forward, int group) {
		UITweener[] tweens = target.GetComponents<UITweener>();
		foreach (var tween in tweens) {
			if (tween.tweenGroup != group) continue;
			
			tween.Play(forward);
		}
	}
	
	/**
	 * 스킬을 사용할 수 있다면 사용한다.
	 */
	public void onFieldTab(Vector3 worldPos) {
		if(isSkillAvailable() == false) return;
		
		Vector3 fPosition = worldPos;
		// z is set to 0 so the tap lies on the same plane as the units.
		fPosition.z = 0;
		
		if(unitValue.SkillList[CurrentSkillIndex].Index == SkillIndex.Torpedo) {
			unitValue.SkillList[CurrentSkillIndex].torpedoLauncher(fPosition, this.unitValue);
			GameObject.Instantiate(Refs.Instance.SkillPoint, fPosition, Quaternion.identity);
		}
		else if(unitValue.SkillList[CurrentSkillIndex].Index == SkillIndex.Animator) {
			unitValue.SkillList[CurrentSkillIndex].animatorTrigger(this.unitValue);
		}
		else if(unitValue.SkillList[CurrentSkillIndex].Index == SkillIndex.WarpMove) {
			// 주변 범위 내에 이동 가능하도록 했는데, XZ Plane Magnitude 구하기가 복잡하다.
			if((AttributeUtil.XZSqrMagnitude(fPosition, this.unitValue.transform.position)) < (unitValue.SkillList[CurrentSkillIndex].WarpRangeRadius * unitValue.SkillList[CurrentSkillIndex].WarpRangeRadius)) {
				unitValue.SkillList[CurrentSkillIndex].warpMove(this.unitValue, fPosition);
			}
		}
		
		// FieldTabAndInActive 된 Skill Method 에 대해서는 스킬 레이아웃을 InActive 한다.
		if(unitValue.SkillList[CurrentSkillIndex].Method == Skill.SkillMethod.FieldTabAndInActive) {
			UnitSkillLayout.Instance.InActive();
		}
	}
	
	public bool isSkillAvailable() {
		// CurrentSkillIndex -1 means no skill is selected. The second test is the same as Count <=
		// CurrentSkillIndex.
		if(CurrentSkillIndex < 0 || unitValue.SkillList.Count < CurrentSkillIndex + 1) {
			return false;
		}
		
		// 스턴 당한 동안은 안됨.
		if(StunRemainTime > 0.0f) {
			return false;
		}
		
		if(unitValue.SkillList[CurrentSkillIndex].canUseSkill(unitValue.EnergyPoint) == false) {
			return false;
		}
		return true;
	}
	
	public void onFieldPressing(Vector3 worldPos) {
		if(CurrentSkillIndex < 0 || unitValue.SkillList.Count < CurrentSkillIndex + 1) {
			return;
		}
		
		// 스턴 당한 동안은 안됨.
		if(StunRemainTime > 0.0f) {
			return;
		}
		
		if(unitValue.SkillList[CurrentSkillIndex].PressingActive == false || 
			unitValue.SkillList[CurrentSkillIndex].canUseSkill(unitValue.EnergyPoint) == false) {
			return;
		}
	}
	
	// 이름에 torpedo 가 들어간 각 자식 포탑에서 pos 방향으로 Torpedo 를 생성한다.
	public void launchWithPos(Vector3 pos, Transform Torpedo) {
		if(Torpedo == null) {
			return;
		}
		
		for(int i = 0; i < transform.childCount; ++i) {
			Transform child = transform.GetChild(i);
			// Launch vehicle 의 경우 xxxxxxx_torpedo 이름으로 미사일 포탑이 존재한다. 이 포탑으로부터 미사일이 발사되어야 함.
			if(child.name.Contains("torpedo") == false) continue;
			// weaponFire 는 forward(Vector3.right) 방향으로 생성된다. Z-Rotation 값을 angle 만큼 회전줘서 생성한다. 
			Quaternion rot = Quaternion.AngleAxis(AttributeUtil.getAngle(child.position, pos) - 90.0f, Vector3.forward);
			GameObject.Instantiate(Torpedo, child.position, rot);
		}
	}

	/**
	 * 자신의 위치에 숨어있을 때 유닛이 노출될 수 있는 기준.
	 */
	public Bounds getExposureBounds() {
		// The bounds center has z set to 0. Its size comes straight from ExposureSize.
		return new Bounds(Utils.GetVectorZeroZ(this.transform.position + this.search.ExposurePoint), this.search.ExposureSize);
	}

	/**
	 * 거리를 랜덤하게 만든다.
	 */
	public void makeRandomDistance()
	{
		unitValue.RandomDistanceForAI = UnityEngine.Random.Range(unitValue.RandomDistanceMinForAI, unitValue.RandomDistanceMaxForAI);
	}

	/**
	 * List 인덱스를 이용하여 Random 한 Float 를 만든다.
	 * 값이 없을 경우 기본 값으로 2.0~4.0까지 랜덤하게 만든다.
	 */
	public void makeRandomFloatUsingList(int floatListIndexForMin, int floatListIndexForMax)
	{
		// Both indices must be inside FloatListForAI, otherwise the range 2 to 4 is used.
		if(unitValue.FloatListForAI.Count <= floatListIndexForMin || unitValue.FloatListForAI.Count <= floatListIndexForMax)
		{
			makeRandomFloat(2.0f, 4.0f);
		}
		else
		{
			makeRandomFloat(unitValue.FloatListForAI[floatListIndexForMin], unitValue.FloatListForAI[floatListIndexForMax]);
		}
	}

	/**
	 * List 인덱스를 이용하여 Random 한 Int를 만든다. List에 값이 없으면
	 * 기본 값으로 2~4까지 랜덤하게 만든다.
	 */
	public void makeRandomIntUsingList(int intListIndexForMin, int intListIndexForMax)
	{
		if(unitValue.IntListForAI.Count <= intListIndexForMin || unitValue.IntListForAI.Count <= intListIndexForMax)
		{
			// Both indices must be inside IntListForAI. If either is not, the default range gives
			// 2 or 3, never 4.
			makeRandomInt(2, 4);
		}
		else
		{
			makeRandomInt(unitValue.IntListForAI[intListIndexForMin], unitValue.IntListForAI[intListIndexForMax]);
		}
	}

	/**
	 * 범위(range)를 이용하여 랜덤한 float 값을 만든다.
	 */
	public void makeRandomFloat(float rangeMin, float rangeMax)
	{
		RandomFloatForAI = UnityEngine.Random.Range(rangeMin, rangeMax);
	}

	/**
	 * 범위(range)를 이용하여 랜덤한 int 값을 만든다.
	 */
	public void makeRandomInt(int rangeMin, int rangeMax)
	{
		// The int overload of Random.Range excludes the max, so makeRandomInt(2, 4) gives 2 or 3.
		// The result is stored in a float field.
		RandomIntForAI = UnityEngine.Random.Range(rangeMin, rangeMax);
	}
	
	/**
	 * Glow Sprite 의 이미지를 변경한다. Wormhole explosion 할 때 Glow 는 그대로 두지만 
	 * fill 되어 있는 형태의 이미지로 표시되도록 한다. Glow 된 상태에서 explosion 이펙트로 완전히 대체되지는 않도록 했다.
	 */
	public void changeGlowSprite(Sprite sprite) {
		// The renderer is looked up lazily. Its color at the first lookup becomes what
		// revertGlowColor restores.
		if(mGlowRenderer == null) {
			Transform glow = transform.FindChild("glow");
			if(glow != null) {
				mGlowRenderer = glow.GetComponent<SpriteRenderer>();
			}
			if(mGlowRenderer != null) {
				mGlowInitColor = mGlowRenderer.color;
			}
		}
		
		if(mGlowRenderer == null) return;
		
		mGlowRenderer.sprite = sprite;
	}
	
	public void chageGlowColor(Color color) {
		if(mGlowRenderer == null) {
			Transform glow = transform.FindChild("glow");
			if(glow != null) {
				mGlowRenderer = glow.GetComponent<SpriteRenderer>();
			}
			if(mGlowRenderer != null) {
				mGlowInitColor = mGlowRenderer.color;
			}
		}
		
		if(mGlowRenderer == null) return;
		
		mGlowRenderer.color = color;
		
	}
	
	public void revertGlowColor() {
		// Before changeGlowSprite or chageGlowColor has run, the renderer is still null and revert
		// does nothing.
		if(mGlowRenderer == null) {
			return;
		}
		
		mGlowRenderer.color = mGlowInitColor;

	}
	
	public void setDistanceTolerance(float tolerance) {
		// Only one previous value is kept. Two set calls in a row leave prevTolerance holding the
		// first set value, and restore then returns to that, not to the original.
		prevTolerance = destination.DistanceTolerance;
		destination.DistanceTolerance = tolerance;
	}
		
	public void restoreDistanceTolerance() {
		// prevTolerance is -1 until setDistanceTolerance runs, so restoring before any set leaves
		// the tolerance unchanged.
		if(prevTolerance > 0.0f) {
			destination.DistanceTolerance = prevTolerance;
		}
	}
		
	public void setUseLookAngle(bool isUse) {
		destination.UseLookAngle = isUse;
	}

	// 무기 중 최대 사거리. 0.5 만큼 여유를 둔다.
	public float getMaxAttackRange() {
		// The result is cached once it is positive. With no Weapons children, or only zero ranges,
		// it stays at -1 and every call scans again. Example: ranges 3 and 8 give max 7.5 and min
		// 2.5. A range of 1 or less is returned as is.
		if(mMaxAttackRange > 0.0f) return mMaxAttackRange;
		
		Weapons[] weaponsAry = this.gameObject.GetComponentsInChildren<Weapons>();
		foreach (var weapons in weaponsAry) {
			if(weapons.AttackRange > mMaxAttackRange) {
				mMaxAttackRange = weapons.AttackRange;
			}
			if(weapons.AttackRange < mMinAttackRange) {
				mMinAttackRange = weapons.AttackRange;
			}
		}
		
		if(mMaxAttackRange > 1.0f) {
			mMaxAttackRange -= 0.5f;
		}
			
		if(mMinAttackRange > 1.0f) {
			mMinAttackRange -= 0.5f;
		}
		
		return mMaxAttackRange;
	}
	
	/// <summary>
	/// The minimum is only filled in as a side effect of getMaxAttackRange. A unit with no Weapons
	/// children returns the initial 100.
	/// </summary>
	public float getMinAttackRange() {
		getMaxAttackRange();
		
		return mMinAttackRange;
	}
	
	public void setMoveType(int type) {
		// Same single-slot save as the tolerance. -1 means nothing was saved yet.
		prevMoveType = (int)this.movement.CurrentMove;
		movement.setMoveType(type);
	}
	
	public void restoreMoveType() {
		if(prevMoveType > -1) {
			movement.setMoveType(prevMoveType);
		}
	}
	
	public bool isExistEnemyInSeekRange() {
		return search.isExistNearEnemy();
	}
	
	public bool setTargetClosestEnemyShip() {
		// As in the AI nodes, a failed search leaves AttackTarget null.
		AttackTarget = search.getNearestUnitInDistance(search.SeekRange, UnitValue.ShipGrade.SHIP_AND_PLATFORM);
		if(AttackTarget == null) {
			return false;
		}

		return true;
	}

	public void moveToTargetDistance(float distance) {
		if(AttackTarget == null) {
			return;
		}
		
		// MoveTowards from the target toward this unit gives the point that is distance units from
		// the target. Target at (0,0) and unit at (10,0) with distance 4 gives (4,0). If distance
		// is larger than the gap, the point is this unit's own position.
		this.destination.TargetPos = Vector3.MoveTowards(AttackTarget.position, this.transform.position, distance);
		if(TestInstance.Instance != null) {
			TestInstance.Instance.position = this.destination.TargetPos;
		}
	}
	
	public void moveTargetAroundCircle(float distance, float addAngle) {
		if(AttackTarget == null) {
			return;
		}
		
		float angle = AttributeUtil.getAngle(AttackTarget.position, this.transform.position) + addAngle;
		destination.TargetPos = AttackTarget.position + Quaternion.AngleAxis(angle, new Vector3(0,0,1)) * new Vector3(distance,0,0);
		
		if(TestInstance.Instance != null) {
			TestInstance.Instance.position = destination.TargetPos;
		}
	}
	
	public void moveTargetAroundCircleWave(float distance, float addAngle) {
		if(AttackTarget == null) {
			return;
		}
		
		float angle = AttributeUtil.getAngle(AttackTarget.position, this.transform.position) + addAngle;
		// The offset grows by 0.1 per call and goes back to -3 once it passes 3. The effective
		// distance sweeps from about distance-2.9 to distance+3.1, and it is never below 1.
		// Example: distance 2 with offset -2.9 gives -0.9, which is clamped to 1.
		mDistanceAdd += 0.1f;
		distance += mDistanceAdd;
		if(mDistanceAdd > 3.0f) {
			mDistanceAdd = -3.0f;
		}
		
		if(distance < 1.0f) {
			distance = 1.0f;
		}
		
		destination.TargetPos = AttackTarget.position + Quaternion.AngleAxis(angle, new Vector3(0,0,1)) * new Vector3(distance,0,0);
		
		if(TestInstance.Instance != null) {
			TestInstance.Instance.position = destination.TargetPos;
		}
	}
	
	public void moveTargetAroundZigzag(float distance) {
		if(AttackTarget == null) {
			return;
		}

		destination.TargetPos = AttackTarget.position + Quaternion.AngleAxis(AngleWithAttackTarget+mTargetAroundAngle, new Vector3(0,0,1)) * new Vector3(distance,0,0);
		
		if(destination.isArrival()) {
			// Each arrival flips the point to the opposite side of the target, and the angle is
			// kept between 0 and 360.
			mTargetAroundAngle += 180.0f;
			if(mTargetAroundAngle >= 360.0f) {
				mTargetAroundAngle -= 360.0f;
			}
			
			destination.TargetPos = AttackTarget.position + Quaternion.AngleAxis(AngleWithAttackTarget+mTargetAroundAngle, new Vector3(0,0,1)) * new Vector3(distance,0,0);
		}
	}
	
	public void moveToTargetPosition(Vector3 position) {
		// TargetObject is cleared so that the fixed position is used for this move.
		this.destination.TargetObject = null;
		this.destination.TargetPos = position;
	}
	
	public void moveTargetAround(float distance, Vector3 targetPos, float addAngle) {
		float angle = AttributeUtil.getAngle(targetPos, this.transform.position) + addAngle;
		destination.TargetPos = targetPos + Quaternion.AngleAxis(angle, new Vector3(0,0,1)) * new Vector3(distance,0,0);
	}
	
	public void lookTargetPos(Vector3 targetPos) {
		this.destination.LookAngle = AttributeUtil.getAngle(targetPos, this.destination.TargetPos) - 180.0f;
	}

	public void moveToTarget(GameObject target) {
		destination.TargetObject = target.transform;		
	}
	
	public bool isArrival() {
		return destination.isArrival();
	}

	// AI
	public IEnumerator<NodeResult> setTargetToClosestEnemyAllKind()
	{
		// AttackTarget is overwritten even when nothing is found, so a failed search clears the
		// previous target.
		AttackTarget = search.getNearestUnitInDistance(search.SeekRange, UnitValue.ShipGrade.ALL);
		
		if(AttackTarget == null) {
			yield return NodeResult.Failure;
		}
		
		yield return NodeResult.Success;
	}

	// AI
	public IEnumerator<NodeResult> setTargetToClosestEnemyShipOnly()
	{
		AttackTarget = search.getNearestUnitInDistance(search.SeekRange, UnitValue.ShipGrade.SHIP_AND_PLATFORM);
		
		if(AttackTarget == null) {
			yield return NodeResult.Failure;
		}
		
		yield return NodeResult.Success;
	}

	public IEnumerator<NodeResult> setTargetToClosestEnemyLaunchVehicleOnly()
	{
		AttackTarget = search.getNearestUnitInDistance(search.SeekRange, UnitValue.ShipGrade.LAUNCHVEHICLE);

		if(AttackTarget == null) {
			yield return NodeResult.Failure;
		}
		
		yield return NodeResult.Success;
	}
		
	public IEnumerator<NodeResult> moveToTargetList(int index)
	{
		if(unitValue.TargetListForAI.Count < index + 1) {
			yield return NodeResult.Failure;
		}

		// TargetPos is set again on every step so a moving anchor is followed.
		// TargetListOffsetForAI is indexed in parallel with TargetListForAI.
		destination.TargetPos = unitValue.TargetListForAI[index].position + unitValue.TargetListOffsetForAI[index];

		while(!destination.isArrival())
		{
			destination.TargetPos = unitValue.TargetListForAI[index].position + unitValue.TargetListOffsetForAI[index];
			yield return NodeResult.Continue;
		}
		
		yield return NodeResult.Success;
	}
	
	/**
	 * 타켓을 중심으로 angle 방향으로 거리가 FloatListForAI[floatIndex] 인 곳에 위치한다.
	 */
	public IEnumerator<NodeResult> moveToTargetListAngle(int targetIndex, float angle, int floatIndex)
	{
		if(unitValue.TargetListForAI.Count < targetIndex + 1) {
			yield return NodeResult.Failure;
		}
		
		if(unitValue.FloatListForAI.Count < floatIndex + 1) {
			yield return NodeResult.Failure;
		}
		
		float distance = unitValue.FloatListForAI[floatIndex];

		// angle is absolute around the anchor and does not depend on where this unit is.
		destination.TargetPos = unitValue.TargetListForAI[targetIndex].position + Quaternion.AngleAxis(angle, new Vector3(0,0,1)) * new Vector3(distance,0,0);

		while(!destination.isArrival())
		{
			destination.TargetPos = unitValue.TargetListForAI[targetIndex].position + Quaternion.AngleAxis(angle, new Vector3(0,0,1)) * new Vector3(distance,0,0);
			yield return NodeResult.Continue;
		}
		
		yield return NodeResult.Success;
	}
		
	/**
	 * index 인덱스에 위치한 오브젝트로 부터 RandomDistanceForAI 거리만큼의 거리를 가진 AngleWithTarget + angle 값의 방향에 존재하도록 한다.
	 */
	public IEnumerator<NodeResult> moveToTargetListRandom(int index, float angle)
	{
		if(unitValue.TargetListForAI.Count < index + 1) {
			yield return NodeResult.Failure;
		}
		
		// The distance is read once, so a new RandomDistanceForAI during this move has no effect.
		float distance = unitValue.RandomDistanceForAI;
		
		// 죽어서 앵커를 잃었을 경우도 종료를 시킨다.
		if(unitValue.TargetListForAI[index] == null) {
			yield return NodeResult.Failure;
		}

		// AngleWithTarget must first be filled by initTargetAngle. angle is added on top of it.
		destination.TargetPos = unitValue.TargetListForAI[index].position + Quaternion.AngleAxis(AngleWithTarget+angle, new Vector3(0,0,1)) * new Vector3(distance,0,0);

		while(!destination.isArrival())
		{
			// 죽어서 앵커를 잃었을 경우도 종료를 시킨다.
			if(unitValue.TargetListForAI[index] == null) {
				yield return NodeResult.Failure;
			}
		
			destination.TargetPos = unitValue.TargetListForAI[index].position + Quaternion.AngleAxis(AngleWithTarget+angle, new Vector3(0,0,1)) * new Vector3(distance,0,0);
			yield return NodeResult.Continue;
		}
		
		yield return NodeResult.Success;
	}
	
	/**
	 * 타켓의 각도를 AngleWithTarget 에 저장한다. moveToTargetListRandom 할 때 AngleWithTarget 값 + angle 을 쓴다.
	 */
	public IEnumerator<NodeResult> initTargetAngle(int targetIndex)
	{
		if(unitValue.TargetListForAI.Count < targetIndex + 1) {
			yield return NodeResult.Failure;
		}
		
		// 죽어서 앵커를 잃었을 경우도 종료를 시킨다.
		if(unitValue.TargetListForAI[targetIndex] == null) {
			yield return NodeResult.Failure;
		}
		
		AngleWithTarget = AttributeUtil.getAngle(unitValue.TargetListForAI[targetIndex].position, this.transform.position);

		yield return NodeResult.Success;
	}

	public IEnumerator<NodeResult> initAttackTargetAngle()
	{
		if(AttackTarget == null) {
			yield return NodeResult.Failure;
		}
		
		AngleWithAttackTarget = AttributeUtil.getAngle(AttackTarget.position, this.transform.position);

		yield return NodeResult.Success;
	}

	// distance = unitValue.DistanceForAI
	public IEnumerator<NodeResult> moveToAttackTargetUseDistance()
	{
		if(AttackTarget == null) {
			yield return NodeResult.Failure;
		}

		destination.TargetPos = AttackTarget.position + Quaternion.AngleAxis(AngleWithAttackTarget, new Vector3(0,0,1)) * new Vector3(unitValue.DistanceForAI,0,0);
		
		while(!destination.isArrival())
		{
			if(AttackTarget == null) {
				yield return NodeResult.Failure;
			}
			destination.TargetPos = AttackTarget.position + Quaternion.AngleAxis(AngleWithAttackTarget, new Vector3(0,0,1)) * new Vector3(unitValue.DistanceForAI,0,0);
			yield return NodeResult.Continue;
		}
		
		yield return NodeResult.Success;
	}

	/** RandomDistanceForAI
	 *
	 * 공격 대상으로부터 RandomDistanceForAI 만큼 떨어진 곳으로 찾아간다.
	 */
	public IEnumerator<NodeResult> moveToAttackTargetRandom()
	{
		if(AttackTarget == null) {
			yield return NodeResult.Failure;
		}

		destination.TargetPos = AttackTarget.position + Quaternion.AngleAxis(AngleWithAttackTarget, new Vector3(0,0,1)) * new Vector3(unitValue.RandomDistanceForAI,0,0);
		
		while(!destination.isArrival())
		{
			if(AttackTarget == null) {
				yield return NodeResult.Failure;
			}
			// RandomDistanceForAI is read on every step, so calling makeRandomDistance during the
			// move changes the destination.
			destination.TargetPos = AttackTarget.position + Quaternion.AngleAxis(AngleWithAttackTarget, new Vector3(0,0,1)) * new Vector3(unitValue.RandomDistanceForAI,0,0);
			yield return NodeResult.Continue;
		}
		
		yield return NodeResult.Success;
	}

	public IEnumerator<NodeResult> moveToAttackTargetRandomAngle(float angle)
	{
		if(AttackTarget == null) {
			yield return NodeResult.Failure;
		}

		destination.TargetPos = AttackTarget.position + Quaternion.AngleAxis(AngleWithAttackTarget+angle, new Vector3(0,0,1)) * new Vector3(unitValue.RandomDistanceForAI,0,0);
		
		while(!destination.isArrival())
		{
			if(AttackTarget == null) {
				yield return NodeResult.Failure;
			}
			destination.TargetPos = AttackTarget.position + Quaternion.AngleAxis(AngleWithAttackTarget+angle, new Vector3(0,0,1)) * new Vector3(unitValue.RandomDistanceForAI,0,0);
			yield return NodeResult.Continue;
		}
		
		yield return NodeResult.Success;
	}

	public IEnumerator<NodeResult> moveToAttackTargetInFloatList(int index)
	{
		if(AttackTarget == null) {
			yield return NodeResult.Failure;
		}
		
		if(unitValue.FloatListForAI.Count <= index) {
			yield return NodeResult.Failure;
		}

		float distance = unitValue.FloatListForAI[index];

		// TargetPos is set only here. Unlike the other moves, it is not updated if the target
		// moves.
		destination.TargetPos = AttackTarget.position + Quaternion.AngleAxis(Vector3.Angle(this.transform.position, AttackTarget.position), new Vector3(0,0,1)) * new Vector3(distance,0,0);
		
		while(!destination.isArrival())
		{
			yield return NodeResult.Continue;
			if(AttackTarget == null) {
				yield return NodeResult.Failure;
			}
		}
		
		yield return NodeResult.Success;
	}

	public IEnumerator<NodeResult> moveToAttackTargetInDistance(float distance)
	{
		if(AttackTarget == null) {
			yield return NodeResult.Failure;
		}

		destination.TargetPos = AttackTarget.position + Quaternion.AngleAxis(Vector3.Angle(this.transform.position, AttackTarget.position), new Vector3(0,0,1)) * new Vector3(distance,0,0);
		
		while(!destination.isArrival())
		{
			yield return NodeResult.Continue;
			if(AttackTarget == null) {
				yield return NodeResult.Failure;
			}
		}
		
		yield return NodeResult.Success;
	}

	public IEnumerator<NodeResult> moveToPositionDefault()
	{
		destination.TargetPos = unitValue.DefaultPositionForAI;
		
		while(!destination.isArrival())
		{
			destination.TargetPos = unitValue.DefaultPositionForAI;
			yield return NodeResult.Continue;
		}
		
		yield return NodeResult.Success;
	}

	/**
	 * pos 위치로 이동한다.
	 */
	public IEnumerator<NodeResult> moveToPosition(Vector3 pos)
	{
		destination.TargetPos = pos;
		
		while(!destination.isArrival())
		{
			destination.TargetPos = pos;
			yield return NodeResult.Continue;
		}
		
		yield return NodeResult.Success;
	}
	
	/**
	 * PositionListForAI[index] 위치로 이동한다. 
	 */
	public IEnumerator<NodeResult> moveToPositionList(int index)
	{
		if(unitValue.PositionListForAI.Count <= index) {
			yield return NodeResult.Failure;
		}
		
		destination.TargetPos = unitValue.PositionListForAI[index];
		
		while(!destination.isArrival())
		{
			destination.TargetPos = unitValue.PositionListForAI[index];
			yield return NodeResult.Continue;
		}
		
		yield return NodeResult.Success;
	}

	public void ShowSpeechBubble(string textId) {
		if(this.speechBubble != null) {
			this.speechBubble.Show(textId);
		}
	}
	
	public void ReleaseSpeechBubble() {
		if(this.speechBubble != null) {
			this.speechBubble.targetLost();
		}
	}
	
	void OnDrawGizmosSelected() {
		if(AttackTarget != null) {
			Gizmos.color = new Color(1, 0, 0, .6f);
			// The sphere marks the current destination, and it is drawn only while an attack
			// target is set.
			Gizmos.DrawSphere(destination.TargetPos, .4f);
		}
	}
}
