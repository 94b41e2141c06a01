// A plain stand-in for the Unity engine (part of StarRaid's build; renders nothing, plays no sound):
// an orthographic Camera mapping screen/viewport points to the world from its transform, its
// orthographicSize and the Screen size. Camera.main is the enabled camera on an active object tagged
// "MainCamera".
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		const float NearClipPlane = 0.3f;

		[SerializeField] float mOrthographicSize = 5f;

		public float orthographicSize { get { return mOrthographicSize; } set { mOrthographicSize = value; } }

		public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		public static Camera main
		{
			get {
				foreach (Camera camera in FindObjectsOfType<Camera>()) {
					if (camera != null && camera.enabled && camera.gameObject.activeInHierarchy && camera.gameObject.tag == "MainCamera")
						return camera;
				}
				return null;
			}
		}

		// x, y in 0..1 across the view; z is the distance in front of the camera.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 local = new Vector3((position.x * 2f - 1f) * mOrthographicSize * aspect, (position.y * 2f - 1f) * mOrthographicSize, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / (mOrthographicSize * aspect) * 0.5f + 0.5f, local.y / mOrthographicSize * 0.5f + 0.5f, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewport(position));
		}

		// Orthographic: starts on the near plane under the screen point and looks along the camera's forward.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 viewport = ScreenToViewport(position);
			viewport.z = NearClipPlane;
			return new Ray(ViewportToWorldPoint(viewport), transform.rotation * Vector3.forward);
		}

		static Vector3 ScreenToViewport(Vector3 position)
		{
			float w = Screen.width > 0 ? Screen.width : 1f, h = Screen.height > 0 ? Screen.height : 1f;
			return new Vector3(position.x / w, position.y / h, position.z);
		}
	}
}
