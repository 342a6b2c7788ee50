// Stand-in for the Unity engine's physics and camera: box colliders, rigidbodies that fall onto
// what is under them, raycasts and the main camera's screen ray. No real simulation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>An axis-aligned box around the object's position.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Solid { get { return enabled && !isTrigger && !destroyed && gameObject.activeInHierarchy && !gameObject.isAsset; } }
		/// <summary>
		/// Only position and size count here; in Unity the transform's scale and rotation also size
		/// and turn a box collider.
		/// </summary>
		internal Vector3 Min { get { return transform.position - size / 2; } }
		internal Vector3 Max { get { return transform.position + size / 2; } }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	/// <summary>Forces are recorded, nothing moves but the fall onto what is below.</summary>
	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool isKinematic;
		public float drag;
		public float mass = 1;
		public readonly List<Vector3> forces = new List<Vector3>();

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void AddForce(Vector3 force) { forces.Add(force); }
		/// <summary>
		/// The mode is ignored and nothing moves; in Unity the mode sets how the force changes the
		/// body's velocity.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { forces.Add(force); }

		/// <summary>
		/// Radius, upwards modifier and mode are ignored here; in Unity a body beyond a nonzero
		/// radius gets no force.
		/// </summary>
		public void AddExplosionForce(float force, Vector3 explosionPosition, float radius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
		{
			Vector3 away = transform.position - explosionPosition;
			float length = (float)System.Math.Sqrt(away.sqrMagnitude);
			forces.Add(length > 0 ? away * (force / length) : Vector3.up * force);
		}
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.GetComponent<Rigidbody>(); } }
	}

	public static class Physics
	{
		static IEnumerable<Collider> Solids()
		{
			return Engine.objects.ToArray().SelectMany(o => o.components.OfType<Collider>()).Where(c => c.Solid);
		}

		/// <summary>The nearest non-trigger collider that the ray meets, if any.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			float best = float.MaxValue;
			foreach (Collider c in Solids())
			{
				float near = 0, far = float.MaxValue;
				float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
				float[] min = { c.Min.x, c.Min.y, c.Min.z }, max = { c.Max.x, c.Max.y, c.Max.z };
				bool meets = true;
				for (int i = 0; i < 3 && meets; i++)
				{
					if (d[i] == 0) { meets = o[i] >= min[i] && o[i] <= max[i]; continue; }
					float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
					near = System.Math.Max(near, System.Math.Min(t1, t2));
					far = System.Math.Min(far, System.Math.Max(t1, t2));
					meets = near <= far;
				}
				if (meets && near > 0 && near < best)
				{
					best = near;
					hit.collider = c;
					hit.point = origin + direction * near;
				}
			}
			return hit.collider != null;
		}

		/// <summary>One physics step: each falling body lands on the top of the highest solid under it.</summary>
		internal static void Step()
		{
			foreach (Rigidbody body in Engine.objects.ToArray().SelectMany(o => o.components.OfType<Rigidbody>()).ToArray())
			{
				if (!body.useGravity || body.isKinematic || body.destroyed || !body.gameObject.activeInHierarchy) continue;
				Collider own = body.GetComponent<Collider>();
				float half = own != null ? own.size.y / 2 : 0;
				Vector3 p = body.transform.position;
				Collider below = Solids().Where(c => c != own && c.Max.y <= p.y - half + 1e-4f
					&& p.x >= c.Min.x && p.x <= c.Max.x && p.z >= c.Min.z && p.z <= c.Max.z)
					.OrderByDescending(c => c.Max.y).FirstOrDefault();
				if (below == null || p.y - half <= below.Max.y + 1e-4f) continue;
				body.transform.position = new Vector3(p.x, below.Max.y + half, p.z);
				body.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = below.gameObject });
				below.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = body.gameObject });
			}
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}

		/// <summary>A ray straight down from (p.x, 20, p.y): screen x, y are table x, z.</summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, 20, p.y), new Vector3(0, -1, 0)); }
	}
}
