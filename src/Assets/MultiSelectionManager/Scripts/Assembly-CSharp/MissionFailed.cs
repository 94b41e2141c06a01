using UnityEngine;

/// <summary>
/// 임무 실패 결과 창. 로비로 돌아왔을 때 LobyLoad 가 보여준다. Escape 나 닫기 버튼으로 닫는다.
/// </summary>
public class MissionFailed : MonoBehaviour
{
	public static MissionFailed Instance = null;
	
	void Awake()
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
