/*
 * Holds scene-wide prefab and effect Transforms and the trace line colors, published through a
 * static Instance so other code, such as the warp coroutines, can instantiate them. Awake
 * overwrites Instance each time it runs, so the last instance to wake is the one used.
 */
using UnityEngine;

public class Refs : MonoBehaviour {

    public static Refs Instance;

    public Transform TargetCircle;
    public Transform RefSelectCircle;
    public Transform TraceLine;

    public Transform Circle;
    public Transform WarpEffect;
    public Transform SkillPoint;
    public Transform FleetCircle;
    public Transform PlayerNormalAttackEffect;
    public Transform EnemyNormalAttackEffect;

    public Transform PlayerLaserAttackEffect;
    public Transform EnemyLaserAttackEffect;

    public Transform PlayerNormalHitEffect;
    public Transform EnemyNormalHitEffect;

    public Transform PlayerTorpedoHitEffect;
    public Transform EnemyTorpedoHitEffect;

    public Transform PlayerDirectionHitEffect;
    public Transform EnemyDirectionHitEffect;

    public Transform PlayerDestroyEffect;
    public Transform EnemyDestroyEffect;

    public Transform PlayerRepairEffect;

    public Transform PlayerCommentText;
    public Transform EnemyCommentText;

    public Transform SkillButtons;

    public Color TranceLineDefaultColor = Color.white;
    public Color TranceLineSelectedColor = Color.cyan;

    public Transform PlayerSpeechBubble;

    void Awake()
    {
        Instance = this;
    }




    // Use this for initialization
    void Start () {
        // Start replaces RefSelectCircle with the SelectCircle singleton's transform, so
        // SelectCircle.Instance must already be set when this Start runs.
        RefSelectCircle = SelectCircle.Instance.transform;
    }
}
