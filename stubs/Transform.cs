// Stand-in for Unity's Transform, not the engine's: a position and rotation in a parent hierarchy.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public class Transform : Component {
	public Vector3 localPosition, localScale = Vector3.one;
	public Quaternion localRotation = Quaternion.identity;
	Transform parentTransform;
	internal List<Transform> children = new List<Transform>();

	/// <summary>Setting it keeps the world position and rotation, as in Unity.</summary>
	public Transform parent {
		get => parentTransform;
		set {
			Vector3 p = position;
			Quaternion r = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = value;
			parentTransform?.children.Add(this);
			position = p;
			rotation = r;
		}
	}

	public Transform root => parentTransform == null ? this : parentTransform.root;

	public Vector3 position {
		// Parent scale is ignored here, unlike Unity.
		get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
		set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
	}

	public Quaternion rotation {
		get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
		set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
	}

	public Vector3 eulerAngles {
		get => rotation.eulerAngles;
		set => rotation = Quaternion.Euler(value.x, value.y, value.z);
	}

	public Vector3 forward => rotation * Vector3.forward;
	public Vector3 right => rotation * Vector3.right;

	public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
	public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);

	/// <summary>This transform and all below it.</summary>
	internal List<Transform> Tree() => new[] { this }.Concat(children.SelectMany(c => c.Tree())).ToList();
}
}
