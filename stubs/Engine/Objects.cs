// Stand-in for the Unity engine's object model and player loop: objects, components, transforms,
// coroutines and deferred destroys, run one frame per PlayerLoop.RunFrame call from the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof(T)); }

		public static Object FindObjectOfType (Type type)
		{
			foreach (GameObject go in PlayerLoop.scene)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType (c)) return c;
			return null;
		}

		/// <summary>Copies a GameObject with its children and components; fields that point inside the
		/// original point at the copies. The copy wakes at once.</summary>
		public static Object Instantiate (Object original)
		{
			var map = new Dictionary<Object, Object> ();
			// Only GameObjects can be copied here; Unity's Instantiate also copies a component
			// along with its object and returns the copied component.
			GameObject copy = Copy ((GameObject)original, null, map);
			foreach (var pair in map) {
				if (!(pair.Key is Component)) continue;
				foreach (FieldInfo f in pair.Key.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
					// Only public writable fields are copied here; Unity also copies private
					// fields marked SerializeField.
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					object value = f.GetValue (pair.Key);
					if (value is Object o && map.TryGetValue (o, out Object inside)) value = inside;
					f.SetValue (pair.Value, value);
				}
			}
			if (PlayerLoop.awake) PlayerLoop.Wake (copy);
			return copy;
		}

		static GameObject Copy (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject (parent ? source.name : source.name + "(Clone)", source.transform.GetType ()) { layer = source.layer };
			go.activeSelf = source.activeSelf;
			go.transform.SetParent (parent, false);
			map [source] = go;
			map [source.transform] = go.transform;
			foreach (Component c in source.components)
				if (!(c is Transform)) map [c] = go.Attach (c.GetType ());
			foreach (Transform child in source.transform)
				Copy (child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>Done at the end of the frame.</summary>
		public static void Destroy (Object obj) { PlayerLoop.destroyQueue.Add (obj); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; } = true;
		public int layer;

		public GameObject (string name, params Type[] componentTypes)
		{
			this.name = name;
			transform = (Transform)Attach (componentTypes.FirstOrDefault (t => typeof(Transform).IsAssignableFrom (t)) ?? typeof(Transform));
			PlayerLoop.scene.Add (this);
			foreach (Type t in componentTypes)
				if (!typeof(Transform).IsAssignableFrom (t)) AddComponent (t);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			if (value == activeSelf) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (PlayerLoop.awake && was != activeInHierarchy && PlayerLoop.scene.Contains (this)) {
				if (value) PlayerLoop.Wake (this);
				else PlayerLoop.Disable (this);
			}
		}

		internal Component Attach (Type type)
		{
			var c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public Component AddComponent (Type type)
		{
			Component c = Attach (type);
			// Before the first RunFrame after NewScene, Awake and OnEnable wait for that frame,
			// whereas Unity calls them from AddComponent on an active object.
			if (PlayerLoop.awake && activeInHierarchy && PlayerLoop.scene.Contains (this)) PlayerLoop.Wake (c);
			return c;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine) { PlayerLoop.Start (this, routine, null); }

		public void StartCoroutine (string methodName)
		{
			MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			PlayerLoop.Start (this, (IEnumerator)m.Invoke (this, null), methodName);
		}

		public void StopCoroutine (string methodName)
		{
			PlayerLoop.coroutines.RemoveAll (r => r.owner == this && r.name == methodName);
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform> ();
		public Transform parent { get; private set; }

		public Vector3 position {
			get { return parent ? parent.TransformPoint (localPosition) : localPosition; }
			set { localPosition = parent ? parent.InverseTransformPoint (value) : value; }
		}

		public Quaternion rotation {
			get { return parent ? parent.rotation * localRotation : localRotation; }
			set { localRotation = parent ? Quaternion.Inverse (parent.rotation) * value : value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint (Vector3 point)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale (localScale, point);
			return parent ? parent.TransformPoint (p) : p;
		}

		public Vector3 InverseTransformPoint (Vector3 point)
		{
			Vector3 p = Quaternion.Inverse (localRotation) * ((parent ? parent.InverseTransformPoint (point) : point) - localPosition);
			return new Vector3 (p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public void LookAt (Transform target) { rotation = Quaternion.LookRotation (target.position - position); }

		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parent) parent.children.Remove (this);
			parent = newParent;
			if (newParent) newParent.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
		}

		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;
	}

	/// <summary>The host's side of the engine: a scene load and one frame per call.</summary>
	public static class PlayerLoop
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public int frame;
		}

		internal static readonly List<GameObject> scene = new List<GameObject> ();
		internal static readonly List<Routine> coroutines = new List<Routine> ();
		internal static readonly List<Object> destroyQueue = new List<Object> ();
		internal static bool awake;
		public static int frameCount { get; private set; }

		/// <summary>Drops the previous scene; objects made after this wake at the next frame.</summary>
		public static void NewScene ()
		{
			scene.Clear ();
			coroutines.Clear ();
			destroyQueue.Clear ();
			Resources.prefabs.Clear ();
			Input.Clear ();
			awake = false;
			frameCount = 0;
		}

		public static void RunFrame ()
		{
			// Each frame runs Start, Update, coroutine steps and destroys. LateUpdate,
			// FixedUpdate, and the OnDisable and OnDestroy calls on destroy never run here, though
			// Unity calls them.
			if (!awake) {
				awake = true;
				foreach (GameObject go in scene.ToArray ())
					if (go.transform.parent == null) Wake (go);
			}
			foreach (MonoBehaviour b in Live ()) {
				if (!b.started) {
					b.started = true;
					Call (b, "Start");
				}
			}
			foreach (MonoBehaviour b in Live ())
				if (b.started && b.enabled && b.gameObject.activeInHierarchy) Call (b, "Update");
			foreach (Routine r in coroutines.ToArray ()) {
				if (r.frame >= frameCount || !coroutines.Contains (r)) continue;
				if (r.owner && r.owner.gameObject.activeInHierarchy) Step (r);
				else coroutines.Remove (r);
			}
			foreach (Object o in destroyQueue.ToArray ()) Remove (o);
			destroyQueue.Clear ();
			Input.Clear ();
			frameCount++;
		}

		static List<MonoBehaviour> Live ()
		{
			return scene.Where (go => go.activeInHierarchy).SelectMany (go => go.components.OfType<MonoBehaviour> ())
				.Where (b => b.enabled && b.awoken).ToList ();
		}

		internal static void Wake (GameObject go)
		{
			if (!go.activeSelf) return;
			foreach (Component c in go.components.ToArray ()) Wake (c);
			foreach (Transform child in go.transform) Wake (child.gameObject);
		}

		internal static void Wake (Component c)
		{
			if (!(c is MonoBehaviour b)) return;
			if (!b.awoken) {
				b.awoken = true;
				Call (b, "Awake");
			}
			if (b.enabled) Call (b, "OnEnable");
		}

		internal static void Disable (GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour> ().ToArray ())
				if (b.awoken && b.enabled) Call (b, "OnDisable");
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) Disable (child.gameObject);
		}

		static void Remove (Object o)
		{
			o.destroyed = true;
			if (o is Component c) {
				c.gameObject.components.Remove (c);
				return;
			}
			var go = (GameObject)o;
			go.transform.SetParent (null, false);
			foreach (Transform child in go.transform) Remove (child.gameObject);
			foreach (Component part in go.components) part.destroyed = true;
			scene.Remove (go);
		}

		internal static void Start (MonoBehaviour owner, IEnumerator body, string name)
		{
			var r = new Routine { owner = owner, body = body, name = name, frame = frameCount };
			coroutines.Add (r);
			Step (r);
		}

		static void Step (Routine r)
		{
			r.frame = frameCount;
			bool more = false;
			try {
				// Whatever a routine yields, it resumes on the next frame here; Unity honours
				// yields such as WaitForSeconds or a nested coroutine.
				more = r.body.MoveNext ();
			} catch (Exception e) {
				Debug.LogError (e);
			}
			if (!more) coroutines.Remove (r);
		}

		static void Call (MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			try {
				m?.Invoke (b, null);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException);
			}
		}
	}
}
