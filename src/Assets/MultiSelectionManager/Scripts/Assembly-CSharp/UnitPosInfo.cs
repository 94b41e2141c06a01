/*
 * Serializable record of a unit reference, its name, its parent, its parent's record, and a
 * position and rotation defaulting to origin and identity.
 */
using UnityEngine;

[System.Serializable]
public class UnitPosInfo{
	
	public Transform Unit;
	public string Name = string.Empty;
	public Transform Parent;
	public UnitPosInfo ParentUnitPosInfo;
	public Vector3 Position = Vector3.zero;
	public Quaternion Rotation = Quaternion.identity;
}
