/*
 * Draws one parts-slot icon on the ship upgrade screen. set picks the category icon and name from
 * PartUI_InfoList, stores itself on the slot and places itself at the slot's IconPos. refreshIcon
 * then shows the active parts' sprite and level suffix, and reveals the status text line by line
 * through a coroutine. Clicking opens a change-parts dialog for the same slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Inspector-set mapping from a slot category to its localization key and default icon.
/// </summary>
[System.Serializable]
public class PartUI_Info
{
    public string PartName;
    public PartsSlotCategory Category;
    public Sprite Icon;
}
public class PartIconUI : MonoBehaviour {

    public GameObject ChangePartsDialogUI;

    public UI2DSprite IconSprite;
    public UILabel PartCategoryName;
    public UILabel PartName;
    public UILabel PartStatusBottomRight;
    public UILabel PartStatusBottomLeft;
    public UILabel PartStatusRight;
    public UILabel PartStatusLeft;
    public List<PartUI_Info> PartUI_InfoList = new List<PartUI_Info>();
    private PartsSlot mSlot;
    

    public void set(PartsSlot slot)
    {
        // The first entry with a matching category wins; with no match, the icon and category name
        // keep their old values.
        foreach( PartUI_Info info in PartUI_InfoList )
        {
            if(info.Category == slot.Category)
            {
                IconSprite.sprite2D = info.Icon;
                PartCategoryName.text = Localization.Get( info.PartName );
                break;
            }
        }

        mSlot = slot;
        mSlot.PartIconUI_Instance = this;
        refreshIcon(); //씬로드 되면서 PartsSlot 이 변경되는데 파츠정보는 누락되는 버그 생김. 로드끝난후 파츠정보 셋팅
        transform.localPosition = new Vector3( mSlot.IconPos.x , mSlot.IconPos.y,0);


	}
    public void refreshIcon()
    {
        Sprite sp = mSlot.getActivePartsIcon();
        if(sp != null)
        {
            IconSprite.sprite2D = sp;
        }
        // All text labels are cleared first, so a slot with no active parts shows only its icon.
        PartName.text = string.Empty;
        PartStatusBottomRight.text = string.Empty;
        PartStatusBottomLeft.text = string.Empty;
        PartStatusRight.text = string.Empty;
        PartStatusLeft.text = string.Empty;


        if(mSlot.getActiveParts() != null)
        {
            string fullName = Localization.Get( mSlot.getActiveParts().Name );
            string levelName = string.Empty;
            // Keeps the text from the last "LV" onward; for example, a name "Laser LV3" gives
            // "LV3", and a name without "LV" leaves the label empty.
            if(fullName.Contains("LV"))
            {
                levelName = fullName.Substring(fullName.LastIndexOf("LV"));
            }
            else
            {
                levelName = string.Empty;
            }


            PartName.text = levelName;
            StartCoroutine( showPartsStatus( mSlot.getActiveParts().getPartsStatus() ) );
            // The previously selected unit's status is refreshed so that it reflects the parts
            // change.
            if(UnitSelectTrigger.PrevUnitSelectTrigger != null)
            { UnitSelectTrigger.PrevUnitSelectTrigger.refreshUnitStatus();} // parts 변경 결과 반영

        }

	}
    IEnumerator showPartsStatus(string status)
    {

        // Waits a random 0.2 to 0.5 seconds before writing, so icons refreshed together start at
        // different moments.
        yield return new WaitForSeconds( Random.Range(0.2f , 0.5f) );
        // BottomLeft is the fallback if the anchor matches no case.
        UILabel label = PartStatusBottomLeft;
        switch(mSlot.DescriptionAnchor)
        {
            case PartsDescriptionAnchor.Left:
                label = PartStatusLeft;
                break;
            case PartsDescriptionAnchor.Right:
                label = PartStatusRight; 
                break;
            case PartsDescriptionAnchor.BottomLeft:
                label = PartStatusBottomLeft;
                break;
            case PartsDescriptionAnchor.BottomRight:
                label = PartStatusBottomRight;
                break;
            
        }

        // Each non-empty line is appended with a newline after a further 0.2 seconds; for example,
        // "A\n\nB" shows A, then B 0.2 seconds later, and the empty middle piece is skipped.
        string[] statusArray = status.Split('\n');
        for(int i = 0 ; i < statusArray.Length; i++)
        {
            if(statusArray[i].Length < 1) continue;
            yield return new WaitForSeconds(0.2f);
            label.text += statusArray[i] + "\n";
        }
    }
    public void onClick()
    {
        if(ChangePartsDialogUI != null)
        {
            GameObject go = NGUITools.AddChild( LobyUI.Instance.gameObject , ChangePartsDialogUI  );
            ChangePartsDialog changePartsDialog = go.GetComponent<ChangePartsDialog>();;
            changePartsDialog.show(mSlot);

            // The dialog is moved to a fixed spot after show has filled it.
            changePartsDialog.transform.localPosition = new Vector3(-400f, 300f, 0f);





        }
        
    }
}
