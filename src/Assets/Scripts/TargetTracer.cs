/*
 * Each frame rotates this object about Z using the angle to Target, skipping when tracing is off
 * or the target is missing or inactive.
 */
using UnityEngine;

public class TargetTracer : MonoBehaviour {

//ターゲットを追跡する
	public Transform Target;

	public bool IsTrace = true;

	
	// Update is called once per frame
	void Update () {
		if(!IsTrace || Target==null || !Target.gameObject.activeSelf)
		{
			return;
		}

		float val = AttributeUtil.getAngle(transform.position, Target.position) -90;

		transform.rotation = Quaternion.AngleAxis(val, new Vector3(0f,0f,1));

	}
}
