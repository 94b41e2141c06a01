using UnityEngine;

/// <summary>
/// 플레이어 유닛이 만들어질 때마다(PlayerInfo.addPlayerUnit) 알림을 받는다.
/// 이름이 UnitName 인 유닛(비어 있으면 모든 유닛)이 만들어지면 FSM 에 EventName 을 보낸다.
/// </summary>
public class UnitMakingObserver : MonoBehaviour
{
    public static UnitMakingObserver Instance = null;

    public PlayMakerFSM Receiver;
    public string UnitName = string.Empty;
    public string EventName = "OnUnitMaked";

    void Awake()
    {
        Instance = this;
        if (Receiver == null)
        {
            Receiver = GetComponent<PlayMakerFSM>();
        }
    }

    public static void OnUnitMaked(Transform unit)
    {
        if (Instance != null)
        {
            Instance.onUnitMaked(unit);
        }
    }

    void onUnitMaked(Transform unit)
    {
        if (UnitName.Length > 0)
        {
            UnitValue unitValue = unit.GetComponent<UnitValue>();
            if (unitValue == null || unitValue.UnitName.CompareTo(UnitName) != 0)
            {
                return;
            }
        }

        if (Receiver != null)
        {
            Receiver.SendEvent(EventName);
        }
    }
}
