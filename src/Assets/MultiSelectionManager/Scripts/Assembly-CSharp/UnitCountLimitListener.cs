using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// TagForCount 가 Tag 인 플레이어 유닛의 수가 LimitCount 에 이르면 Target(보통 건조 버튼)을 숨기고,
/// 그보다 적어지면 다시 보인다. CountOnlyBuildComplete 이면 건조가 끝난 유닛만 센다. (GameManager.checkTagCount)
/// </summary>
public class UnitCountLimitListener : MonoBehaviour
{
	public string Tag = string.Empty;
	public int LimitCount = 1;
	public bool CountOnlyBuildComplete = false;
	public GameObject Target;
	
	void Awake()
	{
		if(Target == null)
		{
			Target = gameObject;
		}
		if(!GameManager.UnitCountLimitList.ContainsKey(Tag))
		{
			GameManager.UnitCountLimitList[Tag] = new List<UnitCountLimitListener>();
		}
		GameManager.UnitCountLimitList[Tag].Add(this);
	}
	
	void Start()
	{
		GameManager.checkTagCount(Tag);
	}
	
	void OnDestroy()
	{
		if(GameManager.UnitCountLimitList.ContainsKey(Tag))
		{
			GameManager.UnitCountLimitList[Tag].Remove(this);
		}
	}
	
	public void onCurrentUnitCount(int count)
	{
		Target.SetActive(count < LimitCount);
	}
}
