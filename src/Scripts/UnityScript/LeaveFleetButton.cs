using UnityEngine;

/// <summary>
/// 함대에 속한 함선을 선택하면 그 함선을 따라다니며 보이는 버튼.
/// 누르면 함선이 함대(기함)에서 이탈한다.
/// </summary>
public class LeaveFleetButton : MonoBehaviour
{
	public static LeaveFleetButton Instance = null;
	
	private Transform mTargetUnit;
	
	private void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 버튼 대상 지정. 함대에 속하지 않은 함선이나 null 이면 버튼을 숨긴다.
	/// </summary>
	public void setTargetUnit(Transform unit)
	{
		mTargetUnit = null;
		if(unit != null)
		{
			UnderShip underShip = unit.GetComponent<UnderShip>();
			if(underShip != null && underShip.ParentShip != null)
			{
				mTargetUnit = unit;
			}
		}
		
		if(mTargetUnit != null)
		{
			UIFollowTarget follow = GetComponent<UIFollowTarget>();
			if(follow != null)
			{
				follow.target = mTargetUnit;
			}
		}
		
		gameObject.SetActive(mTargetUnit != null);
	}
	
	private void OnClick()
	{
		if(GameManager.Instance != null && !GameManager.Instance.GameControlActive)
		{
			return;
		}
		
		if(mTargetUnit != null)
		{
			UnderShip underShip = mTargetUnit.GetComponent<UnderShip>();
			if(underShip.ParentShip != null)
			{
				FlagShip parentShip = underShip.ParentShip.GetComponent<FlagShip>();
				if(parentShip != null)
				{
					Unit unit = mTargetUnit.GetComponent<Unit>();
					unit.ShowSpeechBubble("LEAVING_TO_FLAGSHIP");
					unit.unitValue.ParentUniqueId = string.Empty;
					parentShip.removeUnderCommandUnit(mTargetUnit);
				}
			}
		}
		
		setTargetUnit(null);
	}
}
