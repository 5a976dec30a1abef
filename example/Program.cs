// The start: builds the scene, points YouTubeSearch at the Data API URL given as the argument, and runs
// the player loop one frame per line of standard input until the input ends or Escape quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using YTVR;

namespace Example
{
	public static class Program
	{
		public static void Main (string[] args)
		{
			// The optional first argument is the Data API base URL; without one, requests go to a
			// local server on port 8089.
			var scene = new PlayerScene (args.Length > 0 ? args [0] : "http://127.0.0.1:8089/");
			bool quit = false;
			// The stub's Application.Quit raises quitting at once. The current frame still runs
			// and prints its status, and the loop stops before reading another line.
			Action onQuit = () => quit = true;
			Application.quitting += onQuit;
			string line;
			// Each input line is one frame. For "type cats; press Fire1" the items are trimmed and
			// empty ones dropped. The stable OrderBy puts "press Fire1" (key 0) ahead of "type
			// cats" (key 1) and keeps the order within each group.
			while (!quit && (line = Console.ReadLine ()) != null) {
				// The frame's input goes first, then the UI items.
				foreach (string item in line.Split (';').Select (i => i.Trim ()).Where (i => i != "")
				         .OrderBy (i => i.StartsWith ("press ") || i.StartsWith ("axis ") ? 0 : 1)) {
					// A failing item is logged and the rest of the frame still runs. Reflection
					// wraps the called method's error, which is why the inner exception's message
					// is preferred.
					try {
						Apply (scene, item);
					} catch (Exception e) {
						Debug.LogError (item + ": " + (e.InnerException ?? e).Message);
					}
				}
				// RunFrame reads the input set above and then clears it, so a press or axis value
				// lasts exactly one frame.
				PlayerLoop.RunFrame ();
				Console.WriteLine (Status (scene));
			}
			Application.quitting -= onQuit;
		}

		/// <summary>
		/// Splits the item at its first space into a verb and the rest; words is the rest split on
		/// spaces, for verbs that take several arguments.
		/// </summary>
		static void Apply (PlayerScene scene, string item)
		{
			string[] parts = item.Split (' ', 2);
			string rest = parts.Length > 1 ? parts [1] : "";
			string[] words = rest.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			switch (parts [0]) {
			case "press":
				Input.Press (rest);
				break;
			case "axis":
				// Splitting at the last '=' lets an axis name contain '=': "axis Horizontal=-0.5"
				// sets Horizontal to -0.5 using invariant culture. With no '=', eq is -1,
				// Substring throws, and the caller logs the error.
				int eq = rest.LastIndexOf ('=');
				Input.SetAxis (rest.Substring (0, eq), float.Parse (rest.Substring (eq + 1), CultureInfo.InvariantCulture));
				break;
			case "type":
				// The text is set first, then onEndEdit is raised by hand as a finished edit would
				// be, so its listeners receive the typed text.
				scene.searchPanel.searchField.text = rest;
				scene.searchPanel.searchField.onEndEdit.Invoke (rest);
				break;
			case "call":
				// For "call T.M a b", T is found by simple name in the YTVR assembly and M by
				// name. Each parameter takes the matching word, converted with invariant culture,
				// or its declared default once the words run out. M runs on the first active
				// component of type T.
				string[] target = words [0].Split ('.');
				Type type = typeof(YouTubeController).Assembly.GetTypes ().First (t => t.Name == target [0]);
				var method = type.GetMethod (target [1]);
				object[] values = method.GetParameters ().Select ((p, i) => i + 1 < words.Length
					? Convert.ChangeType (words [i + 1], p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray ();
				method.Invoke (UnityEngine.Object.FindObjectOfType (type), values);
				break;
			case "click":
				// "click N" is 1-based: "click 1" invokes the Button on the first child under the
				// results content.
				scene.searchPanel.contentObj.transform.Cast<Transform> ().ElementAt (int.Parse (rest) - 1).GetComponent<Button> ().onClick.Invoke ();
				break;
			case "page":
				// "page ready" raises the view's ready-for-bindings event. Any other "page name
				// args" passes the name and the remaining words, as strings, to View.Call.
				if (rest == "ready") scene.view.Listener.RaiseReadyForBindings (0, "", true);
				else scene.view.View.Call (words [0], words.Skip (1).ToArray<object> ());
				break;
			case "ui":
				float distance = float.Parse (rest, CultureInfo.InvariantCulture);
				// "ui D" reports a UI hit D units away on the controls panel; "ui 0" reports a
				// result with no game object.
				scene.cursor.SetDistanceToUIObj (new RaycastResult { gameObject = distance == 0 ? null : scene.controller.controlsPanel, distance = distance });
				break;
			default:
				throw new ArgumentException ("unknown item");
			}
		}

		/// <summary>
		/// RunFrame has already advanced frameCount, so the first status line reads frame 1. Panels
		/// are listed by name only while active in the hierarchy. A missing video or empty text
		/// prints "-".
		/// </summary>
		static string Status (PlayerScene scene)
		{
			YouTubeController c = scene.controller;
			string panels = string.Join (",", new[] { c.controlsPanel, c.sliderPanel, c.searchPanel, c.qualityPanel, c.stereoscopyPanel, c.keyboardObj }
				.Where (p => p.activeInHierarchy).Select (p => p.name));
			string state = (c.isPaused ? "paused" : "playing") + (c.isMuted ? " muted" : "") + (c.isLooping ? " looping" : "") + (c.isExtraWide ? " extra-wide" : "");
			return string.Format (CultureInfo.InvariantCulture,
				"frame {0} | panels {1} | video {2} {3} | time {4} | slider {5:F2} loaded {6:F2} | {7} | res {8} | stereo {9} | {10} | {11} entries {12} | cursor {13} {14} hit {15} | yaw {16:F1}",
				PlayerLoop.frameCount, panels, c.currentVideo?.id ?? "-", c.currentVideo?.duration, c.timeText.text ?? "-",
				c.seekerSlider.value, c.amountLoadedObj.transform.localScale.x, state, c.currentResolution, c.stereoMode, c.is360 ? "360" : "flat",
				scene.searchPanel.currentScreenTextObj.GetComponent<Text> ().text ?? "-", scene.searchPanel.contentObj.transform.Cast<Transform> ().Count (),
				scene.cursor.transform.position, scene.cursor.isCentered ? "centred" : "free", scene.cursor.hitObject ? scene.cursor.hitObject.name : "-",
				scene.player.transform.rotation.eulerAngles.y);
		}
	}
}
