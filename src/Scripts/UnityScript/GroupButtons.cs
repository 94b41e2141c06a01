/*
 * Shows and hides the group buttons in step with MultiSelection, through callbacks registered on
 * Start. On selection, the buttons play forward in list order, pausing 0.3 seconds after each
 * empty one; on deselection, the empty ones play backward in reverse order. The shared IsShowing
 * flag lets a newer show or hide coroutine stop an older opposite one at its next step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GroupButtons : MonoBehaviour
{
	public List<UIPlayTween> ShowGroupList = new List<UIPlayTween>();
   
	private bool IsShowing = false;    
	
    void Start()
    {
		MultiSelection.addCallback(OnMultiSelection, OnMultiDeselection);
    }
	
	public void OnMultiSelection()
	{
		StartCoroutine(ShowGroupButton());
	}
	
	IEnumerator ShowGroupButton()
	{
		IsShowing = true;
		
		for(int i = 0; i < ShowGroupList.Count; i++)
		{
			if(!IsShowing)
			{
				break;
			}
			
			ShowGroupList[i].Play(true);
			// Buttons that already hold units play at once, without the delay.
			if(ShowGroupList[i].GetComponentInChildren<GroupButton>().getCount() < 1)
			{
				yield return new WaitForSeconds(0.3f);
			}
		}
	}
	
	public void OnMultiDeselection()
	{
		StartCoroutine(HideGroupButton());
	}
	
	IEnumerator HideGroupButton()
	{
		IsShowing = false;
		
		for(int i = ShowGroupList.Count - 1; i >= 0; i--)
		{
			if(IsShowing)
			{
				break;
			}
			
			if(ShowGroupList[i].GetComponentInChildren<GroupButton>().getCount() < 1)
			{
				ShowGroupList[i].Play(false);
				// Waits only while the button is right of world x -100, so buttons already off to
				// the left are skipped quickly.
				if(ShowGroupList[i].transform.position.x > -100f)
				{
					yield return new WaitForSeconds(0.3f);
				}
			}
		}
	}
}
