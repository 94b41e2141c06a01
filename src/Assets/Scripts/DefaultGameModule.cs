/*
 * Singleton front for GoogleFu data tables that sit as components on the same object. Each Get
 * method fetches its matching table component and returns that table's row for the given name or
 * id. The class runs in edit mode. Update sets the static instance again whenever it is null, so
 * Instance is restored on the next frame after it has been cleared.
 */
using UnityEngine;

using GoogleFu;

[ExecuteInEditMode]
public class DefaultGameModule : MonoBehaviour {

    private static DefaultGameModule instance = null;
    public static DefaultGameModule Instance
    {
        get
        {
            return instance;
        }
    }

    private bool mIsExistPlayMakerGUI = true;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// GetComponent is called on every lookup. If the table component is missing, GetRow is called
    /// on null and throws instead of returning null.
    /// </summary>
    public ShipRangeCircleRow GetShipRangeData(string objectName)
    {
        return GetComponent<GoogleFu.ShipRangeCircle>().GetRow(objectName);
    }

    public UnitListRow GetUnitData(string objectName)
    {
        return GetComponent<UnitList>().GetRow(objectName);
    }
	
	public SkillListRow GetSkillData(string skillId)
	{
		return GetComponent<SkillList>().GetRow(skillId);
	}

    public LaserAttackRow GetLaserAttackData(string id)
    {
        return GetComponent<LaserAttack>().GetRow(id);
    }

    public LauncherAttackRow GetLauncherAttackData(string id)
    {
        return GetComponent<LauncherAttack>().GetRow(id);
    }

    public SideLauncherRow GetSideLauncherData(string id)
    {
        return GetComponent<SideLauncher>().GetRow(id);
    }

    public NormalAttackRow GetNormalAttackData(string id)
    {
        return GetComponent<NormalAttack>().GetRow(id);
    }

    public ProximityAttackRow GetProximityAttackData(string id)
    {
        return GetComponent<ProximityAttack>().GetRow(id);
    }


    public FighterControlRow GetFighterControlData(string id)
    {
        return GetComponent<FighterControl>().GetRow(id);
    }

    public RepairRow GetRepairData(string id)
    {
        return GetComponent<Repair>().GetRow(id);
    }
}
