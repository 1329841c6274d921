// Stand-in for Unity's physics (UnityEngine.dll), plain: rigidbodies fall and rest on solid colliders,
// box colliders (the object's lossyScale) report trigger and collision enter/exit to both objects, and
// a ray from the orthographic UI camera finds the collider under a screen point.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	[Flags]
	public enum RigidbodyConstraints {
		None = 0,
		FreezePositionX = 2
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
	}

	public class Collider : Component {
		public bool isTrigger;

		internal Vector3 min {
			get { return transform.position - half; }
		}

		internal Vector3 max {
			get { return transform.position + half; }
		}

		private Vector3 half {
			get {
				Vector3 scale = transform.lossyScale;
				return new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)) / 2f;
			}
		}
	}

	public class Collision {
		public Transform transform;
		public GameObject gameObject;
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;
	}

	public struct RaycastHit {
		public Transform transform;
	}

	/// <summary>
	/// The UI camera: orthographic, centred on the origin, the screen's height two units.
	/// </summary>
	public class Camera : Behaviour {
		/// <summary>
		/// Ignores the camera's own transform and projection, fixing the view at the origin with
		/// the screen height two units; Unity's ScreenPointToRay uses them.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) {
			float unit = 2f / Screen.height;
			return new Ray {
				origin = new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, -100f),
				direction = new Vector3(0f, 0f, 1f)
			};
		}
	}

	public static class Physics {
		/// <summary>
		/// A float along y here; Unity's Physics.gravity is a Vector3.
		/// </summary>
		public static float gravity = -9.81f;
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		private const float touch = 0.0001f;

		/// <summary>
		/// The nearest collider along a ray that runs along z.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			// ray.direction is ignored and the hit is the box with the smallest min.z; Unity's
			// Raycast follows the ray's direction.
			Collider nearest = colliders().Where(c => c.min.x <= ray.origin.x && ray.origin.x <= c.max.x && c.min.y <= ray.origin.y && ray.origin.y <= c.max.y
				&& ray.origin.z <= c.max.z && c.min.z <= ray.origin.z + distance).OrderBy(c => c.min.z).FirstOrDefault();
			hitInfo = new RaycastHit { transform = nearest == null ? null : nearest.transform };
			return nearest != null;
		}

		internal static void Step(float deltaTime) {
			Collider[] all = colliders().ToArray();
			foreach(Collider body in all.Where(c => c.rigidbody != null)) {
				Rigidbody rigidbody = body.rigidbody;
				float center = body.transform.position.y;
				rigidbody.velocity.y += gravity * deltaTime;
				if((rigidbody.constraints & RigidbodyConstraints.FreezePositionX) != 0) {
					rigidbody.velocity.x = 0f;
				}
				body.transform.position = body.transform.position + rigidbody.velocity * deltaTime;
				foreach(Collider ground in all) {
					if(ground != body && !ground.isTrigger && rigidbody.velocity.y <= 0f && overlap(body, ground) && ground.max.y <= center) {
						body.transform.position = body.transform.position + new Vector3(0f, ground.max.y - body.min.y, 0f);
						rigidbody.velocity.y = 0f;
					}
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for(int i = 0; i < all.Length; i++) {
				for(int j = i + 1; j < all.Length; j++) {
					if(overlap(all[i], all[j])) {
						now.Add((all[i], all[j]));
					}
				}
			}
			foreach((Collider a, Collider b) in now.Where(p => !contacts.Contains(p)).ToArray()) {
				report(a, b, "Enter");
			}
			foreach((Collider a, Collider b) in contacts.Where(p => !now.Contains(p) && live(p.Item1) && live(p.Item2)).ToArray()) {
				report(a, b, "Exit");
			}
			contacts = now;
		}

		private static IEnumerable<Collider> colliders() {
			return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider>()).Where(c => c != null);
		}

		private static bool live(Collider collider) {
			return collider.gameObject.activeInHierarchy;
		}

		private static bool overlap(Collider a, Collider b) {
			Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
			return aMin.x <= bMax.x + touch && bMin.x <= aMax.x + touch && aMin.y <= bMax.y + touch && bMin.y <= aMax.y + touch
				&& aMin.z <= bMax.z + touch && bMin.z <= aMax.z + touch;
		}

		private static void report(Collider a, Collider b, string phase) {
			if(a.isTrigger || b.isTrigger) {
				a.SendMessage("OnTrigger" + phase, b);
				b.SendMessage("OnTrigger" + phase, a);
			} else {
				a.SendMessage("OnCollision" + phase, new Collision { transform = b.transform, gameObject = b.gameObject });
				b.SendMessage("OnCollision" + phase, new Collision { transform = a.transform, gameObject = a.gameObject });
			}
		}
	}
}
