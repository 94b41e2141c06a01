/*
 * Fires a delayed side shot for a caller that supplies the main launch angle. After DelayBeforShot
 * it plays the fire effect, spawns LaunchVehicle at FireBone rotated by mainLaunchAngle minus
 * Angle (e.g. 90 − 30 = 60 degrees), and plays the sound.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class SideLauncherAttackInfo
{
	public Transform LaunchVehicle;
	public Transform FireBone;
	public Transform FireEffect;
	public AudioClip FireSound;
	
	public float Angle = 0.0f;
	public float FireEffectScale = 1.0f;
	public float DelayBeforShot = 0.1f;

	public SideLauncherAttackInfo()
	{
	}

	public IEnumerator attack(float mainLaunchAngle)
	{
		yield return new WaitForSeconds(DelayBeforShot);

		// 발사각 산정
		float launchAngle = mainLaunchAngle - Angle;

		// 이펙트
		if (FireEffect != null && FireBone != null)
		{
			Transform fireEffect = Object.Instantiate(FireEffect, FireBone.position, Quaternion.AngleAxis(launchAngle, Vector3.forward)) as Transform;
			fireEffect.localScale = new Vector3(FireEffectScale, FireEffectScale, FireEffectScale);
		}

		// 그래도 발사
		if (FireBone == null)
		{
			yield break;
		}

		// The effect needs both FireEffect and FireBone, while the shot and sound need FireBone
		// and LaunchVehicle, so a missing effect does not stop the launch.
		if (LaunchVehicle == null)
		{
			yield break;
		}

		Object.Instantiate(LaunchVehicle, FireBone.position, Quaternion.AngleAxis(launchAngle, Vector3.forward));

		if (FireSound != null)
		{
			SoundManager.PlaySFX(FireSound, false, 0.0f, GameManager.getVolumeByPosition(FireBone.position));
		}
	}
}
