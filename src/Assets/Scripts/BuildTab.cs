/*
 * Holds a toggle group number and an empty toggle handler for a build tab.
 */
using UnityEngine;

public class BuildTab : MonoBehaviour {

    public int BuildTabIconToggleGroup = 2;

    public void OnToggle()
    {
    }

}
