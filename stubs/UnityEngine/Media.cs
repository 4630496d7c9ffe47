// Stand-in for the Unity engine (UnityEngine): cameras, renderers, textures, sound, animation and
// particles, kept as plain state. Not the engine: nothing is drawn or heard; clips and sounds only
// run for their length so that the scripts can ask whether they still play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A plain perspective camera at its position, looking along +z.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> found = new List<Camera>();
				foreach (Behaviour b in all)
				{
					if (b is Camera && b.enabled && b.gameObject.activeInHierarchy) found.Add((Camera)b);
				}
				return found.ToArray();
			}
		}

		public static Camera main
		{
			get
			{
				Camera[] cameras = allCameras;
				foreach (Camera c in cameras)
				{
					if (c.tag == "MainCamera") return c;
				}
				return cameras.Length > 0 ? cameras[0] : null;
			}
		}

		private Vector3 Through(float viewportX, float viewportY)
		{
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			return new Vector3((viewportX * 2 - 1) * tan * Screen.width / Screen.height, (viewportY * 2 - 1) * tan, 1);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position, Through(position.x / Screen.width, position.y / Screen.height));
		}

		/// <summary>z is the distance in front of the camera.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return transform.position + Through(position.x, position.y) * position.z;
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Texture mainTexture;

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}
	}

	/// <summary>Draws nothing; tells its object when it moves behind the main camera.</summary>
	public class Renderer : Component
	{
		private bool wasVisible = true;

		public bool enabled = true;
		public Material[] materials = { new Material() };

		public Material material { get { return materials[0]; } }

		internal override Component CloneFor(GameObject owner)
		{
			Renderer r = (Renderer)base.CloneFor(owner);
			r.materials = new Material[materials.Length];
			for (int i = 0; i < materials.Length; i++) r.materials[i] = new Material { mainTexture = materials[i].mainTexture };
			return r;
		}

		/// <summary>OnBecameInvisible to each active object whose enabled renderer has gone behind the
		/// main camera since the last frame.</summary>
		internal static void CheckVisibility()
		{
			Camera camera = Camera.main;
			if (camera == null) return;
			float cameraZ = camera.transform.position.z;
			foreach (GameObject go in GameObject.live.ToArray())
			{
				Renderer r = go.GetComponent<Renderer>();
				if (r == null || !r.enabled || !go.activeInHierarchy) continue;
				bool visible = go.transform.position.z >= cameraZ;
				if (r.wasVisible && !visible) go.SendMessage("OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
				r.wasVisible = visible;
			}
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;

		public void Play() { }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	/// <summary>Plays for the clip's length, or until stopped when it loops.</summary>
	public class AudioSource : Behaviour
	{
		private bool playing;
		private float startTime;

		public AudioClip clip;
		public bool loop;

		public bool isPlaying
		{
			get { return playing && (loop || clip == null || Time.time - startTime < clip.length); }
		}

		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}

		public void Pause() { playing = false; }
		public void Stop() { playing = false; }

		/// <summary>A source stops when it or its object is switched off.</summary>
		private void OnDisable() { playing = false; }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		internal bool playing;
		internal float startTime;

		public string name;
		public float speed = 1f;
		public int layer;
		public float length;
		public WrapMode wrapMode;

		public void AddMixingTransform(Transform mix) { }

		/// <summary>A clip runs for its length divided by its speed; a looping one until replaced.</summary>
		internal bool IsRunning
		{
			get
			{
				bool loops = wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong;
				return playing && (loops || speed <= 0 || (Time.time - startTime) * speed < length);
			}
		}
	}

	public class Animation : Behaviour
	{
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				return states.TryGetValue(name, out state) ? state : null;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { name = newName, length = clip.length, wrapMode = clip.wrapMode };
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.IsRunning;
		}

		public void CrossFade(string name, float fadeLength, PlayMode mode) { Launch(name, mode); }

		/// <summary>Plays beside the other clips; a clip that already runs goes on.</summary>
		public void Blend(string name)
		{
			AnimationState state = this[name];
			if (state != null && !state.IsRunning) Begin(state);
		}

		private void Launch(string name, PlayMode mode)
		{
			AnimationState state = this[name];
			if (state == null) return;
			foreach (AnimationState other in states.Values)
			{
				if (other != state && (mode == PlayMode.StopAll || other.layer == state.layer)) other.playing = false;
			}
			if (!state.IsRunning) Begin(state);
		}

		private static void Begin(AnimationState state)
		{
			state.playing = true;
			state.startTime = Time.time;
		}

		internal override Component CloneFor(GameObject owner)
		{
			Animation a = (Animation)base.CloneFor(owner);
			a.states = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> kv in states)
			{
				a.states[kv.Key] = new AnimationState { name = kv.Value.name, speed = kv.Value.speed, layer = kv.Value.layer, length = kv.Value.length, wrapMode = kv.Value.wrapMode };
			}
			return a;
		}
	}
}
