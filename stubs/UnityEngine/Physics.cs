// Stand-in for the Unity engine (UnityEngine): plain physics. Bodies move by their velocity at each
// fixed step; box colliders are axis-aligned boxes that send trigger and collision messages when they
// begin to overlap, and that rays can hit. Not the engine's solver: nothing bounces or pushes back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The body above the collider, if any: it receives the collider's messages.</summary>
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		internal GameObject Receiver
		{
			get { Rigidbody body = attachedRigidbody; return body != null ? body.gameObject : gameObject; }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			min = c - half;
			max = c + half;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class Physics
	{
		private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		private static List<BoxCollider> Boxes()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in GameObject.live)
			{
				if (!go.activeInHierarchy) continue;
				foreach (BoxCollider b in go.GetComponents<BoxCollider>())
				{
					if (b.enabled) boxes.Add(b);
				}
			}
			return boxes;
		}

		/// <summary>One fixed step: bodies move, then the pairs that begin to overlap get their messages.</summary>
		internal static void Step(float dt)
		{
			foreach (GameObject go in GameObject.live.ToArray())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body == null || !go.activeInHierarchy) continue;
				body.velocity *= Math.Max(0f, 1f - body.drag * dt);
				go.transform.position += body.velocity * dt;
			}
			List<BoxCollider> boxes = Boxes();
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			List<Action> messages = new List<Action>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb) continue;
					Vector3 aMin, aMax, bMin, bMax;
					a.Bounds(out aMin, out aMax);
					b.Bounds(out bMin, out bMax);
					if (aMin.x >= bMax.x || bMin.x >= aMax.x || aMin.y >= bMax.y || bMin.y >= aMax.y || aMin.z >= bMax.z || bMin.z >= aMax.z) continue;
					var key = (a, b);
					now.Add(key);
					if (!touching.Contains(key)) messages.Add(Contact(a, b, aMin, aMax, bMin, bMax));
				}
			}
			touching = now;
			foreach (Action send in messages) send();
		}

		private static Action Contact(BoxCollider a, BoxCollider b, Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
		{
			GameObject ga = a.Receiver, gb = b.Receiver;
			if (a.isTrigger || b.isTrigger)
			{
				return () =>
				{
					if (ga.activeInHierarchy) ga.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					if (gb.activeInHierarchy) gb.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				};
			}
			// The normal lies along the axis of least overlap, pointing from the other box to the receiver.
			Vector3 overlap = new Vector3(Math.Min(aMax.x, bMax.x) - Math.Max(aMin.x, bMin.x),
				Math.Min(aMax.y, bMax.y) - Math.Max(aMin.y, bMin.y), Math.Min(aMax.z, bMax.z) - Math.Max(aMin.z, bMin.z));
			Vector3 apart = (aMin + aMax) * 0.5f - (bMin + bMax) * 0.5f;
			Vector3 normal = overlap.x <= overlap.y && overlap.x <= overlap.z ? new Vector3(Math.Sign(apart.x) >= 0 ? 1 : -1, 0, 0)
				: overlap.y <= overlap.z ? new Vector3(0, Math.Sign(apart.y) >= 0 ? 1 : -1, 0) : new Vector3(0, 0, Math.Sign(apart.z) >= 0 ? 1 : -1);
			Vector3 point = new Vector3(Math.Max(aMin.x, bMin.x) + overlap.x * 0.5f, Math.Max(aMin.y, bMin.y) + overlap.y * 0.5f, Math.Max(aMin.z, bMin.z) + overlap.z * 0.5f);
			return () =>
			{
				if (ga.activeInHierarchy) ga.SendMessage("OnCollisionEnter", new Collision { gameObject = gb, contacts = new[] { new ContactPoint { point = point, normal = normal } } }, SendMessageOptions.DontRequireReceiver);
				if (gb.activeInHierarchy) gb.SendMessage("OnCollisionEnter", new Collision { gameObject = ga, contacts = new[] { new ContactPoint { point = point, normal = -normal } } }, SendMessageOptions.DontRequireReceiver);
			};
		}

		/// <summary>The nearest enabled box on an active object along the ray, leaving out boxes that
		/// hold the origin.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			bool found = false;
			Vector3 dir = direction.normalized;
			foreach (BoxCollider box in Boxes())
			{
				Vector3 min, max;
				box.Bounds(out min, out max);
				float near = 0, far = best;
				if (!Slab(origin.x, dir.x, min.x, max.x, ref near, ref far) || !Slab(origin.y, dir.y, min.y, max.y, ref near, ref far)
					|| !Slab(origin.z, dir.z, min.z, max.z, ref near, ref far) || near <= 0) continue;
				best = near;
				found = true;
				Rigidbody body = box.attachedRigidbody;
				hitInfo = new RaycastHit { transform = body != null ? body.transform : box.transform };
			}
			return found;
		}

		private static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}
}
