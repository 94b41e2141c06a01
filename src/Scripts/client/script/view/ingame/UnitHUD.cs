/*
 * Builds up to three stacked gauges (shield, health and energy) for a unit and refreshes their
 * fill every physics step. UnitHUD finds the unit through UIFollowTarget and HPBarLine, then calls
 * Gage.set on each gauge in turn. Each successful set moves the next gauge 10 units lower. Gage
 * keeps its maximum so that setGageAmount can turn a current value into a fill fraction.
 */
using UnityEngine;
using System;

[Serializable]
public class Gage{
	public Transform GageEmpty;
	public UISprite GageImage;
	public float GageScale=0.07f;

	float mMaxPoint;

	public bool set( float maxPoint, float alpha, Color fillColor, int yPos ){
		// A missing sprite or a maximum below 1 means the unit has no such stat. The empty frame
		// is destroyed, and false tells the caller not to reserve a row.
		if( GageEmpty==null || GageImage==null || maxPoint<1 ) { 
			if( GageEmpty!=null ) UnityEngine.Object.Destroy( GageEmpty.gameObject ); 
			return false;
		}
		UISprite gageEmpty = GageEmpty.GetComponent<UISprite>();
		// Width grows with the maximum: 500 points at scale 0.07 gives 35, so larger pools get
		// longer bars.
		gageEmpty.width = (int)(maxPoint*GageScale);
		Color color = gageEmpty.color;
		gageEmpty.color = new Color(color.r, color.g, color.b, alpha );
		GageImage.width = (int)(maxPoint*GageScale);
		GageImage.color = fillColor;
		GageEmpty.GetComponent<TweenAlpha>().from=alpha;
		GageEmpty.localPosition = new Vector3( GageEmpty.localPosition.x, yPos, GageEmpty.localPosition.z );
		mMaxPoint = maxPoint;
		return true;
	}

	public void setGageAmount( float point ){
		// mMaxPoint stays 0 when set failed, so such gauges skip updates and never divide by zero.
		// Otherwise, 250 of 500 gives a fill of 0.5.
		if( mMaxPoint>0  ) {
			GageImage.fillAmount = point/mMaxPoint;
		}
	}
}

public class UnitHUD : MonoBehaviour {

	[HideInInspector]
	public Transform UnitIns;
	Unit unit;
	UIFollowTarget mFollowTarget;
	public Gage HPBarGage = new Gage();
	public Gage ShieldGage = new Gage();
	public Gage EnergyGage = new Gage();

	// Use this for initialization
	void Start () {
		mFollowTarget = transform.GetComponent<UIFollowTarget>();
		// Without a follow target this HUD has nothing to track, so the whole object is removed.
		if( mFollowTarget == null ) {
			Destroy(gameObject);
			return;
		}
		mFollowTarget.disableIfInvisible = true;
		UnitIns = mFollowTarget.target;
		if( UnitIns == null ) {
			Destroy(gameObject);
			return;
		}
		unit = UnitIns.GetComponent<HPBarLine>().Target.GetComponent<Unit>();

		int yPos = 0;
		// The call order sets the stacking: shield sits at y 0, health at -10 if a shield exists,
		// and energy goes below whichever gauges succeeded.
		if( ShieldGage.set( unit.unitValue.MaxShieldPoint, unit.unitValue.HPBarAlpha, unit.unitValue.ShieldGageFillColor, yPos ) ) yPos-=10;
		if( HPBarGage.set( unit.unitValue.MaxHealthPoint, unit.unitValue.HPBarAlpha, unit.unitValue.HPBarFillColor, yPos ) ) yPos-=10;
		EnergyGage.set( unit.unitValue.MaxEnergyPoint, unit.unitValue.HPBarAlpha, unit.unitValue.EnergyGageFillColor, yPos );

	}

	void FixedUpdate(){
		if( unit!=null ) {
			HPBarGage.setGageAmount( unit.unitValue.HealthPoint );
			ShieldGage.setGageAmount( unit.unitValue.ShieldPoint );
			EnergyGage.setGageAmount( unit.unitValue.EnergyPoint );
		}
	}
}
