/*
 * Makes a unit selectable in the lobby. Outside scenes whose name contains loby in any case, it
 * turns the parent's capsule collider back on and destroys itself. In the lobby it takes over the
 * parent's capsule shape. A click scrolls and zooms the shared FarawayField view onto the unit,
 * then opens a unit info panel and one part icon per slot under the lobby UI. The static
 * PrevUnitSelectTrigger keeps one selection open at a time: a new click closes the previous one
 * through Exit, which destroys the spawned UI and restores the view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UnitSelectTrigger : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances and found by object name on the first click.
    /// </summary>
    static FieldScroll FarawayFieldScroll = null;
    static Zoom FarawayZoom = null;

    public GameObject PartIconUI;
    public GameObject UnitInfoUI;
    GameObject mInstanceUnitInfoUI;
    List<GameObject> mPartsIconUI_List = new List<GameObject>();

    PartsControl mPartsControl;

    public static UnitSelectTrigger PrevUnitSelectTrigger;

    void Start()
    {
        CapsuleCollider parentCollider = transform.parent.GetComponent<CapsuleCollider>();

        //런쳐는 로비에서만 보이도록 수정
        if (!SceneManager.GetActiveScene().name.ToLower().Contains("loby"))
        {
            if (parentCollider != null)
                parentCollider.enabled = true;

            Destroy(this.gameObject);
            return;
        }

        if (parentCollider != null)
        {
            // Copies the parent's capsule size and disables the parent's collider, so clicks land
            // on this trigger instead.
            CapsuleCollider collider = GetComponent<CapsuleCollider>();
            collider.center = parentCollider.center;
            collider.radius = parentCollider.radius;
            collider.height = parentCollider.height;
            parentCollider.enabled = false;
        }

        mPartsControl = transform.parent.GetComponent<PartsControl>();
    }

    void OnClick()
    {
        if (PrevUnitSelectTrigger != null)
        {
            PrevUnitSelectTrigger.Exit();
            PrevUnitSelectTrigger = null;
        }

        if (FarawayFieldScroll == null)
        {
            GameObject faraway = GameObject.Find("FarawayField");
            FarawayFieldScroll = faraway.GetComponent<FieldScroll>();
            FarawayZoom = faraway.GetComponent<Zoom>();
        }


        if (FarawayFieldScroll != null)
        {
            // Scrolls to the unit's x and y but keeps the scroll target's own z. Touch scrolling
            // stays blocked until Exit.
            FarawayFieldScroll.ToMovePos = new Vector3(transform.position.x, transform.position.y, FarawayFieldScroll.ToMovePos.z);
            FarawayFieldScroll.IsIgnoreTouch = true;
        }

        if (FarawayZoom != null)
        {
            FarawayZoom.ToOrthoSize = mPartsControl.ToZoom;
            // The zoom cap sits 0.5 above the target size, so a ToZoom of 4 gives 4.5. This
            // matches the 10 and 11.5 that Exit restores.
            FarawayZoom.ZoomDistanceMax = mPartsControl.ToZoom + 0.5f;
            PrevUnitSelectTrigger = this;

            //유닛 정보 보이기
            if (UnitInfoUI != null)
            {
                // Unit data is read from the owning unit of the first slot.
                UnitValue unitValue = mPartsControl.PartsSlotList[0].OwnUnit.unitValue;
                mInstanceUnitInfoUI = NGUITools.AddChild(LobyUI.Instance.gameObject, UnitInfoUI);
                mInstanceUnitInfoUI.transform.localPosition = new Vector3(mPartsControl.UnitInfoTextPos.x, mPartsControl.UnitInfoTextPos.y, 0);
                mInstanceUnitInfoUI.transform.FindChild("Title").GetComponent<UILabel>().text = unitValue.getUnitNameForUI();
                mInstanceUnitInfoUI.transform.FindChild("Description").GetComponent<UILabel>().text = Localization.Get(mPartsControl.Description);
                this.refreshUnitStatus();
            }

            if (PartIconUI != null)
            {
                foreach (PartsSlot slot in mPartsControl.PartsSlotList)
                {
                    // Empty slots get no icon.
                    if (slot == null)
                        continue;

                    GameObject instedObj = NGUITools.AddChild(LobyUI.Instance.gameObject, PartIconUI);
                    instedObj.GetComponent<PartIconUI>().set(slot);
                    mPartsIconUI_List.Add(instedObj);
                }
            }


        }
    }

    public void refreshUnitStatus()
    {
        UnitValue unitValue = mPartsControl.PartsSlotList[0].OwnUnit.unitValue;
        UILabel unitStatus = mInstanceUnitInfoUI.transform.FindChild("UnitStatus").GetComponent<UILabel>();
        unitStatus.text = string.Empty;
        // Needs the info panel created in OnClick. The label is cleared first, then filled from
        // the status text by Utils.UILabelLineShow running as a coroutine.
        StartCoroutine(Utils.UILabelLineShow(unitStatus, unitValue.getStatus()));
    }

    public void Exit()
    {
        Destroy(mInstanceUnitInfoUI);

        foreach (var item in mPartsIconUI_List)
        {
            Destroy(item);
        }
        mPartsIconUI_List.Clear();

        if (FarawayZoom != null)
        {
            FarawayZoom.ToOrthoSize = 10.0f;
        }

        if (FarawayFieldScroll != null)
        {
            FarawayFieldScroll.IsIgnoreTouch = false;
        }

        FarawayZoom.ZoomDistanceMax = 11.5f;
        PrevUnitSelectTrigger = null;
    }
}
