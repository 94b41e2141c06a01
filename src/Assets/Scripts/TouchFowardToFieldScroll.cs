/*
 * Passes press and drag input received here on to FieldScroll.Instance, doing nothing while none
 * exists.
 */
using UnityEngine;

public class TouchFowardToFieldScroll : MonoBehaviour {

	public void OnPress(bool isPress)
	{
		if(FieldScroll.Instance!=null)
		{
			FieldScroll.Instance.OnPress(isPress);
		}
	}

	public void OnDrag(Vector2 delta)
	{
		if(FieldScroll.Instance!=null)
		{
			FieldScroll.Instance.OnDrag(delta);
		}
	}
}
