// Plain stand-ins for the outside pieces beside the engine: the Coherent UI HTML view (not rebuilt: it
// keeps the bound calls, records the events sent to the page and the size), the VR runtime's
// renderer, the on-screen keyboard asset's types and the standard assets' cross-platform input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class CoherentUIView : MonoBehaviour
{
	public UIViewListener Listener = new UIViewListener ();
	public UIView View = new UIView ();

	public void Resize (int width, int height) { View.Resize ((uint)width, (uint)height); }
}

public class UIViewListener
{
	public event Action<int, string, bool> ReadyForBindings;

	/// <summary>Host side: the page has loaded.</summary>
	public void RaiseReadyForBindings (int frameId, string path, bool isMainFrame) { ReadyForBindings?.Invoke (frameId, path, isMainFrame); }
}

public class UIView
{
	readonly Dictionary<string, Delegate> bound = new Dictionary<string, Delegate> ();
	public readonly List<string> events = new List<string> ();
	public uint width, height;

	public void BindCall (string name, Delegate handler) { bound [name] = handler; }

	public void TriggerEvent (string name, params object[] args)
	{
		string line = string.Join (" ", new object[] { name }.Concat (args).Select (a => Convert.ToString (a, CultureInfo.InvariantCulture)));
		events.Add (line);
		Console.WriteLine ("[page] " + line);
	}

	public void Resize (uint width, uint height)
	{
		this.width = width;
		this.height = height;
	}

	/// <summary>Host side: the page calls a bound name; text arguments take the handler's types,
	/// and a string[] parameter takes the rest.</summary>
	public void Call (string name, params object[] args)
	{
		Delegate handler = bound [name];
		var ps = handler.Method.GetParameters ();
		object[] values = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++) {
			Type t = ps [i].ParameterType;
			values [i] = t == typeof(string[]) ? args.Skip (i).Select (a => a.ToString ()).ToArray ()
				: args [i] is string s && t != typeof(string) ? Convert.ChangeType (s, t, CultureInfo.InvariantCulture) : args [i];
		}
		handler.DynamicInvoke (values);
	}
}

public class SteamVR_Render : MonoBehaviour
{
	public LayerMask leftMask;
	public LayerMask rightMask;
}

namespace HeathenEngineering.OSK.v2
{
	public class OnScreenKeyboard
	{
	}

	public class OnScreenKeyboardArguments
	{
	}
}

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis (string name) { return Input.GetAxis (name); }
	}
}
