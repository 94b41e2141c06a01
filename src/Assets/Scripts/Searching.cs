/*
 * Tracks range and visibility for units. SearchInfo is a snapshot of one unit: fixPosition copies
 * the live position into FixPosition, and checkSearching tests another unit's exposure rectangle
 * against this unit's square search area. It stores squared distances in
 * CalculatingInRangeUnitList and marks the other unit as exposed. The Searching component fills
 * its Info in Start, answers nearest-target queries from InRangeUnitList (transform to squared
 * distance), and setIsExposed shows or hides an enemy's renderers and HP bar according to fog of
 * war.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// New Searching Info With U.A.O.
/// </summary>
public class SearchInfo
{
	// 동일인 판별을 위해서 - 지속적 업데이트
	public Transform OwnTransform
		;

	// 유니티 트랜스휨폼
	public Vector3 FixPosition = Vector3.zero
		;

	// 노출 여부
	public float ExposureSizeX
		;
	public float ExposureSizeY
		;
	public float mExposureOffsetX
		;
	public float mExposureOffsetY
		;
	public bool IsExposed
		;

	// 유닛 정보
	public UnitValue.TeamSide Side
		;
	public UnitValue.ShipGrade Grade = UnitValue.ShipGrade.NONE
		;
	public int TotalPower
		;

	// 아군데이터니
	public float SeekRange = 0.5f
		;
	public float SeekRangePow = 0.25f
		;
	public float SeekRangeDouble = 1.0f
		;

	// 열림가능 목록
	public Dictionary<Transform, float> CalculatingInRangeUnitList = new Dictionary<Transform, float>();
	
	// 고정위치 설정
	public void fixPosition()
	{
		if( OwnTransform != null ){
			FixPosition = OwnTransform.position;
		} else {
			FixPosition = Vector3.zero;
		}
	}

	// 서치 대와 체크할 사각형 변환
	public Rect getSearchRect()
	{
		// A square of side SeekRangeDouble starting SeekRange below and left of FixPosition. It is
		// centered only when SeekRangeDouble is twice SeekRange, which Searching.Start ensures.
		return new Rect( FixPosition.x - SeekRange, FixPosition.y - SeekRange, SeekRangeDouble, SeekRangeDouble );
	}

	/// <summary>
	/// Returns the squared gap from a point to the nearest edge of a rectangle, with each axis
	/// clamped at 0 when the point lies within that span. Example: rect x 2..4, y -1..1 and point
	/// (1,0) give disX = 2-1 = 1 and disY = 0-1 = -1, clamped to 0, for a result of 1.
	/// </summary>
	public float getDistancePow(Rect targetExposureRect, Vector3 thisPosition )
	{
		float disX = 0;
		float disY = 0;

		// x 축 계산
		if( targetExposureRect.center.x > thisPosition.x )
		{
			disX = targetExposureRect.xMin - thisPosition.x;
		}
		else
		{
			disX = thisPosition.x - targetExposureRect.xMax;
		}

		if( disX < 0 )
		{
			disX = 0;
		}

		// y 축 계산
		if( targetExposureRect.center.y > thisPosition.y )
		{
			disY = targetExposureRect.yMin - thisPosition.y;
		}
		else
		{
			disY = thisPosition.y - targetExposureRect.yMax;
		}

		if( disY < 0 )
		{
			disY = 0;
		}

		return (disX * disX) + (disY * disY);
	}
	// 노출 범위 정보
	public Rect getExposureRect()
	{
		// mExposureOffset holds the minimum corner relative to the unit, so this rectangle follows
		// FixPosition rather than the live transform.
		return new Rect(FixPosition.x + mExposureOffsetX,
						FixPosition.y + mExposureOffsetY,
						ExposureSizeX, ExposureSizeY);
	}

	// 대상 판별
	public void checkSearching( SearchInfo searchInfo )
	{
		// 1. 아직 계산할 수 없으니 계산하지 않는다.
		if( FixPosition == Vector3.zero
		   || searchInfo == null
		   || searchInfo.OwnTransform == null )
		{ return; }

		// Reached only when FixPosition is not exactly zero, which is read as not yet fixed, and
		// the other info has an owner.
		Vector3 myPosition = FixPosition;

		// 노출 크기
		Rect targetRect = searchInfo.getExposureRect();

		// 서치 크기
		Rect myRect = getSearchRect();

		// 두 사각형이 겹지 않으면 계산 하지 않는다.
		if (targetRect.Overlaps(myRect) == false)
			return;
		
		// A position inside the target's rectangle records distance 0 and returns without setting
		// IsExposed on the other unit.
		if (targetRect.Contains(myPosition))
		{
			// Dictionary.Add throws on a repeated key, so each other unit can be checked only once
			// between clears of this list.
			CalculatingInRangeUnitList.Add( searchInfo.OwnTransform, 0 );
			return;
		}
		
		float distancePow = getDistancePow( targetRect, myPosition );
		// An overlapping unit is still rejected beyond SeekRange, because the corners of the
		// search square lie outside the circle.
		if( distancePow > SeekRangePow ){ return; }
		if (distancePow >= 0)
		{
			CalculatingInRangeUnitList.Add(searchInfo.OwnTransform, distancePow);
			searchInfo.IsExposed = true;
			return;
		}
	}
}

[AddComponentMenu("StarRaid/Searching")]
public class Searching : MonoBehaviour 
{
	private const float mMaxDistancePow = 10000.0f;
	public Transform MinDistanceTarget;
	
	private bool mIsEnemySide = false;
	
	private UnitValue mUnitValue;
	
	protected Renderer[] mRenderers = null;
	
	// 개편
	public SearchInfo Info
		= new SearchInfo();
	public float SeekRange = 0.5f;
	public Dictionary<Transform, float> InRangeUnitList
		= new Dictionary<Transform, float>();
	public Vector3 ExposurePoint = Vector3.zero;
	public Vector2 ExposureSize = Vector2.zero;
	
	// 다음은 계산에 불필요하니 이전 
	// SeekRangePow
	// SeekRangeDouble 
	// CalculatingInRangeUnitList
	private bool mIsExposed = true;

	/// <summary>
	/// Index-aligned with mRenderers. It records each renderer's enabled state at Start, so
	/// revealing a unit restores those states instead of enabling everything.
	/// </summary>
	protected List<bool> mRenderersInitEnablsList = new List<bool> ();
	// Use this for initialization
	#region 초기화

	// fow 가 켜지고 꺼지는 것에 대해서 변경이 일어나야 하는 상황
	private bool previousFogUse = true;
	// 변경사항 체크가 필요함
	private void Start()
	{
		// SeekRange is copied together with its square and its double, which SearchInfo reads
		// instead of recomputing.
		Info.SeekRange = SeekRange;
		Info.SeekRangePow = SeekRange * SeekRange;
		Info.SeekRangeDouble = SeekRange + SeekRange;

		Info.ExposureSizeX = ExposureSize.x;
		Info.ExposureSizeY = ExposureSize.y;
		// ExposurePoint is a center, so subtracting half the size gives the minimum corner, e.g.
		// point (0,0.2) with size (1,0.6) gives offset (-0.5,-0.1).
		Info.mExposureOffsetX = ExposurePoint.x - ExposureSize.x * 0.5f;
		Info.mExposureOffsetY = ExposurePoint.y - ExposureSize.y * 0.5f;

		// Start 때 OwnTransform 을 대입
		Info.OwnTransform = transform;

		mRenderers = base.gameObject.GetComponentsInChildren<Renderer>();
		foreach (var each in mRenderers) {
			mRenderersInitEnablsList.Add( each.enabled );
		}
		
		mUnitValue = transform.GetComponent<UnitValue>();
		
		// Only ENEMY and PIRATE units are ever hidden by setIsExposed.
		if (mUnitValue.Side == UnitValue.TeamSide.ENEMY || mUnitValue.Side == UnitValue.TeamSide.PIRATE)
		{
			mIsEnemySide = true;
		}

		Info.Side = mUnitValue.Side;
		Info.Grade = mUnitValue.Grade;
		Info.TotalPower = (int)mUnitValue.TotalPower;
		// 증강 할 필요 없음
		if (Info.TotalPower == 0)
		{
			// max Health Point  지정되지 않은 일부 아군 유닛의 경우 체력으로 대체.
			Info.TotalPower = (int)mUnitValue.MaxHealthPoint;
		}
	}

	/// <summary>
	/// Same rectangle as SearchInfo.getExposureRect, but placed at the live transform position.
	/// </summary>
	public Rect getCurrentExposureRect()
	{
		return new Rect(transform.position.x + Info.mExposureOffsetX,
						transform.position.y + Info.mExposureOffsetY,
						Info.ExposureSizeX, Info.ExposureSizeY);
	}

	/// <summary>
	/// Returns -1 when out of range, 0 when position is inside the target's exposure bounds, and
	/// otherwise the squared gap. The square test is a quick reject and the final test is circular:
	/// with distance 1, a gap of (0.6,0.6) returns 0.72, while (0.8,0.8) overlaps the square but
	/// gives 1.28 and returns -1.
	/// </summary>
	public float isInRange(Transform targetUnit, Vector3 position, float distance)
	{
		Bounds targetBound = targetUnit.GetComponent<Unit>().getExposureBounds();

		Rect targetRect = new Rect(targetBound.center.x - targetBound.extents.x
								   , targetBound.center.y - targetBound.extents.y
								   , targetBound.extents.x * 2.0f ,targetBound.extents.y * 2.0f);

		Rect myRect = new Rect(position.x - distance
							   , position.y - distance
							   , distance * 2, distance * 2);

		if (targetRect.Overlaps(myRect) == false)
		{
			return -1;
		}

		if (targetRect.Contains(position ))
		{
			return 0;
		}

		float disX = 0;
		float disY = 0;

		if (targetRect.center.x > position.x)
		{
			disX = targetRect.xMin - position.x;
		}
		else
		{
			disX = position.x - targetRect.xMax;
		}

		if (disX < 0)
		{
			disX = 0;
		}

		if (targetRect.center.y > position.y)
		{
			disY = targetRect.yMin - position.y;
		}
		else
		{
			disY = position.y - targetRect.yMax;
		}
		
		if (disY < 0)
		{
			disY = 0;
		}

		float distancePow = distance * distance;
		float targetDistancePow = disX * disX + disY * disY;

		if (targetDistancePow < distancePow)
		{
			return targetDistancePow;
		}

		return -1;
	}

	/// <summary>
	/// True for any unit in the list, whatever its side or grade.
	/// </summary>
	public bool isExistNearEnemy()
	{
		if (InRangeUnitList.Count > 0)
		{
			return true;
		}

		return false;
	}

	public Transform getNearestUnitInDistance(float inDistance, UnitValue.ShipGrade CanAttackTarget)
	{
		float distancePow = inDistance * inDistance;

		Transform result = null;

		// Keeps the smallest squared distance strictly below inDistance squared among units whose
		// grade bits all lie in CanAttackTarget; returns null if none qualify.
		foreach (Transform each in InRangeUnitList.Keys)
		{
			if (each == null)
			{
				continue;
			}
			float targetDistancePow = InRangeUnitList[each];
			if (targetDistancePow < distancePow)
			{
				UnitValue targetUnitValue = each.GetComponent<UnitValue>();
				UnitValue.ShipGrade targetGrade = targetUnitValue.Grade;

				if ((CanAttackTarget & targetGrade) != targetGrade)
					continue;

				distancePow = targetDistancePow;
				result = each;
			}
		}

		return result;
	}

    public Transform getNearestUnit()
    {
        return getNearestUnitInDistance(SeekRange, UnitValue.ShipGrade.ALL);
    }

	// 산병만 스킵
	public Transform getNearestUnitWithoutMissile()
	{
		float distancePow = Info.SeekRangePow;
		
		Transform result = null;
		
		foreach( Transform each in InRangeUnitList.Keys )
		{
			if( each == null ){ continue; }
			// The test below keeps only units whose grade bits all fall within LAUNCHVEHICLE and
			// skips any grade with other bits; the bound is Info.SeekRangePow.
			UnitValue.ShipGrade targetGrade = each.GetComponent<UnitValue>().Grade;

			// 런칭 뺀다.
			if( ((int)UnitValue.ShipGrade.LAUNCHVEHICLE & (int)targetGrade) != (int)targetGrade )
			{ continue; }
			
			if (InRangeUnitList[each] < distancePow )
			{
				distancePow = InRangeUnitList[each];
				result = each;
			}
		}
		
		return result;
	}
	#endregion
	
	public bool isExposed()
	{
		return mIsExposed;
	}
	
	public void setIsExposed(bool isExposed)
	{
		// Returns early only when neither the fog setting nor the exposure has changed. Both are
		// recorded before the side check, so non-enemy units only track the state and never change
		// renderers.
		if (previousFogUse == FogOfWar.IsFogUse
			&& mIsExposed == isExposed) {
			return;
		}

		mIsExposed = isExposed;
		previousFogUse = FogOfWar.IsFogUse;
		
		if (mIsEnemySide == false)
		{
			// 적이 아니면 : 모두 보이는 것으로 설정 : Plyaerside 
			return;
		}
		
		// fow 가 꺼진 상태이면
		if (FogOfWar.IsFogUse == false)
		{
			// 모든 체력바 출력
			mUnitValue.isNeedShowHPBar = true;
			
			// 모든 렌더러 출력
			for (int i = 0; i < mRenderers.Length; i++) {
				// 2016-01-17 : 적 렌더러 하나가 Null
				if( mRenderers[i] != null ){
					// With fog off, everything is revealed and each renderer gets its Start state
					// back; null entries are skipped because a child renderer can be destroyed
					// after Start.
					mRenderers[i].enabled = mRenderersInitEnablsList[i];
				}
			}
		} else {
			// hp bar visible 은 개별로 설정하도록 한다.
			if( mUnitValue.IsEnemySide )
			{
				// Under fog the HP bar follows exposure, but only when UnitValue also reports an
				// enemy side.
				mUnitValue.isNeedShowHPBar = mIsExposed;
			}
			// 적 시야에 보이지 않으면.
			if (mIsExposed == false) {
				// 렌더러 감추기
				for (int i = 0; i < mRenderers.Length; i++) {
					// 2016-01-17 : 적 렌더러 하나가 Null
					if( mRenderers[i] != null ){
						// Hidden units have every renderer disabled; revealed ones get their Start
						// states back.
						mRenderers[i].enabled = false;
					}
				}
			} else {
				// 적 시야에 보이고 있으면, 렌더러 출력
				for (int i = 0; i < mRenderers.Length; i++) {
					// 2016-01-17 : 적 렌더러 하나가 Null
					if( mRenderers[i] != null ){
						mRenderers[i].enabled = mRenderersInitEnablsList[i];
					}
				}
			}
		}
	}

	public UnitValue getUnitValue()
	{
		return mUnitValue;
	}
}
