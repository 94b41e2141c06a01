// Plain stand-in for NGUI's UIButton: isEnabled switches the button's collider (or, lacking one, the
// component), as NGUI does; no states are drawn.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}
}
