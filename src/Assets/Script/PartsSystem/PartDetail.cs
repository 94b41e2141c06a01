/*
 * Shows one entry in the change-parts list using the level's current parts, and on click opens a
 * detail dialog for that parts under the lobby UI.
 */
using UnityEngine;

public class PartDetail : MonoBehaviour {

    public UI2DSprite Icon;
    public UILabel Name;
    public UILabel Description;
    public UILabel NeedBuyingLabel;
    public bool IsNeedBuying;
    public GameObject PartsDetailDialogUI;

    private Parts mParts;


    public void set(PartsLevel partsLevel)
    {
        setParts(partsLevel.getCurrentLevelParts());
    }
    private void setParts (Parts parts)
    {
        Icon.sprite2D = parts.Icon;
        Name.text = Localization.Get( parts.Name );
        Description.text = Localization.Get( parts.Description );

        // The buy hint text is cleared on every set.
        NeedBuyingLabel.text = string.Empty;

        
        mParts = parts;
    }

    public void onClick()
    {
        GameObject go = NGUITools.AddChild( LobyUI.Instance.gameObject , PartsDetailDialogUI );
        go.GetComponent<PartsDetailDialog>().set(mParts);
    }


}
