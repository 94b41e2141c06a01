// Plain stand-in for HUD Text's HUDText: Add records each floating text (numbers within a second of the last
// of the same sign add up into it, as HUD Text does); nothing is drawn and entries are never faded out.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public class Entry
	{
		public float time;
		public float val;
		public string text;
		public Color color;
	}

	List<Entry> mList = new List<Entry>();

	// Stand-in only: the texts added so far, oldest first.
	public IReadOnlyList<Entry> Entries { get { return mList; } }

	public void Add(object obj, Color c, float stayDuration)
	{
		if (!enabled) return;
		float time = Time.time;
		bool isNumeric = false;
		float val = 0.0f;
		if (obj is float) { isNumeric = true; val = (float)obj; }
		else if (obj is int) { isNumeric = true; val = (int)obj; }

		if (isNumeric)
		{
			if (val == 0.0f) return;
			for (int i = mList.Count; i > 0; )
			{
				Entry ent = mList[--i];
				if (ent.time + 1.0f < time) continue;
				if ((ent.val < 0.0f && val < 0.0f) || (ent.val > 0.0f && val > 0.0f))
				{
					ent.val += val;
					ent.text = numberText(ent.val);
					return;
				}
			}
		}
		Entry ne = new Entry();
		ne.time = time;
		ne.val = val;
		ne.color = c;
		ne.text = isNumeric ? numberText(val) : obj.ToString();
		mList.Add(ne);
	}

	static string numberText(float val)
	{
		return val < 0.0f ? Mathf.RoundToInt(val).ToString() : "+" + Mathf.RoundToInt(val);
	}
}
