// Stand-in for the engine (UnityEngine): Transform (hierarchy, local and world position, rotation and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 pos;
		Quaternion rot = Quaternion.identity;
		Vector3 scale = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return pos; }
			set { pos = value; }
		}

		public Quaternion localRotation
		{
			get { return rot; }
			set { rot = value; }
		}

		public Vector3 localScale
		{
			get { return scale; }
			set { scale = value; }
		}

		public Vector3 position
		{
			get { return parentT == null ? pos : parentT.TransformPoint(pos); }
			set { pos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? rot : parentT.rotation * rot; }
			set { rot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		// The scale of the parent chain multiplied per axis (rotations ignored).
		public Vector3 lossyScale
		{
			get { return parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		// Setting keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentT)
			{
				return;
			}
			for (Transform t = newParent; t != null; t = t.parentT)
			{
				if (t == this)
				{
					Debug.LogError("Can't make '" + name + "' a child of itself or of its own children.");
					return;
				}
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = go.activeInHierarchy;
			if (parentT != null)
			{
				parentT.children.Remove(this);
			}
			parentT = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				scale = newParent == null ? worldScale : Div(worldScale, newParent.lossyScale);
			}
			if (wasActive != go.activeInHierarchy)
			{
				Engine.ActiveChanged(go, !wasActive);
			}
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentT != null)
				{
					t = t.parentT;
				}
				return t;
			}
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = pos + rot * Vector3.Scale(scale, point);
			return parentT == null ? p : parentT.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentT == null ? point : parentT.InverseTransformPoint(point);
			return Div(Quaternion.Inverse(rot) * (p - pos), scale);
		}

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? rotation * translation : translation);
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			if (relativeTo == Space.Self)
			{
				rot = rot * Quaternion.Euler(eulerAngles);
			}
			else
			{
				rotation = Quaternion.Euler(eulerAngles) * rotation;
			}
		}

		// Enumerates a copy of the children, so the loop may reparent or destroy them.
		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}
}
