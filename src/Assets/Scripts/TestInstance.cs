/*
 * Stores its own transform in a static field when it starts.
 */
using UnityEngine;

public class TestInstance : MonoBehaviour {

    public static Transform Instance= null;

	void Start () {
        Instance = this.transform;
	}
	
}
