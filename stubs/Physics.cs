// Stand-in for Unity's physics and navigation, not the engine's: box colliders, rays, triggers,
// falling bodies and agents that walk straight on the ground plane.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

/// <summary>An axis-aligned box of the given size around its transform's position plus center.</summary>
public class Collider : Component {
	public bool enabled = true, isTrigger;
	public Vector3 center, size = Vector3.one;
	internal List<Collider> touching = new List<Collider>();
	/// <summary>
	/// Ignores the transform's rotation and scale, unlike Unity's world bounds.
	/// </summary>
	public Bounds bounds => new Bounds(transform.position + center, size);
}

public class Rigidbody : Component {
	public bool isKinematic;
	internal Vector3 velocity;

	/// <summary>
	/// upwardsModifier and mode are ignored here, unlike Unity.
	/// </summary>
	public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) {
		Vector3 away = transform.position - explosionPosition;
		if (away.magnitude < explosionRadius) velocity += away.normalized * explosionForce * (1 - away.magnitude / explosionRadius);
	}
}

public enum ForceMode { Force, Impulse }

public class NavMeshAgent : Behaviour {
	public float speed = 3.5f, angularSpeed = 120;
	internal Vector3? destination;

	public bool SetDestination(Vector3 target) {
		destination = target;
		// Always true here, unlike Unity, which returns false when the request fails.
		return true;
	}
}

public class NavMeshObstacle : Behaviour { }

public static class Physics {
	static IEnumerable<Collider> Live => Object.FindObjectsOfType<Collider>().Where(c => c.enabled);

	/// <summary>The nearest non-trigger box that the ray enters; one it starts inside is not hit.</summary>
	public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) {
		hitInfo = default;
		// Triggers are skipped here; Unity reports them by default.
		foreach (var c in Live.Where(c => !c.isTrigger)) {
			float t = Enter(ray, c.bounds);
			if (t <= maxDistance && (hitInfo.collider == null || t < hitInfo.distance))
				hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = c };
		}
		return hitInfo.collider != null;
	}

	static float Enter(Ray ray, Bounds box) {
		float near = float.NegativeInfinity, far = float.PositiveInfinity;
		for (int i = 0; i < 3; i++) {
			float o = ray.origin[i], d = ray.direction[i];
			if (MathF.Abs(d) < 1e-7f) {
				if (o < box.min[i] || o > box.max[i]) return float.PositiveInfinity;
				continue;
			}
			float a = (box.min[i] - o) / d, b = (box.max[i] - o) / d;
			near = MathF.Max(near, MathF.Min(a, b));
			far = MathF.Min(far, MathF.Max(a, b));
		}
		return near >= 0 && near <= far ? near : float.PositiveInfinity;
	}

	public static Collider[] OverlapSphere(Vector3 position, float radius) => Live.Where(c => {
		Bounds b = c.bounds;
		var nearest = new Vector3(Math.Clamp(position.x, b.min.x, b.max.x), Math.Clamp(position.y, b.min.y, b.max.y), Math.Clamp(position.z, b.min.z, b.max.z));
		return Vector3.Distance(position, nearest) <= radius;
	}).ToArray();

	static bool Overlap(Bounds a, Bounds b) => Enumerable.Range(0, 3).All(i => a.min[i] <= b.max[i] && b.min[i] <= a.max[i]);

	/// <summary>Moves bodies and agents, then sends trigger enter and exit messages.</summary>
	internal static void Step(float deltaTime) {
		foreach (var body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic)) {
			// Bodies fall straight through colliders here, unlike Unity.
			body.velocity += Vector3.down * 9.81f * deltaTime;
			body.transform.position += body.velocity * deltaTime;
		}
		foreach (var agent in Object.FindObjectsOfType<NavMeshAgent>().Where(a => a.enabled && a.destination.HasValue)) {
			Vector3 p = agent.transform.position, d = agent.destination.Value, way = new Vector3(d.x - p.x, 0, d.z - p.z);
			float step = agent.speed * deltaTime;
			agent.transform.position = way.magnitude <= step ? new Vector3(d.x, p.y, d.z) : p + way.normalized * step;
		}
		var colliders = Object.FindObjectsOfType<Collider>();
		foreach (var c in colliders.Where(c => !c.enabled)) c.touching.Clear();
		var live = colliders.Where(c => c.enabled).ToList();
		foreach (var trigger in live.Where(c => c.isTrigger)) {
			var now = live.Where(c => c.gameObject != trigger.gameObject && Overlap(trigger.bounds, c.bounds)).ToList();
			// Only the trigger's own object is told, and no Rigidbody is needed, unlike Unity.
			foreach (var c in now.Except(trigger.touching).ToList()) trigger.gameObject.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
			foreach (var c in trigger.touching.Except(now).ToList()) trigger.gameObject.SendMessage("OnTriggerExit", c, SendMessageOptions.DontRequireReceiver);
			trigger.touching = now;
		}
	}
}
}
