using UnityEngine;

/// <summary>
/// 지도에서 적 함대(EventIcon)를 누르면 보이는 임무 브리핑 창. 라벨은 EventIcon 이 채운다.
/// 출격 버튼은 GameManager.LoadNextScene 을 부르고, Escape 나 닫기 버튼으로 닫는다.
/// </summary>
public class MissionBrief : MonoBehaviour
{
	public static MissionBrief Instance = null;
	
	public UILabel EnemyFleetLevelLabel;
	public UILabel MainTitleLabel;
	public UILabel MissionClassTitleLabel;
	public UILabel ContentsLabel;
	
	private void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}
	
	public void Show()
	{
		if(gameObject.activeSelf)
		{
			return;
		}
		gameObject.SetActive(true);
		if(GameManager.Instance != null)
		{
			GameManager.Instance.addBackStep(gameObject);
		}
	}
	
	public void Hide()
	{
		if(!gameObject.activeSelf)
		{
			return;
		}
		gameObject.SetActive(false);
		if(GameManager.Instance != null)
		{
			GameManager.Instance.popBackStep();
		}
	}
	
	private void KeyDown(KeyCode key)
	{
		if(key == KeyCode.Escape)
		{
			Hide();
		}
	}
}
