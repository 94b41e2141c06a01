using UnityEngine;
using System.Collections;

public static class Utils
{
	/// <summary>
	/// z 를 0 으로 만든 벡터.
	/// </summary>
	public static Vector3 GetVectorZeroZ(Vector3 v)
	{
		return new Vector3(v.x, v.y, 0f);
	}

	/// <summary>
	/// text 를 한 줄씩 label 에 덧붙여 보여준다. (StartCoroutine 으로 실행)
	/// </summary>
	public static IEnumerator UILabelLineShow(UILabel label, string text)
	{
		string[] lines = text.Split('\n');
		for(int i = 0; i < lines.Length; i++)
		{
			if(lines[i].Length < 1) continue;
			yield return new WaitForSeconds(0.2f);
			label.text += lines[i] + "\n";
		}
	}
}
