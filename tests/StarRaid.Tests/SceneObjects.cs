using UnityEngine;

// Small builders the tests share for the scene objects a Unity scene would hold.
static class SceneObjects
{
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	public static UILabel Label(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<UILabel>();
	}
}
