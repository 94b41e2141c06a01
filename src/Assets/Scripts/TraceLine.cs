/*
 * Stretches this object into a line between two transforms given to set(): each frame it sits at
 * their midpoint, is scaled along Y to their distance and rotated about Z to lie along them.
 */
using UnityEngine;

public class TraceLine : MonoBehaviour {

//トレースラインクラス

	private Transform mOrigin;
	private Transform mTarget;


	private float mTraceLineWidth= 0.003f;

	/// <summary>
	/// カメラのサイズが変わった時
	/// </summary>
	void FixedUpdate()
	{
			// Width is 0.0031 of orthographicSize, e.g. size 5 gives 0.0155, so the line keeps
			// about the same on-screen thickness while zooming.
			mTraceLineWidth = Camera.main.orthographicSize * 0.0031f;
	}
	// Update is called once per frame
	void Update () {

		// Nothing happens until set() has supplied both ends.
		if(mTarget==null || mOrigin==null)
		{
			return;
		}

		Vector3 target_pos = mTarget.position;
		Vector3 origin_pos = mOrigin.position;
		
		this.transform.position = (origin_pos + target_pos)*0.5f;
		// Length uses the 2D distance, so Z is ignored: ends at (0,0) and (3,4) give length 5 and
		// position (1.5,2).
		this.transform.localScale = new Vector3(mTraceLineWidth,Vector2.Distance(origin_pos,target_pos),1.0f);

		float angle = AttributeUtil.getAngle(target_pos, origin_pos);

		this.transform.localRotation = Quaternion.AngleAxis(angle-90, new Vector3(0f,0f,1f));
	}

	public void set(Transform origin, Transform target)
	{
		mOrigin = origin;
		mTarget = target;
	}

	public void setColor(Color color)
	{
		GetComponent<Renderer>().material.color = color;
	}

	public void setAlpha(float alpha)
	{
		// Keeps the current RGB and replaces only alpha; reading material gives this renderer its
		// own material instance.
		GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r, GetComponent<Renderer>().material.color.g, GetComponent<Renderer>().material.color.b, alpha);
	}
}
