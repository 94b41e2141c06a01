// Plain stand-in for NGUI's NGUITools: the helpers the game calls, working as NGUI's do.
using UnityEngine;

public static class NGUITools
{
	// Instantiates the prefab and puts the copy under the parent, reset to the parent's origin and layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// The camera that draws the layer. The stand-in's cameras have no culling mask: a camera draws its own
	// object's layer (NGUI's UI camera sits on the UI layer); otherwise the main camera draws it.
	public static Camera FindCameraForLayer(int layer)
	{
		Camera main = Camera.main;
		if (main != null && main.gameObject.layer == layer) return main;
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
		{
			if (cam.enabled && cam.gameObject.layer == layer) return cam;
		}
		return main;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}
}
