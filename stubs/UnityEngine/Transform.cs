// Stand-in for the Unity engine (not the engine): Transform, the hierarchy and pose of a GameObject
// (no scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		Quaternion local = Quaternion.identity;

		public Vector3 localPosition { get; set; }

		public Quaternion localRotation { get { return local; } set { local = value.normalized; } }

		/// <summary>
		/// Read-only in this stub. In Unity, parent can also be assigned, which reparents as
		/// SetParent does and keeps the world pose.
		/// </summary>
		public Transform parent { get { return parentTransform; } }

		public int childCount { get { return children.Count; } }

		public Vector3 position
		{
			get { return parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform is null ? local : parentTransform.rotation * local; }
			set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// A snapshot, so children may move while it is walked.
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal void Attach(Transform newParent)
		{
			if (!(parentTransform is null))
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (!(newParent is null))
				newParent.children.Add(this);
		}

		// Keeps the world pose, as Unity does.
		public void SetParent(Transform newParent)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			Attach(newParent);
			position = p;
			rotation = r;
			Engine.Wake(gameObject);
		}

		public void Rotate(Vector3 eulerAngles) { localRotation = local * Quaternion.Euler(eulerAngles); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0)
				rotation = Quaternion.LookRotation(direction);
		}

		public Vector3 InverseTransformPoint(Vector3 point) { return Quaternion.Inverse(rotation) * (point - position); }
	}
}
