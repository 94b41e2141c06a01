using UnityEngine;


/// <summary>
/// Attach this script to a panel that has some components to be turned on and off when the target is off the screen.
/// </summary>

public class DirectionDisplay : MonoBehaviour
{
	/// <summary>
	/// Target position to track. May be outside of the screen.
	/// </summary>

	public Transform target;

	/// <summary>
	/// Optional camera to be used for the projection. If none is set, the main camera will be used.
	/// </summary>

	public Camera gameCamera;

	/// <summary>
	/// Optional camera to be used for the projection. If none is set, the NGUI's UI camera will be used.
	/// </summary>

	public Camera uiCamera;

	/// <summary>
	/// Whether the child game objects will be disabled if the target is currently visible.
	/// </summary>

	public bool disableIfVisible = true;

	Transform mTrans;
	/// <summary>
	/// This is the inverse of the children's state: true means the indicators are hidden. Start
	/// flips it to true through SetVisible(false).
	/// </summary>
	bool mIsTargetInside = true;

	void Awake () { mTrans = transform; }

	void Start ()
	{
		if (target != null)
		{
			// Get the camera that will be used for world coordinates calculations
			if (gameCamera == null) gameCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);

			// Get the camera used by this script
			if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
			
			// We need to disable the script immediately, otherwise OnUpdate will be called on pause
			// In OnUpdate we also check the camera to make sure it's valid to avoid errors there
			SetVisible(false);
		}
		else
		{
			// Without a target at start, the script is disabled and Update never runs.
			enabled = false;
        }
    }

	/// <summary>
	/// Toggles every direct child together.
	/// </summary>
	void SetVisible (bool val)
	{
		mIsTargetInside = !val;
		for (int i = 0, imax = mTrans.childCount; i < imax; ++i)
			NGUITools.SetActive(mTrans.GetChild(i).gameObject, val);
	}

    void Update()
    {
        if (target == null)
        {
            // If the target is lost later, the whole indicator is removed.
            Destroy(gameObject);
            return;
        }

        Vector3 viewPos = gameCamera.WorldToViewportPoint(target.position);
        // The bounds are strict, so a target lying exactly on a viewport edge counts as outside.
        bool inside = (viewPos.x > 0f && viewPos.x < 1f && viewPos.y > 0f && viewPos.y < 1f);

        if (mIsTargetInside != inside)
            SetVisible(!inside);

        if (!mIsTargetInside)
        {
            // We'll work with a vector from left-bottom to right-top
            Vector2 rel = new Vector2(viewPos.x - 0.5f, viewPos.y - 0.5f);

            // Target should be placed on the line that we've just calculated. It's likely
            // just an imaginary line as there won't be any geometry, but it's intuitive enough.

            if (Mathf.Abs(rel.x) > Mathf.Abs(rel.y))
            {
                // Left or right side
                float side = rel.x > 0f ? 0.5f : -0.5f;
                // The point is projected onto the edge, keeping its direction. For rel (0.8, 0.2):
                // side 0.5, scale 0.125, giving viewPos (1, 0.625).
                float scale = rel.y * side / rel.x;

                viewPos.x = side + 0.5f;
                viewPos.y = scale + 0.5f;
            }
            else
            {
                // Top or bottom side
                float side = rel.y > 0f ? 0.5f : -0.5f;
                // When outside, the larger component is at least 0.5 in size, so this divisor is
                // never zero.
                float scale = rel.x * side / rel.y;

                viewPos.x = scale + 0.5f;
                viewPos.y = side + 0.5f;
            }

            // Update the onscreen position
            transform.position = uiCamera.ViewportToWorldPoint(viewPos);

            // We'll need to floor & re-apply the position to make sure it's pixel-perfect
            Vector3 pos = mTrans.localPosition;
            pos.x = Mathf.FloorToInt(pos.x);
            pos.y = Mathf.FloorToInt(pos.y);
            pos.z = 0f;
            mTrans.localPosition = pos;
        }

        // Allow derived classes to add additional behaviour
        OnUpdate(!mIsTargetInside);
    }
	/// <summary>
	/// Callback for derived classes.
	/// </summary>

	protected virtual void OnUpdate (bool isVisible) {}
}
