// Plain stand-in for HUD Text's UIFollowTarget: each Update puts the object where the target shows on the
// game camera, seen through the UI camera, and (with disableIfInvisible) deactivates its children while the
// target is off screen, as the add-on does. Without a target or a camera it leaves the object where it is.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;
	public bool disableIfInvisible = true;

	bool mIsVisible = true;

	void Start()
	{
		if (target == null)
		{
			enabled = false;
			return;
		}
		if (gameCamera == null) gameCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);
		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}

	void Update()
	{
		if (target == null || gameCamera == null || uiCamera == null) return;
		Vector3 pos = gameCamera.WorldToViewportPoint(target.position);
		bool isVisible = !disableIfInvisible || (pos.x > 0f && pos.x < 1f && pos.y > 0f && pos.y < 1f);
		if (mIsVisible != isVisible)
		{
			mIsVisible = isVisible;
			for (int i = 0; i < transform.childCount; i++)
				NGUITools.SetActive(transform.GetChild(i).gameObject, isVisible);
		}
		if (isVisible) transform.position = uiCamera.ViewportToWorldPoint(pos);
	}
}
