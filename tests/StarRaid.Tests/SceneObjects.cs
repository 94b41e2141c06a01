using UnityEngine;

// Small builders the tests share for the scene objects a Unity scene would hold.
static class SceneObjects
{
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// The parent is set so that lookups by name from the parent find the child.
		child.transform.parent = parent.transform;
		return child;
	}

	public static UILabel Label(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<UILabel>();
	}

	// A tap on the field at a world point, as NGUI sends it: OnClick to the field's object with the screen point in Input.
	public static void TapField(Vector3 world)
	{
		Vector3 viewport = Camera.main.WorldToViewportPoint(world);
		// Viewport times screen size gives pixels; for example, 0.5 on a width of 800 gives 400.
		Input.mousePosition = new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, 0);
		FieldScroll.Instance.gameObject.SendMessage("OnClick", null, SendMessageOptions.RequireReceiver);
	}
}
