// Stand-in for the Unity engine's built-in components and assets, plain: an orthographic camera and ray casts against
// box and sphere colliders (no physics simulation), audio sources that only keep their state, animators whose
// normalized time runs one unit a second, particle systems, renderers, text meshes and text assets read from Data/.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
		internal virtual bool Hit(Ray ray, out float distance) { distance = 0; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 c = transform.TransformPoint(center), half = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] h = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-6f) { if (Math.Abs(o[i]) > h[i]) return false; continue; }
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			// A ray that starts inside the box hits it at distance 0 in this stub, unlike Unity,
			// whose ray casts do not report a collider the ray starts inside.
			distance = Math.Max(near, 0);
			return near <= far && far >= 0;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 o = ray.origin - transform.TransformPoint(center), d = ray.direction / ray.direction.magnitude;
			float b = o.x * d.x + o.y * d.y + o.z * d.z, c = o.x * o.x + o.y * o.y + o.z * o.z - r * r;
			float disc = b * b - c;
			distance = disc < 0 ? 0 : Math.Max(-b - (float)Math.Sqrt(disc), 0);
			return disc >= 0 && -b + Math.Sqrt(disc) >= 0;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			bool found = false;
			foreach (Collider collider in Engine.LiveComponents(typeof(Collider), false))
			{
				if (!collider.enabled || collider.gameObject.transform.root.gameObject.isAsset || !collider.Hit(ray, out float distance)) continue;
				if (found && distance >= hit.distance) continue;
				found = true;
				hit = new RaycastHit { collider = collider, distance = distance, point = ray.origin + ray.direction * distance };
			}
			return found;
		}
	}

	/// An orthographic camera looking along +z: a screen pixel is 2 * orthographicSize / Screen.height world units.
	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// The camera's rotation is ignored and it is always orthographic in this stub, unlike
			// Unity, which projects through the camera's rotation and projection mode.
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		const float ClipLength = 1f;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		bool playing;
		float startTime;

		public bool isPlaying { get { return playing && (loop || Time.time - startTime < ClipLength); } }

		public void Play() { PlayDelayed(0); }

		public void PlayDelayed(float delay) { playing = true; startTime = Time.time + delay; }

		public void Stop() { playing = false; }
	}

	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
	}

	public class Animator : Behaviour
	{
		RuntimeAnimatorController controller;
		float startTime;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set { controller = value; startTime = Time.time; }
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			// Normalized time here is seconds since the controller was set, as if every state
			// lasted one second, while Unity counts it in lengths of the current state.
			return new AnimatorStateInfo { normalizedTime = Time.time - startTime };
		}
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;

		public void Play() { }

		public void Clear() { }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public static class Resources
	{
		/// Text assets are the files under Data/ beside the program, by path without extension.
		public static T Load<T>(string path) where T : Object
		{
			// Only text assets load in this stub, so any other type gives null, unlike Unity,
			// which loads every asset kind.
			if (typeof(T) != typeof(TextAsset)) return null;
			string dir = Path.Combine(AppContext.BaseDirectory, "Data", Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}

		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.TypedArray(type, Engine.LiveComponents(type, true)); }
	}
}
