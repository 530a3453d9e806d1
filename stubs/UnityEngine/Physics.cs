// Plain stand-in for the Unity engine (not Unity itself): bodies, box colliders, contacts and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Rigidbody2D : Component {
		public float mass = 1f;
		public float gravityScale = 1f;
		public Vector2 velocity;
		internal bool sleeping;
		Vector2 force;

		// Held with no speed until a force or a contact wakes it.
		public void Sleep() {
			velocity = Vector2.zero;
			sleeping = true;
		}
		// A force for one step.
		public void AddForce(Vector2 f) {
			force = force + f;
			sleeping = false;
		}
		internal void Step(float dt) {
			if (!sleeping) {
				velocity = velocity + (force * (1f / mass) + Physics2D.gravity * gravityScale) * dt;
				transform.Translate(velocity.x * dt, velocity.y * dt, 0f);
			}
			force = Vector2.zero;
		}
	}

	public class Collider2D : Component {
		public bool enabled = true;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1f, 1f);

		internal bool Holds(Vector2 point) {
			Vector3 p = transform.position;
			return Math.Abs(point.x - p.x) * 2f <= size.x && Math.Abs(point.y - p.y) * 2f <= size.y;
		}
		internal bool Touches(BoxCollider2D o) {
			Vector3 p = transform.position, q = o.transform.position;
			return Math.Abs(p.x - q.x) * 2f < size.x + o.size.x && Math.Abs(p.y - q.y) * 2f < size.y + o.size.y;
		}
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static List<BoxCollider2D> Colliders() {
			return Engine.live.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider2D>()).Where(c => c.enabled).ToList();
		}

		// A ray of no length: the active colliders that hold the point.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) {
			return Colliders().Where(c => c.Holds(origin)).Select(c => new RaycastHit2D { collider = c }).ToArray();
		}

		// Moves the bodies, then tells both sides of each contact that has just begun.
		internal static void Step(float dt) {
			List<BoxCollider2D> all = Colliders();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			foreach (GameObject go in Engine.live.ToArray()) {
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body == null || !go.activeInHierarchy) {
					continue;
				}
				body.Step(dt);
				BoxCollider2D a = go.GetComponent<BoxCollider2D>();
				if (a == null) {
					continue;
				}
				foreach (BoxCollider2D b in all) {
					if (!a.enabled || !b.enabled || b.gameObject == go || !a.Touches(b)) {
						continue;
					}
					now.Add((a, b));
					if (!touching.Contains((a, b))) {
						body.sleeping = false;
						Engine.SendAll(go, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
						Engine.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = go });
					}
				}
			}
			touching = now;
		}
	}
}
