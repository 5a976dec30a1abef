// Stand-in for the rest of the Unity engine that the scripts call: camera, physics, input, time,
// application, log, resources, rendering assets, WWW and JsonUtility. The host feeds the input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float aspect = 16f / 9f;

		float HalfHeight (float depth) { return depth * (float)Math.Tan (fieldOfView * Math.PI / 360.0); }

		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			Vector3 p = transform.InverseTransformPoint (position);
			float h = HalfHeight (p.z);
			return new Vector3 (0.5f + p.x / (2 * h * aspect), 0.5f + p.y / (2 * h), p.z);
		}

		public Vector3 ViewportToWorldPoint (Vector3 position)
		{
			float h = HalfHeight (position.z);
			return transform.TransformPoint (new Vector3 ((position.x - 0.5f) * 2 * h * aspect, (position.y - 0.5f) * 2 * h, position.z));
		}
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int (LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask (int value) { return new LayerMask { value = value }; }
	}

	public static class Physics
	{
		/// <summary>The nearest active box collider on a layer in the mask.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			// Only BoxColliders are tested, and a ray starting inside a box hits it at distance 0.
			// Unity tests every collider type and skips colliders that contain the ray's origin.
			foreach (GameObject go in PlayerLoop.scene.Where (g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)) {
				foreach (BoxCollider box in go.components.OfType<BoxCollider> ()) {
					Vector3 o = go.transform.InverseTransformPoint (ray.origin);
					Vector3 d = go.transform.InverseTransformPoint (ray.origin + ray.direction) - o;
					o = o - box.center;
					float near = 0, far = maxDistance;
					if (Slab (o.x, d.x, box.size.x / 2, ref near, ref far) && Slab (o.y, d.y, box.size.y / 2, ref near, ref far)
					    && Slab (o.z, d.z, box.size.z / 2, ref near, ref far) && (!found || near < hitInfo.distance)) {
						hitInfo = new RaycastHit { collider = box, point = ray.GetPoint (near), distance = near };
						found = true;
					}
				}
			}
			return found;
		}

		static bool Slab (float origin, float direction, float half, ref float near, ref float far)
		{
			if (Math.Abs (direction) < 1e-8f) return origin >= -half && origin <= half;
			float t1 = (-half - origin) / direction, t2 = (half - origin) / direction;
			near = Math.Max (near, Math.Min (t1, t2));
			far = Math.Min (far, Math.Max (t1, t2));
			return near <= far;
		}
	}

	public enum KeyCode
	{
		Return,
		Joystick1Button0,
		Joystick1Button1,
		Joystick1Button2,
		Joystick1Button3,
		Joystick1Button4
	}

	/// <summary>The host sets each frame's input before the frame; it is cleared after it.</summary>
	public static class Input
	{
		static readonly HashSet<string> pressed = new HashSet<string> (StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();

		/// <summary>A button or key that goes down and up in this frame.</summary>
		public static void Press (string name) { pressed.Add (name); }

		public static void SetAxis (string name, float value) { axes [name] = value; }

		internal static void Clear ()
		{
			pressed.Clear ();
			axes.Clear ();
		}

		public static bool GetButtonDown (string buttonName) { return pressed.Contains (buttonName); }

		/// <summary>
		/// A press counts as both down and up in one frame here; Unity reports the up in the frame
		/// the button is released.
		/// </summary>
		public static bool GetButtonUp (string buttonName) { return pressed.Contains (buttonName); }

		public static bool GetKeyDown (string name) { return pressed.Contains (name); }

		public static bool GetKeyDown (KeyCode key) { return pressed.Contains (key.ToString ()); }

		/// <summary>
		/// An axis that was never set reads 0 here, while Unity throws for an axis not defined in
		/// its input settings.
		/// </summary>
		public static float GetAxis (string axisName) { return axes.TryGetValue (axisName, out float v) ? v : 0; }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed for every frame, whereas Unity measures the time since the last frame.
		/// </summary>
		public static float deltaTime = 1f / 60f;
	}

	public static class Application
	{
		public static event Action quitting;

		public static void Quit () { quitting?.Invoke (); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }

		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();

		/// <summary>Host side: the prefab leaves the scene and takes no part in frames.</summary>
		public static void Add (string path, GameObject prefab)
		{
			prefabs [path] = prefab;
			var parts = new List<Transform> { prefab.transform };
			for (int i = 0; i < parts.Count; i++) {
				PlayerLoop.scene.Remove (parts [i].gameObject);
				parts.AddRange (parts [i].children);
			}
		}

		public static Object Load (string path) { return prefabs.TryGetValue (path, out GameObject p) ? p : null; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here; Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find (string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2 (1, 1);

		/// <summary>
		/// The shader argument is ignored here, unlike Unity, where the material uses it.
		/// </summary>
		public Material (Shader shader) { }

		public void CopyPropertiesFromMaterial (Material mat)
		{
			mainTextureOffset = mat.mainTextureOffset;
			mainTextureScale = mat.mainTextureScale;
		}
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Takes the size from a PNG's header; false for anything else.</summary>
		public bool LoadImage (byte[] data)
		{
			byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data == null || data.Length < 24 || !data.Take (8).SequenceEqual (signature)) return false;
			width = data [16] << 24 | data [17] << 16 | data [18] << 8 | data [19];
			height = data [20] << 24 | data [21] << 16 | data [22] << 8 | data [23];
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		/// <summary>
		/// rect and pivot are ignored here; Unity cuts the sprite from the texture by rect and
		/// places its origin at pivot.
		/// </summary>
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
	}

	public class Canvas : Behaviour
	{
	}

	/// <summary>A real HTTP GET; the coroutine that yields it resumes the next frame, when the
	/// properties wait for the answer.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient ();
		readonly Task<(byte[] bytes, string error)> answer;

		public WWW (string url) { answer = Get (url); }

		static async Task<(byte[], string)> Get (string url)
		{
			try {
				using (HttpResponseMessage response = await client.GetAsync (url)) {
					byte[] body = await response.Content.ReadAsByteArrayAsync ();
					return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
				}
			} catch (Exception e) {
				return (new byte[0], e.Message);
			}
		}

		public byte[] bytes { get { return answer.Result.bytes; } }
		public string text { get { return Encoding.UTF8.GetString (bytes); } }
		public string error { get { return answer.Result.error; } }

		/// <summary>The answer is read whole, so there is nothing left to release.</summary>
		public void Dispose () { }
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static T FromJson<T> (string json) { return JsonSerializer.Deserialize<T> (json, options); }
	}
}
