// Stand-in for Unity's UI, events and event system: the fields and calls the scripts use. Nothing is
// drawn; the host raises clicks and edits through onClick and onEndEdit.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public delegate void UnityAction<T0> (T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call) { listeners.Add (call); }

		public void Invoke () { foreach (UnityAction l in listeners.ToArray ()) l (); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>> ();

		public void AddListener (UnityAction<T0> call) { listeners.Add (call); }

		public void Invoke (T0 arg0) { foreach (UnityAction<T0> l in listeners.ToArray ()) l (arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class Slider : MonoBehaviour
	{
		public float value;
	}

	public class Button : MonoBehaviour
	{
		// Listeners added at run time belong to this button alone, so a copy starts with none.
		[NonSerialized] public UnityEvent onClick = new UnityEvent ();
		public bool interactable = true;
	}

	public class InputField : MonoBehaviour
	{
		public string text = "";
		[NonSerialized] public UnityEvent<string> onEndEdit = new UnityEvent<string> ();
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }
		GameObject selected;

		void OnEnable () { current = this; }

		public void SetSelectedGameObject (GameObject selected) { this.selected = selected; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public float distance;
	}
}

namespace UnityEngine.Rendering
{
	// The scripts only name this namespace; a namespace exists for a referencing assembly through a type.
	internal class Placeholder
	{
	}
}
