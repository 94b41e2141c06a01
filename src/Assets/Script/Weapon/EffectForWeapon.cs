/*
 * Serializable weapon effect settings that spawn a scaled, optionally rotated effect prefab at a
 * point after a delay, with an optional positional sound.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EffectForWeapon {
    public Transform EffectPrefab;
    public Vector3 EffectScale = Vector3.one;
    public float PrevDelay = 0;
    public AudioClip EffectSound;
    public bool EffectRoateToDirection = true;

    public void ShowEffect(Vector3 targetPosition,float angle)
    {
        // The class is not a MonoBehaviour, so the coroutine runs on GameManager.Instance.
        GameManager.Instance.StartCoroutine(show(targetPosition, angle));
    }

    IEnumerator show(Vector3 targetPosition, float angle)
    {
        if (PrevDelay > 0)
        {
            yield return new WaitForSeconds(PrevDelay);
        }

        Transform effect = Object.Instantiate(EffectPrefab, targetPosition, Quaternion.identity) as Transform;
        effect.localScale = new Vector3(EffectScale.x, EffectScale.y, EffectScale.z);
        if (EffectRoateToDirection)
        {
            // Turns the effect by angle degrees around the z axis.
            effect.Rotate(new Vector3(0, 0, 1), angle);
        }

        if(EffectSound != null)
        {
            SoundManager.PlaySFX(EffectSound, false, 0, GameManager.getVolumeByPosition(targetPosition, 0));
        }
    }
}
