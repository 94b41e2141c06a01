/*
 * Shows a short lobby notice. ShowInfoAlert loads the prefab once, stores the localized text in a
 * static field, and adds an instance under LobyUI. Each instance copies that text in Awake, writes
 * it to its label in Start, and destroys itself after three seconds.
 */
using UnityEngine;
using System.Collections;

public class InfoAlert : MonoBehaviour
{
	private static GameObject InfoAlertPrefab;
	
	private static string Contents = string.Empty;
	
	private string mContents;
	
	void Awake()
	{
		// Copied in Awake, which runs as the prefab is instantiated, so each alert keeps its own
		// text even if a later call changes Contents.
		mContents = Contents;
	}
	
	public static void ShowInfoAlert(string contents)
	{
		if(InfoAlertPrefab == null)
		{
			InfoAlertPrefab = Resources.Load<GameObject>("Prefabs/UI/InfoAlert");
		}
        Contents = Localization.Get(contents);
		NGUITools.AddChild(LobyUI.Instance.gameObject, InfoAlertPrefab);
	}
	
	private IEnumerator Start()
	{
		// The text goes to the first UILabel found under the first child.
		transform.GetChild(0).GetComponentInChildren<UILabel>().text = mContents;
		
		yield return new WaitForSeconds(3.0f);
		
		Destroy(this.gameObject);
	}
}
