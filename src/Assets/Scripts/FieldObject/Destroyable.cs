/*
 * Tracks hits, shield, health, stun and death for one unit, working on the Unit and UnitValue on
 * the same object. The applyDamage, applyNearDamage and applyRayDamage entry points all route the
 * number through applyToUnit, where shield absorbs damage first and damageCalc subtracts defence
 * from the rest. Each entry point then fades the hull, spawns a hit effect at a chosen point and
 * passes the hit on to one body part. The playDead coroutine can be started from a hit or from
 * FixedUpdate, and mIsPlayDead keeps it to one run. FixedUpdate also counts down the attacked
 * flag, removes the stun effect and regenerates shield.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 破壊可能なオブジェクトがもつクラス
/// </summary>
[AddComponentMenu("StarRaid/Destroyable")]
public class Destroyable : MonoBehaviour
{
    public delegate void callback();
    /// <summary>
    /// Raised by applyToUnit when the shield fully absorbs a hit on a unit that takes damage.
    /// </summary>
    public callback OnShieldNormalHit;
    /// <summary>
    /// Raised by applyToUnit on every hit while IsTakeDamage is false. This callback takes priority
    /// over OnShieldNormalHit.
    /// </summary>
    public callback OnShieldHit;
    public Transform DestoryEffect;
    public float    DestroyEffectScale      = 1f;
    public Transform ExposurePart;
    Renderer        mExposurePartRenderer;
    /// <summary>
    /// When false, every incoming hit is reduced to 0 before shield or health are touched.
    /// </summary>
    public bool     IsTakeDamage            = true;
    public bool     UseAvoidDamage;
    /// <summary>
    /// Base chance of avoiding a hit when UseAvoidDamage is on; the attacker's hitRatePlus is
    /// subtracted from it.
    /// </summary>
    public float    AvoidRate               = 0.5f;
    /// <summary>
    /// Seconds without a new hit before IsAttacked clears; applyDamage copies it into
    /// mAttacekdReset.
    /// </summary>
    public float    AttackedReset           = 5f;
    public bool     IsAttacked;
    public Transform AttackUnit;
    /// <summary>
    /// Countdown that FixedUpdate decrements while IsAttacked is set.
    /// </summary>
    float           mAttacekdReset          = 5f;
    /// <summary>
    /// World-space size of the exposure renderer, captured once in Start and used to scatter hit
    /// effects.
    /// </summary>
    Vector3         mExposureSize           = Vector3.zero;
    /// <summary>
    /// Set when playDead actually begins, so that death runs only once.
    /// </summary>
    bool            mIsPlayDead;
    public Unit         unit;
    public Transform    DamagePart;
    public Transform    Hull;
    SpriteRenderer[]    mHullSpriteRendererList;
    /// <summary>
    /// The health fraction at which the hull sprites reach alpha 0; DamagePartCheck fades them
    /// linearly from full health down to this point.
    /// </summary>
    public float        HullMinAlphaHP_Percent      = 0.8f;

    public BodyPart[] BodyPartList;
    public Transform StunEffectInstance;

    #region 初期化処理

    void Awake()
    {
        //ExposurePartの自動取得
        if (ExposurePart == null) {
            // Without an assigned ExposurePart, a child named "exposure" is used, or else the
            // "hull" child.
            ExposurePart = transform.Find("exposure");
            if (ExposurePart == null) {
                ExposurePart = transform.Find("hull");
            }
        }
        unit = transform.GetComponent<Unit>();
        BodyPartList = transform.GetComponentsInChildren<BodyPart>();
        DamagePart = transform.Find("damage_parts");
        Hull = transform.Find("hull");
        if (Hull != null) {
            mHullSpriteRendererList = Hull.GetComponentsInChildren<SpriteRenderer>();
        }
    }

    void Start()
    {
        if (ExposurePart != null) {
            mExposurePartRenderer = ExposurePart.GetComponent<Renderer>();
            // The bounds size is read once, so later scaling of the object does not change how
            // widely hit effects scatter.
            mExposureSize = mExposurePartRenderer.bounds.size;
        }
        // A destroy effect set on UnitValue wins; otherwise the shared effect for the unit's side
        // is used.
        if (unit.unitValue.DestroyEffect == null) {
            if (unit.unitValue.Side == UnitValue.TeamSide.PLAYER) {
                DestoryEffect = Refs.Instance.PlayerDestroyEffect;
            } else {
                DestoryEffect = Refs.Instance.EnemyDestroyEffect;
            }
        } else {
            DestoryEffect = unit.unitValue.DestroyEffect;
        }
    }
    #endregion
    #region 定期処理
    void FixedUpdate()
    {
        // IsAttacked stays set until AttackedReset seconds pass with no applyDamage call, because
        // each hit restarts the countdown.
        if (IsAttacked) {
            mAttacekdReset -= Time.fixedDeltaTime;
            if (mAttacekdReset <= 0) {
                IsAttacked = false;
            }
        }
        DamagePartCheck();

        //HPが無くなった時の死亡アニメーションを開始（死亡アニメーション中はアクティブ回避）
        if (!mIsPlayDead && unit.unitValue.HealthPoint <= 0) {
            StartCoroutine(playDead());
        }

        //拘束時間が無くなったら拘束effectを削除
        if (unit.StunRemainTime <= 0 && StunEffectInstance != null) {
            Destroy(StunEffectInstance.gameObject);
            StunEffectInstance = null;
        }
        //シールド自動回復
        if (unit.unitValue.MaxShieldPoint > 0 && !unit.IsHalt) {
            unit.unitValue.ShieldPoint += unit.unitValue.ShieldGenAmount;
            unit.unitValue.ShieldPoint = Mathf.Min(unit.unitValue.ShieldPoint, unit.unitValue.MaxShieldPoint);
        } 
    }

    public void OnMouseDown()
    {
    }
    #endregion
    public bool isDead()
    {
        if (unit.unitValue.HealthPoint <= 0) {
            return true;
        }
        return false;
    }

    public void applyStun(float stunTime, Transform stunEffect)
    {
        // A new stun only extends the remaining time, never shortens it; the effect is created
        // once, parented to this object, and removed by FixedUpdate when the time runs out.
        if (unit.StunRemainTime < stunTime) {
            unit.StunRemainTime = stunTime;
        }
        //既に表示されているHPバー以外も拘束の場合はHPバーを表示する
        if (unit.HPBar != null) {
            unit.inCombat();
        }
        if (StunEffectInstance == null && stunEffect != null) {
            StunEffectInstance = Instantiate(stunEffect, transform.position, Quaternion.identity) as Transform;
            StunEffectInstance.parent = transform;
        }
    }

    public Transform applyDamage(float damage, Transform hitEffect, Transform attackUnit, float hitRatePlus = 0f, float Piercing = 0f)
    {
        // The flag is read before being set, so the attacker is recorded and the "ATTACKED" bubble
        // shown only on the first hit of a fresh attack, or while no attacker is recorded yet.
        bool wasAttacked = IsAttacked;
        IsAttacked = true;
        mAttacekdReset = AttackedReset;
        //既に表示されているHPバー以外もダメージを受けた場合はHPバーを表示する
        if (unit.HPBar != null) {
            unit.inCombat();
        }
        //回避判定
        if (UseAvoidDamage && Random.Range(0f, 1f) < AvoidRate - hitRatePlus) {
            //避けた
        } else {
            applyToUnit(damage, Piercing);
        }
        if (AttackUnit == null || !wasAttacked) {
            if (attackUnit != null) {
                AttackUnit = attackUnit;
            }
            if (unit.unitValue.IsShip) {
                unit.ShowSpeechBubble("ATTACKED");
            }
        }
        //死んでいるなら死亡アニメーションを開始
        if (unit.unitValue.HealthPoint <= 0 && !mIsPlayDead && gameObject.activeSelf) {
            StartCoroutine(playDead());
        }

        if (mExposurePartRenderer != null && hitEffect != null) {
            // The hit point is scattered within 40% of the exposure size on each axis, turned to
            // the unit's heading, and placed relative to its position.
            float offset_x = mExposureSize.x * 0.4f;
            float offset_y = mExposureSize.y * 0.4f;
            Vector3 offset_hitPos = new Vector3(Random.Range(-offset_x, offset_x), Random.Range(-offset_y, offset_y), 0);
            Vector3 hitPos = Quaternion.AngleAxis(-(unit.movement.TowardAngle - 90), new Vector3(0, 0, 1)) * offset_hitPos + transform.position;
            Transform effect = GameManager.EffectPool.Spawn(hitEffect, hitPos, Quaternion.identity);
            BodyPartCheck(damage, hitPos);
            return effect;
        }
        return null;
    }

    public Transform applyNearDamage(float damage, Vector3 pos, Transform hitEffect, float piercing = 0f)
    {
        // Unlike applyDamage, a nearby hit cannot be avoided, does not set IsAttacked or the
        // attacker, and places its effect at the given position.
        applyToUnit(damage, piercing);
        DamagePartCheck();

        //既に表示されているHPバー以外もダメージを受けた場合はHPバーを表示する
        if (unit.HPBar != null) {
            unit.inCombat();
        }
        //死んでいるなら死亡アニメーションを開始
        if (unit.unitValue.HealthPoint <= 0 && !mIsPlayDead) {
            StartCoroutine(playDead());
        }

        if (mExposurePartRenderer != null && hitEffect != null) {

            Transform effect = GameManager.EffectPool.Spawn(hitEffect, pos, Quaternion.identity);
            BodyPartCheck(damage, pos);
            return effect;
        }
        return null;
    }

    public Transform applyRayDamage(float damage, Ray ray, Transform hitEffect)
    {
        // Ray damage ignores piercing and, like a nearby hit, cannot be avoided and leaves the
        // attacked state alone.
        applyToUnit(damage, 0);
        DamagePartCheck();

        //既に表示されているHPバー以外もダメージを受けた場合はHPバーを表示する
        if (unit.HPBar != null) {
            unit.inCombat();
        }
        //死んでいるなら死亡アニメーションを開始
        if (unit.unitValue.HealthPoint <= 0 && !mIsPlayDead) {
            StartCoroutine(playDead());
        }

        if (mExposurePartRenderer != null && hitEffect != null) {
            float hitDist = 0f;
            // The effect appears only if the ray crosses the exposure bounds. It is placed hitDist
            // plus 30% of the bounds width along the ray, capped at 100 units from the origin; for
            // example, hitDist 5 and width 2 put it 5.6 units along.
            if (mExposurePartRenderer.bounds.IntersectRay(ray, out hitDist)) {
                Vector3 hitPos = Vector3.MoveTowards(ray.origin, ray.origin + ray.direction.normalized * 100, hitDist + mExposurePartRenderer.bounds.size.x * 0.3f);
                Transform effect = GameManager.EffectPool.Spawn(hitEffect, hitPos, Quaternion.identity);
                BodyPartCheckRay(damage, ray);
                return effect;
            }
        }
        return null;
    }

    private void DamagePartCheck()
    {
        if (Hull != null && DamagePart != null && mHullSpriteRendererList != null) {
            // For example, with MaxHealthPoint 100 and HullMinAlphaHP_Percent 0.8, health 100
            // gives alpha 1, health 90 gives 0.5 and health 80 gives 0.
            float alpha = (unit.unitValue.HealthPoint - unit.unitValue.MaxHealthPoint * HullMinAlphaHP_Percent) / (unit.unitValue.MaxHealthPoint - unit.unitValue.MaxHealthPoint * HullMinAlphaHP_Percent);
            foreach (SpriteRenderer renderer in mHullSpriteRendererList) {
                renderer.color = new Color(1, 1, 1, alpha);
            }
        }
    }

    /// <summary>
    /// Only the first body part that is still alive and whose renderer bounds contain the hit point
    /// takes the raw damage, with no defence applied. A part that drops to 0 gets a destroy effect
    /// at its own scale and is hidden, and the CurrentHP check skips it afterwards.
    /// </summary>
    private void BodyPartCheck(float damage,Vector3 hitPos)
    {
        if (BodyPartList != null) {
            foreach (BodyPart bodyPart in BodyPartList) {
                if (bodyPart.CurrentHP > 0) {
                    if (bodyPart.GetComponent<Renderer>().bounds.Contains(hitPos)) {
                        bodyPart.CurrentHP -= damage;
                        if (bodyPart.CurrentHP <= 0) {
                            Transform effectInstance = GameManager.EffectPool.Spawn(DestoryEffect.transform, bodyPart.transform.position, Quaternion.identity);
                            effectInstance.localScale = new Vector3(bodyPart.DestroyEffectScale, bodyPart.DestroyEffectScale, bodyPart.DestroyEffectScale);
                            bodyPart.GetComponent<Renderer>().enabled = false;
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same rule as BodyPartCheck, except that the first living part whose bounds the ray crosses
    /// takes the damage.
    /// </summary>
    private void BodyPartCheckRay(float damage, Ray ray)
    {
        if (BodyPartList != null) {
            foreach (BodyPart bodyPart in BodyPartList) {
                if (bodyPart.CurrentHP > 0) {
                    if (bodyPart.transform.GetComponent<Renderer>().bounds.IntersectRay(ray)) {
                        bodyPart.CurrentHP -= damage;
                        if (bodyPart.CurrentHP <= 0) {
                            Transform effectInstance = GameManager.EffectPool.Spawn(DestoryEffect.transform, bodyPart.transform.position, Quaternion.identity);
                            effectInstance.localScale = new Vector3(bodyPart.DestroyEffectScale, bodyPart.DestroyEffectScale, bodyPart.DestroyEffectScale);
                            bodyPart.GetComponent<Renderer>().enabled = false;
                        }
                        break;
                    }
                }
            }
        }
    }


    public bool isAttacked()
    {
        return IsAttacked;
    }


    /// <summary>
    /// 死亡エフェクト表示して火球
    /// </summary>
    /// <returns></returns>
    public IEnumerator playDead()
    {
        if (mIsPlayDead) {
            yield break;
        }
        // If recover time remains, the coroutine exits without setting mIsPlayDead, so FixedUpdate
        // keeps trying again until that time is gone.
        if (unit.unitValue.CurrentRemainRecoverTime > 0) {
            yield break;
        }
        mIsPlayDead = true;
        //死亡停止
        unit.movement.setPosition(transform.position);
        unit.destination.TargetPos = transform.position;

        //死亡エフェクト開始
        Transform effect = GameManager.EffectPool.Spawn(DestoryEffect.transform, transform.position, Quaternion.identity);
        effect.localScale = new Vector3(DestroyEffectScale, DestroyEffectScale, DestroyEffectScale);

        //死亡したので登録を解除する
        GameManager.removeEnemyUnit(transform);
        GameManager.removePlayerUnit(transform);
        //タッチパネル無効化
        if (transform.GetComponent<TouchControl>() != null) {
            transform.GetComponent<TouchControl>().clear();
        }
        if (unit.unitValue.Grade == UnitValue.ShipGrade.FLAG_SHIP) {
            unit.ShowSpeechBubble("FLAGSHIP_DESTROY");
        } else if (unit.unitValue.IsShip) {
            unit.ShowSpeechBubble("NORMALSHIP_DESTROY");
        }
        // The object stays in place until DestroyDelayFromEffect seconds have passed, then its
        // speech bubble is released and the object is destroyed.
        if (unit.unitValue.DestroyDelayFromEffect > 0) {
            yield return new WaitForSeconds(unit.unitValue.DestroyDelayFromEffect);
        }
        unit.ReleaseSpeechBubble();
        Destroy(gameObject);
    }

    public void applyToUnit(float damage, float piercing)
    {
        if (!IsTakeDamage) {
            damage = 0;
        }
        bool isShieldNormalHit = false;
        // The shield takes the whole hit only if it is strictly larger than the damage. Otherwise
        // it is emptied and the remainder goes on; for example, shield 30 and damage 50 leave 20
        // for damageCalc, while shield 30 and damage 30 leave 0 and do not count as a normal
        // shield hit.
        if (unit.unitValue.MaxShieldPoint > 0 && unit.unitValue.ShieldPoint > 0) {
            if (unit.unitValue.ShieldPoint > damage) {
                unit.unitValue.ShieldPoint -= damage;
                unit.unitValue.showDamage(unit.unitValue.ShieldHitDamageNumberColor, damage);
                damage = 0;
                isShieldNormalHit = true;
            } else {
                damage -= unit.unitValue.ShieldPoint;
                unit.unitValue.ShieldPoint = 0;
            }
        }
        if (damage > 0) {
            damage = damageCalc(damage, piercing);
            unit.unitValue.HealthPoint -= damage;
            unit.unitValue.showDamage(unit.unitValue.NormalHitDamageNumberColor, damage);
        }
        // An invulnerable unit still runs the shield branch with 0 damage, but this reports it
        // through OnShieldHit rather than OnShieldNormalHit.
        if (!IsTakeDamage && OnShieldHit != null) {
            OnShieldHit();
        } else if (isShieldNormalHit && OnShieldNormalHit != null) {
            OnShieldNormalHit();
        }
    }

    /// <summary>
    /// 防御力計算
    /// </summary>
    /// <param name="damage"></param>
    /// <returns></returns>
    public float damageCalc(float damage, float piercing = 0f)
    {
        if (!IsTakeDamage) {
            return 0;
        }
        //DAMAGE = ATTACK – (DEFENCE – PIERCING)
        float def = unit.unitValue.Defence - piercing;
        if (def < 0) {
            def = 0;
        }
        float dam = damage - def;
        if (dam <= 0) {
            dam = 1;
        }
        return dam;
    }
}
