/*
 * Singleton that switches among four child button layouts (battle, tactics, grand, resource) by
 * sliding them vertically with iTween. Awake finds the four children, makes battle the current
 * layout, records the starting position and moves the object 1.5 units down. Each Set method does
 * nothing if its layout is already current. Otherwise it slides the current layout down, switches
 * CurrentLayout and slides the new layout up to InitPos.
 */
using UnityEngine;

public class BuildButtonLayout : MonoBehaviour 
{

	public static BuildButtonLayout Instance = null;

	public Transform BattleBuildButtonLayout = null;
	public Transform TacticsBuildButtonLayout = null;
	public Transform GrandBuildButtonLayout = null;
    public Transform ResourceBuildButtonLayout = null;

    public Transform CurrentLayout = null;

    public Vector3 InitPos = Vector3.zero;

	// Use this for initialization
	void Awake () 
	{
		Instance = this;
        BattleBuildButtonLayout = transform.Find("BattleBuildButtonLayout");
        TacticsBuildButtonLayout = transform.Find("TacticsBuildButtonLayout");
        GrandBuildButtonLayout = transform.Find("GrandBuildButtonLayout");
        ResourceBuildButtonLayout = transform.Find("ResourceBuildButtonLayout");

        CurrentLayout = BattleBuildButtonLayout;

        InitPos = transform.position;

        // Starts 1.5 units below InitPos, the same offset SlideOut uses as its hidden position.
        transform.position = new Vector3(InitPos.x, InitPos.y - 1.5f, InitPos.z);
	}

    public void SlideIn()
    {
        iTween.MoveTo(CurrentLayout.gameObject, iTween.Hash("position", InitPos,
    "easeType", "easeInOutExpo", "loopType", "none", "time", 0.5f));
    }

    public void SlideOut()
    {
        iTween.MoveTo(CurrentLayout.gameObject, iTween.Hash("position", new Vector3(InitPos.x, InitPos.y - 1.5f, InitPos.z),
    "easeType", "easeInOutExpo", "loopType", "none", "time", 0.5f));
    }

    public void SetBattle()
    {
        if (CurrentLayout == BattleBuildButtonLayout)
        {
            return;
        }
        
        // SlideOut has to run before CurrentLayout changes, because both slides act on whatever
        // CurrentLayout holds when they are called.
        SlideOut();
        CurrentLayout = BattleBuildButtonLayout;
        SlideIn();
    }

    public void SetTactics()
    {
        if (CurrentLayout == TacticsBuildButtonLayout)
        {
            return;
        }

        SlideOut();
        CurrentLayout = TacticsBuildButtonLayout;
        SlideIn();
    }

    public void SetGrand()
    {
        if (CurrentLayout == GrandBuildButtonLayout)
        {
            return;
        }

        SlideOut();
        CurrentLayout = GrandBuildButtonLayout;
        SlideIn();
    }

    public void SetResource()
    {
        if (CurrentLayout == ResourceBuildButtonLayout)
        {
            return;
        }

        SlideOut();
        CurrentLayout = ResourceBuildButtonLayout;
        SlideIn();
    }

}
