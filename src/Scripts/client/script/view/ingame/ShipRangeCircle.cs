/*
 * Inspector-editable data only: a bone transform, circle appearance settings, and a hidden Circle
 * transform.
 */
using UnityEngine;
using System;

[Serializable]
public class ShipRangeCircle {

	public Transform Bone;
	public Color Color;
	public float Radius;
	public float LineWidth;
	public int Segments;
	[HideInInspector]
	public Transform Circle;

}
