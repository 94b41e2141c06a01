using UnityEngine;

/// <summary>
/// 알림 대화상자. GameManager.showAlert 가 AlertMessage 를 정한 뒤 프리팹으로 생성한다.
/// 뒤로 가기 단계로 등록되어 Escape 로 닫힌다.
/// </summary>
public class AlertDialog : MonoBehaviour
{
	public static string AlertMessage = string.Empty;
	
	public UILabel MessageLabel;
	
	void Start()
	{
		if(MessageLabel == null)
		{
			MessageLabel = GetComponentInChildren<UILabel>();
		}
		if(MessageLabel != null)
		{
			MessageLabel.text = AlertMessage;
		}
		
		if(GameManager.Instance != null)
		{
			GameManager.Instance.addBackStep(gameObject);
		}
	}
	
	void KeyDown(KeyCode key)
	{
		if(key == KeyCode.Escape)
		{
			close();
		}
	}
	
	public void close()
	{
		Destroy(gameObject);
		if(GameManager.Instance != null)
		{
			GameManager.Instance.popBackStep();
		}
	}
}
