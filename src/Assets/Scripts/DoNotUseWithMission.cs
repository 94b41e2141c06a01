/*
 * On Awake, deactivates its own object when the active scene's name matches any entry in
 * DoNotUseMissionList. CompareTo returning 0 means an exact match under culture-sensitive
 * comparison.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class DoNotUseWithMission : MonoBehaviour {

    public List<string> DoNotUseMissionList = new List<string>();

	// Use this for initialization
	void Awake () {

        string currentSceneName = SceneManager.GetActiveScene().name;
        foreach (string mission in DoNotUseMissionList)
        {
            if (currentSceneName.CompareTo(mission) == 0)
            {
                gameObject.SetActive(false);
                return;
            }
        }
	}
	
}
