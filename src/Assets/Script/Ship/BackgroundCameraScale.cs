/*
 * Sets orthographic size 9.6 once when height/width truncates to 160, e.g. 800×1280, then removes
 * itself.
 */
using UnityEngine;

public class BackgroundCameraScale : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    if((int)(((float)Screen.height / (float)Screen.width) * 100) == 160)
        {
            GetComponent<Camera>().orthographicSize = 9.6f;
        }
        Destroy(this);
	}
}
