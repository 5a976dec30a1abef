/*
 * Base for the scene tests: each test gets a new PlayerScene with its console output captured into
 * log. The constructor resets the static UI flag, runs one frame to wake the scene's scripts, and
 * only then raises the page's ready event, so the bindings exist before a test calls the page.
 * Frame presses the named inputs and runs one player-loop frame. Tests run one at a time because
 * they share static state: the console, the inputs, the player loop and the UI flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Example;
using UnityEngine;
using Xunit;
using YTVR;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>A fresh scene, woken by its first frame, with the page ready and the console captured.</summary>
	public abstract class SceneTest : IDisposable
	{
		protected readonly PlayerScene scene;
		protected readonly YouTubeController controller;
		protected readonly StringWriter log = new StringWriter ();
		readonly TextWriter console = Console.Out;

		protected SceneTest (string apiBaseUrl = "http://localhost:1/")
		{
			// Captured first, so output printed while the scene is built and woken is also in log.
			Console.SetOut (log);
			YouTubeController.uiActive = true;
			scene = new PlayerScene (apiBaseUrl);
			controller = scene.controller;
			Frame ();
			scene.view.Listener.RaiseReadyForBindings (0, "", true);
		}

		protected void Frame (params string[] pressed)
		{
			// Presses are made before the frame runs, so they are seen during that frame.
			foreach (string name in pressed) Input.Press (name);
			PlayerLoop.RunFrame ();
		}

		protected List<string> Events { get { return scene.view.View.events; } }

		/// <summary>
		/// A tolerance of ±0.01 absorbs float rounding in positions, offsets and scales.
		/// </summary>
		protected static void Near (float expected, float actual) { Assert.InRange (actual, expected - 0.01f, expected + 0.01f); }

		protected static void Near (Vector3 expected, Vector3 actual)
		{
			Near (expected.x, actual.x);
			Near (expected.y, actual.y);
			Near (expected.z, actual.z);
		}

		/// <summary>
		/// Restores the console saved at construction.
		/// </summary>
		public virtual void Dispose () { Console.SetOut (console); }
	}
}
