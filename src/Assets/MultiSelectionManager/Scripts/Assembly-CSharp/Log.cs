using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 화면에 시나리오 로그를 한 줄씩 아래로 쌓는다. 줄이 MaxLineCount 를 넘으면 가장 오래된 줄을 지우고 위로 올린다.
/// </summary>
public class Log : MonoBehaviour
{
	public static Log Instance = null;
	
	// UILabel 을 가진 한 줄 프리팹
	public GameObject LogLinePrefab;
	public float LineHeight = 30f;
	public int MaxLineCount = 8;
	
	private List<Transform> mLineList = new List<Transform>();
	private float mNextY = 0f;
	
	void Awake()
	{
		Instance = this;
	}
	
	public void addLog(string log)
	{
		GameObject line = NGUITools.AddChild(gameObject, LogLinePrefab);
		line.GetComponentInChildren<UILabel>().text = Localization.Get(log);
		line.transform.localPosition = new Vector3(0f, -mNextY, 0f);
		mNextY += LineHeight;
		mLineList.Add(line.transform);
		
		while(mLineList.Count > MaxLineCount && mLineList.Count > 1)
		{
			Transform oldest = mLineList[0];
			mLineList.RemoveAt(0);
			float shift = oldest.localPosition.y - mLineList[0].localPosition.y;
			Destroy(oldest.gameObject);
			
			foreach(Transform item in mLineList)
			{
				item.localPosition = new Vector3(item.localPosition.x, item.localPosition.y + shift, item.localPosition.z);
			}
			mNextY -= shift;
		}
	}
	
	public void addEmptyLine(float lineGap)
	{
		mNextY += lineGap;
	}
}
