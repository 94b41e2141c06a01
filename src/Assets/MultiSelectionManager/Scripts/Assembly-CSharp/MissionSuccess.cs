using UnityEngine;

/// <summary>
/// 임무 성공 결과 창. 로비로 돌아왔을 때 LobyLoad 가 보여주며, 보상 내용(GameManager.RewardContents, RewardDetail)을 표시한다.
/// 닫으면 GameManager.onMissionSuccessClose 로 등록된 FSM 에 알린다.
/// </summary>
public class MissionSuccess : MonoBehaviour
{
	public static MissionSuccess Instance = null;
	
	public UILabel RewardContentsLabel;
	public UILabel RewardDetailLabel;
	
	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}
	
	public void Show()
	{
		if(RewardContentsLabel != null)
		{
			RewardContentsLabel.text = GameManager.RewardContents;
		}
		if(RewardDetailLabel != null)
		{
			RewardDetailLabel.text = GameManager.RewardDetail;
		}
		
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
	
	public void Close()
	{
		if(!gameObject.activeSelf)
		{
			return;
		}
		gameObject.SetActive(false);
		if(GameManager.Instance != null)
		{
			GameManager.Instance.popBackStep();
			GameManager.Instance.onMissionSuccessClose();
		}
	}
	
	void KeyDown(KeyCode key)
	{
		if(key == KeyCode.Escape)
		{
			Close();
		}
	}
}
