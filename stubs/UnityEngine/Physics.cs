// A plain stand-in for the Unity engine (part of StarRaid's build; renders nothing, plays no sound):
// colliders are boxes (their world bounds); Physics.Raycast finds the nearest enabled collider on an
// active object of a masked layer that the ray enters within maxDistance.
namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool mEnabled = true;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	// Along the local y axis; radius scales with the larger of the x/z scales, height with the y scale.
	public sealed class CapsuleCollider : Collider
	{
		[SerializeField] Vector3 mCenter;
		[SerializeField] float mRadius = 0.5f;
		[SerializeField] float mHeight = 2f;

		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
		public float radius { get { return mRadius; } set { mRadius = value; } }
		public float height { get { return mHeight; } set { mHeight = value; } }

		public override Bounds bounds
		{
			get {
				Vector3 s = WorldBounds.LossyScale(transform);
				float sx = System.Math.Abs(s.x), sy = System.Math.Abs(s.y), sz = System.Math.Abs(s.z);
				if (sx == 0f || sy == 0f || sz == 0f)
					return WorldBounds.Of(transform, new Bounds(mCenter, Vector3.zero));
				float r = System.Math.Abs(mRadius) * System.Math.Max(sx, sz);
				float half = System.Math.Max(System.Math.Abs(mHeight) * 0.5f * sy, r);
				// a box in local units: dividing by the scale that WorldBounds applies again
				Vector3 size = new Vector3(2f * r / sx, 2f * half / sy, 2f * r / sz);
				return WorldBounds.Of(transform, new Bounds(mCenter, size));
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider collider in Object.FindObjectsOfType<Collider>()) {
				if (collider == null || !collider.enabled || !collider.gameObject.activeInHierarchy)
					continue;
				if ((layerMask & (1 << collider.gameObject.layer)) == 0)
					continue;
				float distance;
				if (!collider.bounds.IntersectRay(ray, out distance) || distance < 0f || distance > maxDistance)
					continue;
				if (!found || distance < hitInfo.distance) {
					hitInfo.collider = collider;
					hitInfo.distance = distance;
					found = true;
				}
			}
			return found;
		}
	}
}
