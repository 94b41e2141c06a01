using UnityEngine;

/// <summary>
/// 필드 카메라 줌. 두 손가락을 벌리거나 오므리면 ToOrthoSize 가 바뀌고,
/// 카메라의 orthographicSize 가 ZoomDistanceMin ~ ZoomDistanceMax 안에서 ToOrthoSize 로 부드럽게 따라간다.
/// </summary>
public class Zoom : MonoBehaviour
{
	public Camera FollowCamera;
	
	public float ToOrthoSize = 10.0f;
	public float ZoomDistanceMin = 2.0f;
	public float ZoomDistanceMax = 11.5f;
	
	// 손가락 간격 1 픽셀당 변하는 크기
	public float PinchSpeed = 0.02f;
	public float ZoomSpeed = 5.0f;
	
	private float mPrevTouchDistance = -1;
	
	void Update()
	{
		if(FollowCamera == null)
		{
			FieldScroll scroll = GetComponent<FieldScroll>();
			FollowCamera = (scroll != null && scroll.FollowCamera != null) ? scroll.FollowCamera : Camera.main;
			if(FollowCamera == null)
			{
				return;
			}
		}
		
		if(Input.touchCount == 2)
		{
			float distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
			if(mPrevTouchDistance > 0)
			{
				ToOrthoSize += (mPrevTouchDistance - distance) * PinchSpeed;
			}
			mPrevTouchDistance = distance;
		}
		else
		{
			mPrevTouchDistance = -1;
		}
		
		ToOrthoSize = Mathf.Max(ZoomDistanceMin, Mathf.Min(ZoomDistanceMax, ToOrthoSize));
		
		FollowCamera.orthographicSize = Mathf.Lerp(FollowCamera.orthographicSize, ToOrthoSize, Mathf.Min(Time.deltaTime * ZoomSpeed, 1f));
	}
}
