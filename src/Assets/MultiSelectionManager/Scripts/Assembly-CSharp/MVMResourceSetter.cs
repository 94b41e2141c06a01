/*
 * Swaps in StartResource while this object exists and restores the previous resource amount on
 * destroy, so ResourceManager.Instance must exist at both points.
 */
using UnityEngine;

public class MVMResourceSetter : MonoBehaviour 
{
	float mPrevResource;
	public float StartResource;
	void Start () 
	{
		mPrevResource = ResourceManager.Instance.CurrentResource;
		ResourceManager.Instance.CurrentResource = StartResource;
	}
	

	void OnDestroy () 
	{
		ResourceManager.Instance.CurrentResource = mPrevResource;
	}
}
