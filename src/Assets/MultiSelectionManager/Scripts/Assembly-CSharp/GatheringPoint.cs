/*
 * Acts as a resource field that sits in ResourceManager's gather point list while it exists. It
 * hands out random working points inside its renderer bounds. Each gatherResource call fades its
 * sprite alpha with the remaining share, and the field destroys itself once emptied.
 */
using UnityEngine;
using System.Collections;

public class GatheringPoint : MonoBehaviour {

	public int MaxDockingCount = 5;
	private int mCurrentDockedShip = 0;
	
	public float MaxResourceAmount = 100000;
	
	private float mResourceAmount = 100000;
	
	Color mPrevRendererColor = Color.white;
	SpriteRenderer mRenderer;
	
	ArrayList mWaitWorkerList = new ArrayList();
	
	void Start () {
		mResourceAmount = MaxResourceAmount;
		mRenderer = GetComponent<SpriteRenderer>();
		mPrevRendererColor = mRenderer.color;
		if(ResourceManager.Instance != null)
		{
			ResourceManager.Instance.GatherPointList.Add(gameObject);
		}
	}
	
	void OnDestroy () 
	{
		if(ResourceManager.Instance != null)
		{
			ResourceManager.Instance.GatherPointList.Remove(gameObject);
		}
	}
	
	public void addDockingWait(Transform worker)
	{
		mWaitWorkerList.Add(worker);
	}
	
	/// <summary>
	/// Frees one docking slot if any is taken and drops the oldest waiting worker.
	/// </summary>
	public void leave()
	{
		if(mCurrentDockedShip > 0)
		{
			mCurrentDockedShip --;
		}
		if(mWaitWorkerList.Count > 0)
		{
			mWaitWorkerList.RemoveAt(0);
		}
	}
	
	/// <summary>
	/// Uses half the renderer's bounds as the range on each axis, with z fixed at 0.
	/// </summary>
	public Vector3 getRandomWorkingPoint()
	{
		float size_x = GetComponent<Renderer>().bounds.size.x*0.5f;
		float size_y = GetComponent<Renderer>().bounds.size.y*0.5f;
		
		return new Vector3(transform.position.x + Random.Range(-size_x,size_x), transform.position.y + Random.Range(-size_y,size_y),0);
	}
	
	/// <summary>
	/// With a max of 100000, gathering 25000 leaves 75000 and sets alpha to 0.75; reaching 0 or
	/// below destroys the object.
	/// </summary>
	public void gatherResource(float amount)
	{
		mResourceAmount -= amount;
		if(mResourceAmount <= 0)
		{
			Destroy(gameObject);
		}
		else
		{
			float decAlpha = mResourceAmount/MaxResourceAmount;
			mPrevRendererColor.a = decAlpha;
			if(mRenderer != null)
			{
				mRenderer.color = mPrevRendererColor;
			}
		}
	}
	
}
