/*
 * Splits a rectangular play area into a grid, sorts enemy and player units into its cells on a
 * background thread, groups strong player cells into numbered targets, and answers AI queries
 * about targets, build sites and which unit to spawn next. Start sizes the grid and a coroutine
 * creates the cells. FixedUpdate then copies the unit lists from GameManager, snapshots the last
 * thread result into mGridComplete and starts the next pass once mThread is null. The thread
 * writes mGridForThread and mGridDirtyList, while the query methods read only the cloned
 * mGridComplete. Spawning compares live counts from Statistics with per-type rates, then hands the
 * chosen prefab to a random EnemySpwaner.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

public class GeneticLearning : MonoBehaviour {

    public ArrayList CurrentGene = new ArrayList();

    void Start () {

    }

    void Update () {
    
    }   

    public enum GeneIndex
    {
        PlayTime = 0,
        ScoreGap = 1,
    }
}

public class EnemyMainAI : MonoBehaviour
{
    /// <summary>
    /// Reset to 0 in Awake.
    /// </summary>
    public static int EnemyUnitLevel;
    /// <summary>
    /// Set while a grid pass runs; makingGrid sets it back to null when done, which is the signal
    /// FixedUpdate waits for before starting the next pass.
    /// </summary>
    protected Thread mThread;

    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one reached through this field.
    /// </summary>
    public static EnemyMainAI MainAI = null;
    
    /// <summary>
    /// Cells in row-major order, index = x + y * GridDivideWidthCount; created by makeGridUI and
    /// rewritten by every thread pass.
    /// </summary>
    private GridInfo[] mGridForThread;
    public Transform TestGridUIPrefab;
    public int GridDivideWidthCount = 10;
    public int GridDivideHeightCount = 20;
    public bool IsDebug = true;
    /// <summary>
    /// World-space rectangle covered by the grid; with these defaults and 10 by 20 cells, each cell
    /// is 10 by 10 units and centered on xMin + x * 10, yMin + y * 10.
    /// </summary>
    public Rect Area = new Rect(-50.0f, -100.0f, 100.0f, 200.0f);
    public List<SearchInfo> EnemySearchInfoList = new List<SearchInfo>();
    public List<SearchInfo> PlayerSearchInfoList = new List<SearchInfo>();

	public List<UnitSpwanRate> SpwanRate = new List<UnitSpwanRate>();
	/// <summary>
	/// Reach in cells of the candidate window createBuilding builds around each enemy platform.
	/// </summary>
	public int BuildRandomRange = 2;

    /// <summary>
    /// Cells the last pass marked dirty; these are the same objects as in mGridForThread, so target
    /// numbering writes straight into the grid.
    /// </summary>
    private List<GridInfo> mGridDirtyList = new List<GridInfo>();
    public List<Unit> WaitingUnitList = new List<Unit>();
    /// <summary>
    /// Clones of mGridDirtyList taken in FixedUpdate; the query methods read this snapshot, so
    /// their results do not change while the thread rebuilds the grid.
    /// </summary>
    private List<GridInfo> mGridComplete = new List<GridInfo>();
    private List<GridUI> GridUIList = new List<GridUI>();
    /// <summary>
    /// Resolves each spawn rate's UnitName from its prefab, so every SpwanRate entry needs a prefab
    /// carrying UnitValue.
    /// </summary>
    private void Awake()
    {
        EnemyUnitLevel = 0;
        MainAI = this;
		if( SpwanRate.Count > 0 )
		{
			foreach( UnitSpwanRate rate in SpwanRate )
			{
				rate.UnitName = rate.UnitPrefab.GetComponent<UnitValue>().UnitName;
			}
		}
    }

    int mMaxCount;
    int mGridWidth;
    int mGridHeight;
    float mGridWidthHalf;
    float mGridHeightHalf;

    void Start()
    {
        mMaxCount = GridDivideWidthCount * GridDivideHeightCount;
        mGridForThread = new GridInfo[mMaxCount];

        // The cast applies to Area.width before the integer division, so cell sizes are whole
        // numbers: 100 / 10 gives 10.
        mGridWidth = (int)Area.width / GridDivideWidthCount;
        mGridWidthHalf = mGridWidth * 0.5f;
        mGridHeight = (int)Area.height / GridDivideHeightCount;
        mGridHeightHalf = mGridHeight * 0.5f;

        // With IsDebug off the coroutine never yields, so the whole grid is built before Start
        // returns; with it on, one row is built per physics step.
        StartCoroutine(makeGridUI());
    }

	/// <summary>
	/// Returns null when no known enemy unit has PLATFORM grade.
	/// </summary>
	public SearchInfo getRandomEnemyPlatform()
	{
		List<SearchInfo> platList = new List<SearchInfo>();
		foreach( SearchInfo si in EnemySearchInfoList )
		{
			if( si.Grade == UnitValue.ShipGrade.PLATFORM ) platList.Add (si);
		}
		if( platList.Count > 0 )
		{
			int randn = UnityEngine.Random.Range(0, platList.Count);
			return platList[randn];
		}
		return null;
	}

    /// <summary>
    /// Sums player power over every snapshot cell of one target group; an order no cell carries
    /// gives 0.
    /// </summary>
    public int getPlayerTotalPower(int target)
    {
        int rtPlayerPower = 0;
        foreach (GridInfo gInfo in mGridComplete)
        {
            if (gInfo.TargetOrder == target)
            {
                rtPlayerPower += gInfo.PlayerTotalPower;
            }
        }

        return rtPlayerPower;
    }

    /// <summary>
    /// Keeps the previous target while some cell still carries that order. Otherwise it picks a
    /// random targeted cell, so a group spread over more cells is likelier to be chosen. Returns 0
    /// when no cell is targeted.
    /// </summary>
    public int getTargetNumber(int prevTargetNumber)
    {
        if (mGridComplete.Count == 0) return 0;

        List<GridInfo> findGridList = new List<GridInfo>();

        bool isExistPrevTarget = false;   // 이전 타겟이 여전히 맞는지 한 번 체크해보자.
        foreach (GridInfo gridInfo in mGridComplete)
        {
            if (gridInfo.TargetOrder > 0)
            {
                findGridList.Add(gridInfo);

                if (gridInfo.TargetOrder == prevTargetNumber)
                {
                    isExistPrevTarget = true;
                }
            }
        }

        if (findGridList.Count == 0) return 0;

        if (prevTargetNumber == 0 || !isExistPrevTarget)
        {
            int findRandomGridInfo = UnityEngine.Random.Range(0, findGridList.Count);
            return findGridList[findRandomGridInfo].TargetOrder;
        }

        return prevTargetNumber;
    }

    /// <summary>
    /// Looks within two cells of each cell holding an enemy platform or worker and returns the
    /// order of the targeted cell with the most player power found; ties keep the first one seen.
    /// Returns 0 when no targeted cell lies in any of those windows.
    /// </summary>
    public int getDefenceTargetNumber()
    {
        if (mGridComplete.Count == 0) return 0;

        GridInfo findedGridInfo = null;

        List<GridInfo> findedAroundPlayerGridList = new List<GridInfo>();
        foreach (GridInfo gInfo in mGridComplete)
        {
            if (gInfo.IsExistEnemyPlatform || gInfo.IsExistEnemyWorker)
            {
                findedAroundPlayerGridList.Add(gInfo);
            }
        }

        foreach (GridInfo gInfo in findedAroundPlayerGridList)
        {
            int startX = Math.Max(0, gInfo.PosX - 2);
            int endX = Math.Min(GridDivideWidthCount, gInfo.PosX + 2);
            int startY = Math.Max(0, gInfo.PosY - 2);
            int endY = Math.Min(GridDivideHeightCount, gInfo.PosY + 2);
            foreach (GridInfo guessGrid in mGridComplete)
            {
                // Window bounds are inclusive, so a cell at PosX 5 checks columns 3 to 7.
                if (guessGrid.TargetOrder <= 0 ||
                    guessGrid.PosX < startX || guessGrid.PosX > endX || guessGrid.PosY < startY || guessGrid.PosY > endY)
                    continue;

                if (findedGridInfo == null || findedGridInfo.PlayerTotalPower < guessGrid.PlayerTotalPower)
                {
                    findedGridInfo = guessGrid;
                }
            }
        }

        if (findedGridInfo == null) return 0;
        return findedGridInfo.TargetOrder;
    }

    /// <summary>
    /// Returns the center of the strongest cell in the group; if no cell of that order has positive
    /// power, the default (0, 0, -100) is returned, which callers can recognise by its z.
    /// </summary>
    public Vector3 getTargetPosition(int targetNumber)
    {
        int findMaxPower = 0;
        Vector3 rtPos = new Vector3(0, 0, -100);
        foreach (GridInfo gInfo in mGridComplete)
        {
            if (gInfo.TargetOrder == targetNumber && gInfo.PlayerTotalPower > findMaxPower)
            {
                rtPos = new Vector3(Area.xMin + gInfo.PosX * mGridWidth, Area.yMin + gInfo.PosY * mGridHeight);
                findMaxPower = gInfo.PlayerTotalPower;
            }
        }
        return rtPos;
    }

    /// <summary>
    /// Reuses a cell's previous number when no dirty cell already holds it, so numbers stay stable
    /// across passes. Otherwise it takes the lowest number from 1 to 99 that no dirty cell uses as
    /// a current or previous order, and falls back to 1 when all are taken. Example: with previous
    /// orders 1 and 3 in use, it returns 2.
    /// </summary>
    int getAvailableIndex(int prevTargetOrder)
    {
        if (prevTargetOrder > 0)
        {
            bool isExist = false;
            foreach (GridInfo gridInfo in mGridDirtyList)
            {
                if (gridInfo.TargetOrder == prevTargetOrder)
                {
                    isExist = true;
                    break;
                }
            }

            if (!isExist) return prevTargetOrder;
        }

        for (int order = 1; order < 100; ++order)
        {
            bool isExist = false;
            foreach (GridInfo gridInfo in mGridDirtyList)
            {
                if (gridInfo.PrevTargetOrder == order || gridInfo.TargetOrder == order)
                {
                    isExist = true;
                    break;
                }
            }

            if (!isExist) return order;
        }
        return 1;
    }

    void updateTargetOrders()
    {
        if (mGridDirtyList.Count > 0)
        {
            // The first cell serves as the IComparer, so GridInfo decides the order in which cells
            // claim numbers.
            mGridDirtyList.Sort(mGridDirtyList[0]);
        }
        else return;

        for (int i = 0; i < mGridDirtyList.Count; ++i)
        {
            GridInfo gridInfo = mGridDirtyList[i];
            // Only cells with at least 10 player power seed a target, and cells already claimed by
            // an earlier seed are skipped.
            if (gridInfo.PlayerTotalPower < 10 || gridInfo.TargetOrder != 0)
                continue;
            gridInfo.TargetOrder = getAvailableIndex(gridInfo.PrevTargetOrder);
            // Gives the number to the eight neighbours; it spreads only one ring, because a
            // neighbour numbered here is skipped as a seed later in the loop.
            setTargetOrderByXY(gridInfo.PosX - 1, gridInfo.PosY + 1, gridInfo.TargetOrder);
            setTargetOrderByXY(gridInfo.PosX, gridInfo.PosY + 1, gridInfo.TargetOrder);
            setTargetOrderByXY(gridInfo.PosX + 1, gridInfo.PosY + 1, gridInfo.TargetOrder);
            setTargetOrderByXY(gridInfo.PosX - 1, gridInfo.PosY, gridInfo.TargetOrder);
            setTargetOrderByXY(gridInfo.PosX + 1, gridInfo.PosY, gridInfo.TargetOrder);
            setTargetOrderByXY(gridInfo.PosX - 1, gridInfo.PosY - 1, gridInfo.TargetOrder);
            setTargetOrderByXY(gridInfo.PosX, gridInfo.PosY - 1, gridInfo.TargetOrder);
            setTargetOrderByXY(gridInfo.PosX + 1, gridInfo.PosY - 1, gridInfo.TargetOrder);
        }
    }

    /// <summary>
    /// Off-grid coordinates are ignored, and a cell is claimed only when it has no order yet and
    /// some player power.
    /// </summary>
    void setTargetOrderByXY(int x, int y, int order)
    {
        if (x < 0 || y < 0)
        {
            return;
        }
        if (x >= GridDivideWidthCount || y >= GridDivideHeightCount)
        {
            return;
        }
        int index = x + y * GridDivideWidthCount;
        if (index >= 0)
        {
            if (mGridForThread[index].TargetOrder == 0)
            {
                if (mGridForThread[index].PlayerTotalPower > 0)
                {
                    mGridForThread[index].TargetOrder = order;
                }
            }
        }
    }

    void startThread()
    {
        mThread = new Thread(makingGrid);
        // Lowest priority keeps the grid pass from competing with the main thread.
        mThread.Priority = System.Threading.ThreadPriority.Lowest;
        mThread.Start();
    }

    void makingGrid()
    {
        // Paces passes to roughly one per second plus build time, since FixedUpdate starts a new
        // pass as soon as the last one ends.
        Thread.Sleep(1000);
        foreach (GridInfo gInfo in mGridForThread)
        {
            gInfo.reset();
        }


        foreach (SearchInfo info in EnemySearchInfoList)
        {
            if (info.Grade == UnitValue.ShipGrade.LAUNCHVEHICLE) continue;
            // Adding half a cell before flooring maps each unit to the cell whose center is
            // nearest: with xMin -50 and width 10, x = -46 gives floor(0.9) = 0 and x = -44 gives
            // floor(1.1) = 1.
            int posX = (int)Math.Floor( ( info.FixPosition.x - Area.xMin + mGridWidthHalf ) / mGridWidth);
            int posY = (int)Math.Floor((info.FixPosition.y - Area.yMin + mGridHeightHalf) / mGridHeight);
            // Units outside the grid are dropped.
            if (posX < 0 || posY < 0) continue;
            if (posX >= GridDivideWidthCount || posY >= GridDivideHeightCount) continue;
            mGridForThread[posX + posY * GridDivideWidthCount].addUnit(info);
        }

        foreach (SearchInfo info in PlayerSearchInfoList)
        {
            if (info.Grade == UnitValue.ShipGrade.LAUNCHVEHICLE) continue;
            int posX = (int)Math.Floor((info.FixPosition.x - Area.xMin + mGridWidthHalf) / mGridWidth);
            int posY = (int)Math.Floor((info.FixPosition.y - Area.yMin + mGridHeightHalf) / mGridHeight);
            if (posX < 0 || posY < 0) continue;
            if (posX >= GridDivideWidthCount || posY >= GridDivideHeightCount) continue;
            mGridForThread[posX + posY * GridDivideWidthCount].addUnit(info);
        }

        // Rebuilt on every pass; only cells that report IsDirty go on to target numbering.
        mGridDirtyList.Clear();
        foreach (GridInfo gInfo in mGridForThread)
        {
            if (gInfo.IsDirty)
            {
                mGridDirtyList.Add(gInfo);
            }
        }
        updateTargetOrders();
        // Must stay the last step: FixedUpdate starts the next pass as soon as this is null.
        mThread = null;
    }

    /// <summary>
    /// Creates one GridInfo per cell in row-major order and records its column, row, index and a
    /// rect centered on xMin + x * width, yMin + y * height. In debug mode it also spawns a scaled
    /// GridUI tile per cell and pauses after each row.
    /// </summary>
    IEnumerator makeGridUI()
    {
        int index = 0;
        Rect rect = new Rect();
        for (int y = 0; y < GridDivideHeightCount; ++y)
        {
            for (int x = 0; x < GridDivideWidthCount; ++x)
            {
                mGridForThread[index] = new GridInfo();
                if (IsDebug)
                {
                    GameObject go = Instantiate(TestGridUIPrefab.gameObject) as GameObject;
                    GridUIList.Add(go.GetComponent<GridUI>());
                    go.transform.position = new Vector3(Area.xMin + x * mGridWidth, Area.yMin + y * mGridHeight);
                    Vector3 prevScale = go.transform.localScale;
                    go.transform.localScale = new Vector3(prevScale.x * mGridWidth, prevScale.y * mGridHeight, 0.0f);
                }
                rect.Set(Area.xMin + x * mGridWidth - 0.5f * mGridWidth, Area.yMin + y * mGridHeight - 0.5f * mGridHeight, mGridWidth, mGridHeight);
                mGridForThread[index].GridRect = rect;
                mGridForThread[index].Index = index;
                mGridForThread[index].PosX = x;
                mGridForThread[index].PosY = y;

                ++index;
            }
            if (IsDebug)
                yield return new WaitForFixedUpdate();
        }
    }

    void FixedUpdate()
    {
        // In debug mode this waits until every tile exists, because the loops below index
        // GridUIList by cell index.
        if (!IsDebug || GridUIList.Count == mMaxCount)
        {
            if (mThread == null)
            {
                EnemySearchInfoList.Clear();
                // Copies are taken so the thread works on its own lists rather than the
                // GameManager ones.
                EnemySearchInfoList = new List<SearchInfo>(GameManager.EnemySearchInfoList);
                PlayerSearchInfoList.Clear();
                PlayerSearchInfoList = new List<SearchInfo>(GameManager.PlayerSearchInfoList);
                if (IsDebug)
                {
                    foreach (GridInfo gInfo in mGridComplete)
                    {
                        // Blanks the tiles of the old snapshot before it is replaced, so cells
                        // that are no longer dirty show as empty.
                        GridUIList[gInfo.Index].set(null);
                    }
                }
                mGridComplete.Clear();
                // Clones are needed because the next pass resets and rewrites these same GridInfo
                // objects.
                mGridComplete = mGridDirtyList.ConvertAll(gInfo => gInfo.clone());
                startThread();
            }

            if (IsDebug)
            {
                foreach (GridInfo gInfo in mGridComplete)
                {
                    GridUIList[gInfo.Index].set(gInfo);
                }
            }
        }
    }

	/// <summary>
	/// Picks a random cell near an enemy platform but not on one, instantiates targetPrefab at its
	/// center, and stores the new object (null without a prefab) in the PlayMaker variable named
	/// buildingValuableName. Uses (0, 60, 0) when there is no candidate.
	/// </summary>
	public void createBuilding(string buildingValuableName, GameObject targetPrefab)
	{
		Vector3 buildPosition = new Vector3(0, 60.0f, 0);
		
		// 발판과 가까운 곳을 후보로 두자.
		List<Vector2> BuildMaybeList = new List<Vector2>();
		foreach( GridInfo gridInfo in mGridComplete )
		{
			if( gridInfo.IsExistEnemyPlatform )
			{
				int startX = Math.Max(0, gridInfo.PosX - BuildRandomRange);
				int endX = Math.Min(GridDivideWidthCount, gridInfo.PosX + BuildRandomRange);
				
				// The window has exclusive ends and reaches less far downward: with
				// BuildRandomRange 2 and a platform at (5, 5), columns 3 to 6 and rows 4 to 6 give
				// 12 candidates.
				int startY = Math.Max(0, gridInfo.PosY - (int)(BuildRandomRange*0.5f) );
				int endY = Math.Min(GridDivideHeightCount, gridInfo.PosY + BuildRandomRange);

				for( int y=startY; y<endY; ++y )
				{
					for( int x=startX; x<endX; ++x )
					{
						BuildMaybeList.Add(  new Vector2( x, y ) );
					}
				}
			}
		}
		
		// 이미 발판이 지어진 부근을 후보에서 제거하자.
		if( BuildMaybeList.Count > 0 )
		{
			foreach( GridInfo gridInfo in mGridComplete )
			{
				if( gridInfo.IsExistEnemyPlatform )
				{
					Vector3 findedPosition = new Vector3(gridInfo.PosX, gridInfo.PosY);
					// Overlapping windows add the same cell more than once, so every copy is
					// removed.
					while( BuildMaybeList.Contains( findedPosition ) )
					{
						BuildMaybeList.Remove( findedPosition );
					}
				}
			}
			
			if( BuildMaybeList.Count > 0 )
			{
				Vector2 rangeVector = BuildMaybeList[ UnityEngine.Random.Range(0, BuildMaybeList.Count) ];
				buildPosition = new Vector3(Area.xMin + rangeVector.x * mGridWidth, Area.yMin + rangeVector.y * mGridHeight, 0);
			}
		}
		
		GameObject createdObj = null;
		if( targetPrefab != null  )
			createdObj = Instantiate(targetPrefab, buildPosition, Quaternion.identity) as GameObject;

		// The FSM is looked up on first use and then cached.
		if( mFSM == null )
			mFSM = GetComponent<PlayMakerFSM>();
		
		HutongGames.PlayMaker.FsmGameObject valuable = mFSM.FsmVariables.FindFsmGameObject(buildingValuableName);
		if( valuable != null ){
			valuable.Value = createdObj;	
		}
	}

	private PlayMakerFSM mFSM;
	public float Magnify = 0.0f;
	/// <summary>
	/// Finds a common multiplier: the highest CurrentCount / Rate among spawnable types already
	/// alive, and never below 1. A type becomes a candidate while its count is under multiplier *
	/// Rate and it is not at its maximum, and one candidate is drawn by weight. Example: rates A 2
	/// and B 1 with counts 4 and 1 give a multiplier of 2, so A is out (4 &lt; 4 fails) and B is
	/// eligible (1 &lt; 2). Returns null when nothing qualifies.
	/// </summary>
	public GameObject getRandomSpwanUnit()
	{
		AvailableUnitList.Clear();
		foreach( GameObject go in EnemySpwaner.AvailableSpwanUnitList )
		{
			AvailableUnitList.Add( go );
		}

		float magnify = 1.0f;
		candidate.Clear();
		foreach( UnitSpwanRate rate in SpwanRate )
		{
			AboutUnit infoContainer = Statistics.Instance.getAboutUnit( rate.UnitName );
			if( infoContainer == null )
			{
				// Types with no statistics entry count as zero.
				rate.CurrentCount = 0;
				continue;
			}
			if( infoContainer.CurrentCount > 0 && EnemySpwaner.AvailableSpwanUnitList.Contains( rate.UnitPrefab ) )
			{
				float val = infoContainer.CurrentCount / rate.Rate;
				if( val > magnify )
					magnify = val;
			}
			rate.CurrentCount = infoContainer.CurrentCount;
		}
		Magnify = magnify;

		foreach( UnitSpwanRate rate in SpwanRate )
		{
			// 생산 가능하고 비율 안에 들어갔으면 후보에 올림.
			if( EnemySpwaner.AvailableSpwanUnitList.Contains( rate.UnitPrefab ) == true )
			{
				if( rate.CurrentCount < magnify * rate.Rate && !rate.isReachMax() )
				{
					candidate.Add( rate );
				}
			}

			// ExpectCount records the target count for every type, whether it can be spawned or
			// not.
			rate.ExpectCount = (int)(magnify * rate.Rate);
		}

		if( candidate.Count > 0 )
		{
			UnitSpwanRate rate = getRandomWeighted( candidate );
			if( rate != null ) return rate.UnitPrefab;
		}
		return null;
	}
	public List<UnitSpwanRate> candidate = new List<UnitSpwanRate>();

    public List<GameObject> AvailableUnitList = new List<GameObject>();
    /// <summary>
    /// Asks one random spawner among those able to produce the prefab to spawn one unit; returns
    /// false if none can.
    /// </summary>
    public bool spwanUnit(GameObject targetPrefab)
    {
        List<EnemySpwaner> spwanerList = new List<EnemySpwaner>();
	
        foreach (EnemySpwaner spwaner in EnemySpwaner.SpwanerList)
        {
            if (spwaner.canSpwan(targetPrefab))
            {
                spwanerList.Add(spwaner);
            }
        }

        if (spwanerList.Count > 0)
        {
            spwanerList[UnityEngine.Random.Range(0, spwanerList.Count)].spwanUnit(targetPrefab, 1);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Gives every entry a new rate through setRandomRate; the next getRandomSpwanUnit call uses
    /// these rates.
    /// </summary>
    public void randomSpwanRate()
	{
		if( SpwanRate.Count > 0 )
		{
			foreach( UnitSpwanRate rate in SpwanRate )
			{
				rate.setRandomRate();
			}
		}
	}

    /// <summary>
    /// Roulette selection: it draws a number up to the total weight and walks the list, subtracting
    /// each weight until the remainder falls below one. Example: weights 1 and 3 with a draw of
    /// 2.5; 2.5 is not below 1, leaving 1.5, which is below 3, so the second entry wins. An empty
    /// list or all-zero weights give null.
    /// </summary>
    UnitSpwanRate getRandomWeighted(List<UnitSpwanRate> unitSpwanRateList)
    {
        float totalWeight = 0;
        for (int i = 0; i < unitSpwanRateList.Count; ++i)
        {
			totalWeight += unitSpwanRateList[i].Weight;
        }
        float rnd = UnityEngine.Random.Range(0, totalWeight);
        for (int i = 0; i < unitSpwanRateList.Count; ++i)
        {
			if( rnd < unitSpwanRateList[i].Weight)
			{
				return unitSpwanRateList[i];
			}
			rnd -= unitSpwanRateList[i].Weight;
        }

        return null;	// Should never get here
    }

    /// <summary>
    /// Levels of zero or below are ignored, so the last positive level is kept.
    /// </summary>
    public static void setUnitLevel(int level)
    {
        if (level > 0) EnemyUnitLevel = level;
    }
    
}
