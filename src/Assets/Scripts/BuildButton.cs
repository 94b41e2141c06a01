/*
 * Spends resources to spawn a unit prefab at a given point and shows a cooldown through the fill
 * of an Overlay sprite. Start reads the cost and build time from the prefab's UnitValue.
 * FixedUpdate enables the button only while ResourceManager holds enough resource. OnClick marks
 * the button selected and passes it to GameManager. callUnit takes a position, charges the cost,
 * restarts the cooldown and starts warp, which plays an effect and creates the unit 0.1 seconds
 * later.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class BuildButton : MonoBehaviour 
{
	public Transform Prefab = null;
    public BuildUnit BuildUnit = null; 

    UISprite mCover = null;
    public float mDelayStartTime = 0;
    public Vector3 WarpPoint = Vector3.zero;
	public float WaitTime = 3f;
	public float ConsumeResource = 10f;

    /// <summary>
    /// Static and keyed by prefab, so every button that builds the same prefab shares one cooldown
    /// start time.
    /// </summary>
    static Dictionary<Transform, float> DelayRecords = new Dictionary<Transform, float>();

	private bool mIsEnough = true;
	// Use this for initialization
	void Start () 
	{
        if (Prefab == null)
        {
            Prefab = BuildUnit.TargetUnitPrefab;
        }

        mCover = transform.Find("Overlay").GetComponent<UISprite>();
        ConsumeResource = Prefab.GetComponent<UnitValue>().BuildNeedResource;
        WaitTime = Prefab.GetComponent<UnitValue>().BuildTime;

		transform.Find ("ResourcePrice").GetComponent<UILabel> ().text = ConsumeResource.ToString();

        mCover.fillAmount = 1f;

        if (!DelayRecords.ContainsKey(Prefab))
        {
            // A start time of -10000 lies far in the past, so Update computes a negative fill,
            // clamps it to 0, and the button is ready at once.
            DelayRecords.Add(Prefab, -10000f);
        }
	}
	
	void FixedUpdate()
	{
		if (ResourceManager.Instance == null) {
			return;
		}
		
		bool isEnough = ResourceManager.Instance.CurrentResource >= ConsumeResource;

		if (mIsEnough != isEnough) {
			mIsEnough = isEnough;
			transform.GetComponent<UIButton>().isEnabled = isEnough;
		}
	}

    void Update()
    {
        // Once the fill reaches 0 it is not computed again until callUnit sets it back to 1.
        if (mCover.fillAmount > 0f)
        {
            // The fill is the fraction of WaitTime still remaining: with WaitTime 3 and 1.5
            // seconds elapsed it is 1 - 1.5/3 = 0.5, clamped to the range 0 to 1.
            float amountCalc = 1f - (Time.time - DelayRecords[Prefab]) / WaitTime;
            if (amountCalc < 0f)
            {
                mCover.fillAmount = 0f;
            }
            else if (amountCalc > 1f)
            {
                mCover.fillAmount = 1f;
            }
            else
            {
                mCover.fillAmount = amountCalc;
            }
        }
    }


    public void OnClick()
    {
		if (GameManager.Instance == null || !GameManager.Instance.GameControlActive)
		{
			return;
		}

        if (mCover.fillAmount > 0f || !mIsEnough)
        {
            return;
        }
        transform.Find("Selected").gameObject.SetActive(true);
        GameManager.Instance.OnBuildButtonTab(transform);

    }

    public void callUnit(Vector3 pos)
    {
        // Repeats the OnClick guard, so a call made while cooling down or short of resource
        // charges nothing.
        if (mCover.fillAmount > 0f || !mIsEnough)
        {
            return;
        }

		ResourceManager.Instance.CurrentResource -= ConsumeResource;

        mCover.fillAmount = 1f;
        DelayRecords[Prefab] = Time.time;

        WarpPoint = pos;
        WarpPoint.z = 0f;
        StartCoroutine(warp());
    }

    IEnumerator warp()
    {
        transform.Find("Selected").gameObject.SetActive(false);
        Transform warpEffect = Instantiate(Refs.Instance.WarpEffect, WarpPoint, Quaternion.identity) as Transform;
        float scale = Prefab.GetComponent<UnitValue>().WarpEffectScale;
        warpEffect.localScale = new Vector3(scale, scale, 1);
        yield return new WaitForSeconds(0.1f);

        // When a BuildUnit is set it is cloned with its own rotation; otherwise the prefab is
        // created with no rotation.
        if (BuildUnit != null)
        {
            Instantiate(BuildUnit.transform, WarpPoint, BuildUnit.transform.rotation);
        }
        else
        {
            Instantiate(Prefab, WarpPoint, Quaternion.identity);
        }


    }

}
