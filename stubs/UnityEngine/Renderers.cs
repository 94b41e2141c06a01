// A plain stand-in for the Unity engine (part of StarRaid's build; renders nothing, plays no sound):
// Renderer and its kinds keep the values set on them. Renderer.bounds is the local bounds (a sprite's
// bounds for a SpriteRenderer, else localBounds, which the host may set) placed by the transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool mEnabled = true;
		[SerializeField] bool mCastShadows = true;
		[SerializeField] bool mReceiveShadows = true;
		[SerializeField] int mSortingOrder;
		[SerializeField] Bounds mLocalBounds;
		[NonSerialized] Material mMaterial;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public bool castShadows { get { return mCastShadows; } set { mCastShadows = value; } }
		public bool receiveShadows { get { return mReceiveShadows; } set { mReceiveShadows = value; } }
		public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }

		// Size in the object's own space (Unity 2021's Renderer.localBounds); the host sets it.
		public virtual Bounds localBounds { get { return mLocalBounds; } set { mLocalBounds = value; } }

		public Bounds bounds { get { return WorldBounds.Of(transform, localBounds); } }

		// As in Unity: the first read makes this renderer's own instance of the default material.
		public Material material
		{
			get {
				if (mMaterial == null) {
					mMaterial = new Material(Shader.Find("Standard"));
					mMaterial.name = "Default-Material (Instance)";
				}
				return mMaterial;
			}
			set { mMaterial = value; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite mSprite;
		[SerializeField] Color mColor = Color.white;

		public Sprite sprite { get { return mSprite; } set { mSprite = value; } }
		public Color color { get { return mColor; } set { mColor = value; } }

		public override Bounds localBounds
		{
			get { return mSprite != null ? mSprite.bounds : base.localBounds; }
			set { base.localBounds = value; }
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class LineRenderer : Renderer
	{
		[SerializeField] bool mUseWorldSpace = true;
		[SerializeField] List<Vector3> mPositions = new List<Vector3>();

		public bool useWorldSpace { get { return mUseWorldSpace; } set { mUseWorldSpace = value; } }
		public int positionCount { get { return mPositions.Count; } }

		public void SetVertexCount(int count)
		{
			while (mPositions.Count > count)
				mPositions.RemoveAt(mPositions.Count - 1);
			while (mPositions.Count < count)
				mPositions.Add(Vector3.zero);
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= mPositions.Count)
				throw new ArgumentOutOfRangeException("index");
			mPositions[index] = position;
		}

		public Vector3 GetPosition(int index) { return mPositions[index]; }

		public void SetWidth(float start, float end) { }
	}

	public sealed class TrailRenderer : Renderer
	{
		[SerializeField] float mStartWidth = 1f;
		[SerializeField] float mEndWidth = 1f;

		public float startWidth { get { return mStartWidth; } set { mStartWidth = value; } }
		public float endWidth { get { return mEndWidth; } set { mEndWidth = value; } }
	}

	public sealed class TextMesh : Component
	{
		[SerializeField] string mText = "";

		public string text { get { return mText; } set { mText = value; } }
	}

	public sealed class GUITexture : Behaviour
	{
		[SerializeField] Color mColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		public Color color { get { return mColor; } set { mColor = value; } }
	}

	// World axis-aligned bounds of a local box under a transform (scale, rotation, position).
	static class WorldBounds
	{
		internal static Vector3 LossyScale(Transform t)
		{
			Vector3 s = Vector3.one;
			for (; t != null; t = t.parent) {
				Vector3 l = t.localScale;
				s = new Vector3(s.x * l.x, s.y * l.y, s.z * l.z);
			}
			return s;
		}

		internal static Bounds Of(Transform t, Bounds local)
		{
			Vector3 s = LossyScale(t);
			Vector3 c = local.center, e = local.extents;
			Quaternion r = t.rotation;
			Vector3 center = t.position + r * new Vector3(c.x * s.x, c.y * s.y, c.z * s.z);
			Vector3 ax = r * new Vector3(Math.Abs(e.x * s.x), 0f, 0f);
			Vector3 ay = r * new Vector3(0f, Math.Abs(e.y * s.y), 0f);
			Vector3 az = r * new Vector3(0f, 0f, Math.Abs(e.z * s.z));
			Vector3 extents = new Vector3(
				Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
				Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
				Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			return new Bounds(center, extents * 2f);
		}
	}
}
