/*
 * Each physics step scales a capsule touch collider's radius with the main camera's orthographic
 * size, keeping its start radius as the base.
 */
using UnityEngine;

public class TouchSize : MonoBehaviour {

    public CapsuleCollider TouchCollider;
    public Vector3 InitColliderSize;
    public float InitRadius = 0.1f;
    public float MaxMultiply = 1;

	// Use this for initialization
	void Start () {
        TouchCollider = GetComponent<CapsuleCollider>();
        if (TouchCollider != null)
            InitRadius = TouchCollider.radius;
	}
	
    void FixedUpdate()
    {
        if (TouchCollider != null)
        {
            if(Camera.main != null)
            {
                float multiply = 1;
                if(Camera.main.orthographicSize > 5)
                {
                    // Grows from 1 at size 5 to MaxMultiply at 50; e.g. size 27.5 gives the
                    // halfway value, and Lerp clamps anything above 50.
                    multiply = Mathf.Lerp(1, MaxMultiply, (Camera.main.orthographicSize - 5) / 45);
                }
                TouchCollider.radius = multiply * InitRadius;
                TouchCollider.center = new Vector3(TouchCollider.center.x, TouchCollider.center.y, TouchCollider.radius);
            }
        }
    }
}
