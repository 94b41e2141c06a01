using UnityEngine;

/// <summary>
/// 화면 UI 의 루트. 대화상자들이 이 아래에 생성되며, 선택한 유닛의 업그레이드 버튼을 가지고 있다.
/// </summary>
public class LobyUI : MonoBehaviour
{
	public static LobyUI Instance = null;
	
	// 선택한 유닛에 UpgradeTree 가 있을 때만 보이는 버튼 (GameManager.OnUnitTab)
	public Transform UpgradeButton;
	
	void Awake()
	{
		Instance = this;
	}
}
