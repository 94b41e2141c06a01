using UnityEngine;

/// <summary>
/// 메뉴. 메뉴(Tab) 키로 열고 닫으며, 열려 있는 동안은 뒤로 가기 단계로 등록되어 Escape 로 닫힌다.
/// </summary>
public class MenuRoot : MonoBehaviour
{
	public static MenuRoot Instance = null;
	
	public GameObject MenuPanel;
	
	private bool mIsOpen = false;
	
	void Awake()
	{
		Instance = this;
		if(MenuPanel != null)
		{
			MenuPanel.SetActive(false);
		}
	}
	
	public void KeyDown(KeyCode key)
	{
		if(mIsOpen && (key == KeyCode.Escape || key == KeyCode.Menu || key == KeyCode.Tab))
		{
			close();
		}
		else if(key == KeyCode.Menu || key == KeyCode.Tab)
		{
			open();
		}
	}
	
	public void open()
	{
		if(mIsOpen)
		{
			return;
		}
		mIsOpen = true;
		if(MenuPanel != null)
		{
			MenuPanel.SetActive(true);
		}
		if(GameManager.Instance != null)
		{
			GameManager.Instance.addBackStep(gameObject);
		}
	}
	
	public void close()
	{
		if(!mIsOpen)
		{
			return;
		}
		mIsOpen = false;
		if(MenuPanel != null)
		{
			MenuPanel.SetActive(false);
		}
		if(GameManager.Instance != null)
		{
			GameManager.Instance.popBackStep();
		}
	}
}
