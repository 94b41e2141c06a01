/*
 * Holds a part's current hit points and destroy-effect scale.
 */
using UnityEngine;

public class BodyPart : MonoBehaviour {

    public float CurrentHP;

    public float DestroyEffectScale = 1;

}
