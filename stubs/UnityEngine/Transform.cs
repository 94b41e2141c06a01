// A plain stand-in for the Unity engine (part of StarRaid's build; it renders nothing):
// Transform, local position/rotation/scale under a parent; world values go through the parent chain.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		internal Vector3 mLocalPosition = new Vector3(0f, 0f, 0f);
		internal Quaternion mLocalRotation = Quaternion.identity;
		internal Vector3 mLocalScale = new Vector3(1f, 1f, 1f);

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return mLocalRotation; }
			set { mLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return mLocalScale; }
			set { mLocalScale = value; }
		}

		public Vector3 position
		{
			get { return (object)mParent == null ? mLocalPosition : mParent.TransformPointInternal(mLocalPosition); }
			set { mLocalPosition = (object)mParent == null ? value : mParent.InverseTransformPointInternal(value); }
		}

		public Quaternion rotation
		{
			get { return (object)mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = (object)mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 up
		{
			get { return rotation * new Vector3(0f, 1f, 0f); }
		}

		public Vector3 forward
		{
			get { return rotation * new Vector3(0f, 0f, 1f); }
		}

		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.mParent != null)
					t = t.mParent;
				return t;
			}
		}

		public int childCount
		{
			get { return mChildren.Count; }
		}

		public Transform GetChild(int index)
		{
			// An index outside 0..childCount-1 throws the List's ArgumentOutOfRangeException in
			// this stub, where Unity throws a UnityException for a child out of bounds.
			return mChildren[index];
		}

		// A direct child of that name; "a/b" walks down the path.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.ChildrenSnapshot())
				{
					if (child.mGameObject.mName == part)
					{
						next = child;
						break;
					}
				}
				if ((object)next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string n)
		{
			return Find(n);
		}

		// Rotates about the axis in local space (Space.Self), as Unity's default.
		public void Rotate(Vector3 axis, float angle)
		{
			mLocalRotation = mLocalRotation * Quaternion.AngleAxis(angle, axis);
		}

		// Keeps the world position, rotation and (as far as it goes) scale, as Unity's SetParent(p).
		public void SetParent(Transform p)
		{
			if ((object)p == (object)mParent)
				return;
			for (Transform t = p; (object)t != null; t = t.mParent)
			{
				if ((object)t == (object)this)
				{
					System.Console.Error.WriteLine("SetParent: " + name + " cannot be its own ancestor");
					return;
				}
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScaleInternal;
			lock (EngineHost.sLock)
			{
				if ((object)mParent != null)
					mParent.mChildren.Remove(this);
				mParent = p;
				if ((object)p != null)
					p.mChildren.Add(this);
			}
			Vector3 parentScale = (object)p == null ? new Vector3(1f, 1f, 1f) : p.lossyScaleInternal;
			mLocalScale = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
			position = worldPosition;
			rotation = worldRotation;
			EngineHost.RefreshTree(mGameObject);
		}

		// ---- internal helpers (also for the other stand-in files of this assembly)

		internal List<Transform> ChildrenSnapshot()
		{
			lock (EngineHost.sLock)
				return new List<Transform>(mChildren);
		}

		internal Vector3 lossyScaleInternal
		{
			// The scale is multiplied axis by axis up the parent chain with no regard to rotation.
			// Unity's lossyScale comes from the world matrix instead, so under a rotated parent
			// with unequal axis scales, this value and the local scale that SetParent keeps from
			// it differ from Unity's.
			get
			{
				Vector3 s = mLocalScale;
				for (Transform t = mParent; (object)t != null; t = t.mParent)
					s = new Vector3(s.x * t.mLocalScale.x, s.y * t.mLocalScale.y, s.z * t.mLocalScale.z);
				return s;
			}
		}

		internal Vector3 TransformPointInternal(Vector3 p)
		{
			Vector3 scaled = new Vector3(p.x * mLocalScale.x, p.y * mLocalScale.y, p.z * mLocalScale.z);
			Vector3 local = mLocalPosition + mLocalRotation * scaled;
			return (object)mParent == null ? local : mParent.TransformPointInternal(local);
		}

		internal Vector3 InverseTransformPointInternal(Vector3 p)
		{
			Vector3 inParent = (object)mParent == null ? p : mParent.InverseTransformPointInternal(p);
			Vector3 v = Quaternion.Inverse(mLocalRotation) * (inParent - mLocalPosition);
			return new Vector3(Div(v.x, mLocalScale.x), Div(v.y, mLocalScale.y), Div(v.z, mLocalScale.z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}
	}
}
