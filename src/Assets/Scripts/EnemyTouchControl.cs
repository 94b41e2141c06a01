using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 敵のタッチ専用クラス
/// </summary>

public class EnemyTouchControl : MonoBehaviour {

    public bool IsTouchDown = false;

    public List<TouchControl> AimTouchList = new List<TouchControl>();
    Vector3 mMouseDownPos;
    Vector3 mMouseUpPos;
    float mTabRange = 10f;

    // Use this for initialization
    void Start() {
        if (Screen.dpi > 0) {
            mTabRange = (Screen.dpi / 160.0f) * 10f;
        }
    }

    void OnPress(bool isPress)
    {
        if (isPress) {
            OnMouseDown();
        } else {
            OnMouseUp();
        }
    }

    void OnMouseDown()
    {
        if (!GameManager.Instance.GameControlActive) {
            return;
        }
        mMouseDownPos = Input.mousePosition;
    }

    void OnMouseUp()
    {
        if (!GameManager.Instance.GameControlActive) {
            return;
        }
        mMouseUpPos = Input.mousePosition;
        //大きく移動しているならドラッグのタッチアップ判定をしない
        if (Vector2.Distance (mMouseDownPos, mMouseUpPos) > mTabRange) {
            foreach(TouchControl touch in AimTouchList) {
                if (touch == null) {
                    continue;
                }
                touch.clearAttackTarget();
            }
        } else {
            if (MultiSelection.isSelected()) {
                MultiSelection.setTargetEnemy(this.gameObject);
            } else {
                Transform SelectObj = SelectCircle.Instance.GetTarget();
                if (SelectObj != null) {
                    GroupTouchPanel tp = SelectObj.GetComponent<GroupTouchPanel>();
                    if (tp != null) {
                        tp.setTargetEnemy(this.transform);
                    } else {
                        Unit unit = SelectObj.GetComponent<Unit>();
                        if (unit != null && unit.isSkillAvailable()) {
                            Vector3 pos = Camera.main.ScreenToWorldPoint(mMouseUpPos);
                            unit.onFieldTab(new Vector3(pos.x, pos.y, 0));
                        } else {
                            TouchControl touch = SelectObj.GetComponent<TouchControl>();
                            if (touch != null) {
                                touch.setTargetEnemy(this.transform);
                            }
                        }
                    }

                }
            }
        }
        MultiSelection.clear();
    }
    void OnDestroy()
    {
        foreach (TouchControl touch in AimTouchList) {
            if (touch == null) {
                continue;
            }
            touch.clearAttackTarget();
        }
    }
}
