/*
 * Drives the controller through single frames and direct calls on a scene woken by SceneTest. Each
 * test then checks what reached the page, as the recorded event text, the view size, panels,
 * sprites, materials and transforms. Page callbacks such as UpdateTime or PlaybackEnded are
 * simulated with View.Call, which converts the arguments to the bound handler's parameter types.
 */
using System;
using UnityEngine;
using Xunit;
using YTVR;

namespace Tests
{
	public class PlayerJobTests : SceneTest
	{
		/// <summary>
		/// Gives the controller a video of the given length, then reports the played seconds as the
		/// page would, so seek and progress have a duration to work from.
		/// </summary>
		void Video (double seconds, float played)
		{
			controller.currentVideo = new YouTubeVideo { id = "v", duration = TimeSpan.FromSeconds (seconds) };
			scene.view.View.Call ("UpdateTime", played);
		}

		/// <summary>
		/// Only the yaw is set, so the player faces +x at 90 and -z at 180.
		/// </summary>
		void Turn (float yaw) { scene.player.transform.rotation = Quaternion.Euler (new Vector3 (0, yaw, 0)); }

		[Fact]
		public void J1_Fire2HidesAndShowsTheUI ()
		{
			Frame ("Fire2");
			Assert.False (YouTubeController.uiActive);
			Assert.False (controller.controlsPanel.activeSelf);
			Assert.False (controller.youTubeCursor.activeSelf);
			Frame ("Fire2");
			Assert.True (YouTubeController.uiActive);
			Assert.True (controller.searchPanel.activeSelf && controller.sliderPanel.activeSelf && controller.youTubeCursor.activeSelf);
			// A second scene takes over the static UI flag. Its controller is not woken until the
			// next frame, so setting startUIActive first makes that wake hide the UI.
			var hidden = new Example.PlayerScene ("http://localhost:1/").controller;
			hidden.startUIActive = false;
			Frame ();
			Assert.False (YouTubeController.uiActive || hidden.controlsPanel.activeSelf);
			Frame ("Fire2");
			Assert.True (YouTubeController.uiActive && hidden.controlsPanel.activeSelf);
		}

		[Fact]
		public void J2_RecenterPlacesUIAndScreenInFront ()
		{
			// Facing +x, recentering puts the container 5 units ahead and the flat screen 10 ahead
			// at height 1.
			Turn (90);
			Frame ("Recenter");
			Near (new Vector3 (5, 0, 0), controller.container.transform.position);
			Near (new Vector3 (1, 0, 0), controller.container.transform.forward);
			Near (new Vector3 (10, 1, 0), scene.flatScreen.transform.position);
			Turn (180);
			// Hiding and showing the UI with Fire2 places it again in front of the current facing,
			// here 5 units along -z.
			Frame ("Fire2");
			Frame ("Fire2");
			Near (new Vector3 (0, 0, -5), controller.container.transform.position);
		}

		[Fact]
		public void J3_OnePanelAtATime ()
		{
			// Opening the keyboard first checks that opening another panel closes both the search
			// panel and the keyboard.
			controller.SetInputFieldActive ();
			controller.ToggleQualityPanel ();
			Assert.True (controller.qualityPanel.activeSelf);
			Assert.False (controller.searchPanel.activeSelf || controller.keyboardObj.activeSelf);
			controller.ToggleSterescopyPanel ();
			Assert.True (controller.stereoscopyPanel.activeSelf);
			Assert.False (controller.qualityPanel.activeSelf);
			controller.ToggleSearchPanel ();
			Assert.True (controller.searchPanel.activeSelf);
			Assert.False (controller.stereoscopyPanel.activeSelf);
			// The quality view replaces the controls; returning brings back the controls with the
			// search panel, not the quality panel.
			controller.ClickQuality ();
			Assert.False (controller.controlsPanel.activeSelf);
			controller.ClickReturnToControls ();
			Assert.True (controller.controlsPanel.activeSelf && controller.searchPanel.activeSelf);
			Assert.False (controller.qualityPanel.activeSelf);
		}

		[Fact]
		public void J4_PlayPause ()
		{
			// The first space pauses and shows the play sprite, which shows that playback counts
			// as running from the start.
			Frame ("space");
			Assert.Equal ("PauseVideo", Events [^1]);
			Assert.Same (controller.playSprite, controller.playButtonImage.sprite);
			controller.PlayToggle ();
			Assert.Equal ("PlayVideo", Events [^1]);
			Assert.Same (controller.pauseSprite, controller.playButtonImage.sprite);
		}

		[Fact]
		public void J5_Seek ()
		{
			Video (300, 100);
			// Seeks step 5 s from the last reported time, not from the previous seek: 100 + 5 =
			// 105, then 100 − 5 = 95, and a slider at 0.25 of 300 s gives 75.
			Frame ("right");
			Assert.Equal ("SeekTime 105", Events [^1]);
			Frame ("left");
			Assert.Equal ("SeekTime 95", Events [^1]);
			controller.seekerSlider.value = 0.25f;
			controller.MouseUpSeekerSlider ();
			Assert.Equal ("SeekTime 75", Events [^1]);
		}

		[Fact]
		public void SeekClampsAtBothEnds ()
		{
			Video (300, 3.7f);
			// 3.7 − 5 clamps to 0, and 298 + 5 = 303 clamps to 299, one second short of the 300 s
			// end.
			Frame ("left");
			Assert.Equal ("SeekTime 0", Events [^1]);
			scene.view.View.Call ("UpdateTime", 298f);
			Frame ("right");
			Assert.Equal ("SeekTime 299", Events [^1]);
		}

		[Fact]
		public void J6_Mute ()
		{
			controller.MuteToggle ();
			Assert.Equal ("Mute", Events [^1]);
			Assert.Same (controller.mutedSprite, controller.muteButtonImage.sprite);
			controller.MuteToggle ();
			Assert.Equal ("UnMute", Events [^1]);
			Assert.Same (controller.unMutedSprite, controller.muteButtonImage.sprite);
		}

		[Fact]
		public void J7_LoopRestartsOnlyWhenLooping ()
		{
			// Without looping, an ended video sends no PlayVideo; after LoopToggle the same
			// callback restarts playback.
			scene.view.View.Call ("PlaybackEnded");
			Assert.DoesNotContain ("PlayVideo", Events);
			controller.LoopToggle ();
			Assert.Same (controller.loopOnSprite, controller.loopButtonImage.sprite);
			scene.view.View.Call ("PlaybackEnded");
			Assert.Equal ("PlayVideo", Events [^1]);
		}

		[Fact]
		public void J8_ProgressDisplay ()
		{
			// 75 / 300 puts the slider at 0.25 and the loaded bar's x scale follows the loaded
			// fraction; the text is mm:ss below an hour and h:mm:ss once the duration reaches 3900
			// s (1:05:00), for both times.
			Video (300, 75);
			scene.view.View.Call ("UpdatePercentLoaded", 0.5f);
			Near (0.25f, controller.seekerSlider.value);
			Assert.Equal ("01:15/05:00", controller.timeText.text);
			Near (0.5f, controller.amountLoadedObj.transform.localScale.x);
			Video (3900, 75);
			Assert.Equal ("0:01:15/1:05:00", controller.timeText.text);
		}

		[Fact]
		public void J9_Quality ()
		{
			// Up-down followed by one swap gives UnderOver; at 720 the extra-wide view is 1280
			// wide and half that, 640, high.
			controller.StereoscopicUpDown ();
			controller.SwapEyes ();
			controller.SetQuality ("720");
			Assert.Equal ("SetQuality 1280 640 hd720", Events [^1]);
			Assert.Equal ((1280u, 640u), (scene.view.View.width, scene.view.View.height));
			Assert.Equal (YouTubeController.StereoMode.UnderOver, controller.stereoMode);
			Near (0.5f, controller.rightEyeRenderer.material.mainTextureOffset.y);
			// The quality-level list is sent with two and then one argument; the string[]
			// parameter takes all of them either way.
			scene.view.View.Call ("SetAvailableQualityLevels", "highres", "hd1080");
			scene.view.View.Call ("SetAvailableQualityLevels", "highres");
			scene.view.View.Call ("QualityLevelChanged", "hd720");
			Assert.Equal ("hd720", scene.quality.currentQualityText.text);
		}

		[Fact]
		public void UnknownResolutionLogsAndSendsHd1080AndUnparsableKeeps1080 ()
		{
			// A resolution not in the table is logged, with the message spelled as shown, and
			// sends hd1080. Text that does not parse keeps the 1080 size of 1920 × 960.
			controller.SetQuality ("1000");
			Assert.Contains ("Problem setting qualiy", log.ToString ());
			Assert.EndsWith (" hd1080", Events [^1]);
			controller.SetQuality ("abc");
			Assert.Equal ("SetQuality 1920 960 hd1080", Events [^1]);
			Assert.Equal ((1920u, 960u), (scene.view.View.width, scene.view.View.height));
		}

		[Fact]
		public void J10_AspectRatio ()
		{
			// At 1080, leaving extra-wide sets the height to 1080 (16:9) and the wide sprite;
			// switching back sets 960, half of 1920.
			controller.SetQuality ("1080");
			controller.ToggleAspectRatio ();
			Assert.False (controller.isExtraWide);
			Assert.Equal ("SetHeight 1080", Events [^1]);
			Assert.Equal (1080u, scene.view.View.height);
			Assert.Same (controller.wideSprite, controller.aspectButtonImage.sprite);
			controller.ToggleAspectRatio ();
			Assert.Equal ("SetHeight 960", Events [^1]);
			Assert.Same (controller.normalSprite, controller.aspectButtonImage.sprite);
		}

		[Fact]
		public void J11_FlatOr360 ()
		{
			// The button text names the screen the next toggle would switch to.
			controller.ScreenToggle ();
			Assert.True (scene.sphereScreen.activeSelf);
			Assert.False (scene.flatScreen.activeSelf);
			Assert.Equal ("Set Flat", controller.screenBtnText.text);
			controller.ScreenToggle ();
			Assert.True (scene.flatScreen.activeSelf);
			Assert.False (scene.sphereScreen.activeSelf);
			Assert.Equal ("Set Sphere", controller.screenBtnText.text);
		}

		[Fact]
		public void J12_Stereoscopic ()
		{
			// By default the right eye samples the lower half of the texture and the main screen
			// the upper half; the eye masks are copied to the VR renderer.
			controller.ToggleStereoscopic ();
			Material right = controller.rightEyeRenderer.material, main = controller.mainScreenRenderer.material;
			Assert.Equal ((0f, 0f, 1f, 0.5f), (right.mainTextureOffset.x, right.mainTextureOffset.y, right.mainTextureScale.x, right.mainTextureScale.y));
			Assert.Equal ((0f, 0.5f, 1f, 0.5f), (main.mainTextureOffset.x, main.mainTextureOffset.y, main.mainTextureScale.x, main.mainTextureScale.y));
			Assert.Equal (controller.leftEyeMask.value, controller.steamRenderer.leftMask.value);
			Assert.Equal (controller.rightEyeMask.value, controller.steamRenderer.rightMask.value);
			Assert.True (controller.rightEyeRenderer.enabled && controller.swapEyesBtn.interactable);
			// Left-right splits on x instead: the right eye takes the right half (offset 0.5,
			// scale 0.5) and the main screen the left.
			controller.StereoscopicLeftRight ();
			right = controller.rightEyeRenderer.material;
			Assert.Equal ((0.5f, 0f, 0.5f, 1f), (right.mainTextureOffset.x, right.mainTextureOffset.y, right.mainTextureScale.x, right.mainTextureScale.y));
			Assert.Equal ((0f, 0.5f), (main.mainTextureOffset.x, main.mainTextureScale.x));
			// Turning stereo off restores the full texture, disables the right eye and the swap
			// button, and sets both masks to all bits: ~0 is only left after the AND if both are
			// all ones.
			controller.ToggleStereoscopic ();
			Assert.Equal ((0f, 0f, 1f, 1f), (main.mainTextureOffset.x, main.mainTextureOffset.y, main.mainTextureScale.x, main.mainTextureScale.y));
			Assert.False (controller.rightEyeRenderer.enabled || controller.swapEyesBtn.interactable);
			Assert.Equal (~0, controller.steamRenderer.leftMask.value & controller.steamRenderer.rightMask.value);
		}

		[Fact]
		public void SwapEyesCycles ()
		{
			controller.StereoscopicLeftRight ();
			// Each swap flips between the two orders of the current layout, moving the 0.5 offset
			// between the right eye and the screen material.
			controller.SwapEyes ();
			Assert.Equal (YouTubeController.StereoMode.SBSRL, controller.stereoMode);
			Assert.Equal ((0f, 0.5f), (controller.rightEyeRenderer.material.mainTextureOffset.x, controller.coherentMaterial.mainTextureOffset.x));
			controller.SwapEyes ();
			Assert.Equal (YouTubeController.StereoMode.SBS, controller.stereoMode);
			Assert.Equal ((0.5f, 0f), (controller.rightEyeRenderer.material.mainTextureOffset.x, controller.coherentMaterial.mainTextureOffset.x));
			controller.StereoscopicUpDown ();
			controller.SwapEyes ();
			Assert.Equal ((0.5f, 0f), (controller.rightEyeRenderer.material.mainTextureOffset.y, controller.coherentMaterial.mainTextureOffset.y));
			controller.SwapEyes ();
			Assert.Equal (YouTubeController.StereoMode.OverUnder, controller.stereoMode);
			Assert.Equal ((0f, 0.5f), (controller.rightEyeRenderer.material.mainTextureOffset.y, controller.coherentMaterial.mainTextureOffset.y));
		}

		[Fact]
		public void J16_CursorStopsOnScreenAndUIAndTurnsAtTheEdge ()
		{
			// With the cursor centred, the ray stops just in front of the flat screen at z 10, at
			// eye height 1.
			Frame ("Recenter", "Joystick1Button0");
			Frame ();
			Assert.Same (scene.flatScreen, scene.cursor.hitObject);
			Assert.InRange (scene.cursor.transform.position.z, 9.9f, 10f);
			Near (1, scene.cursor.transform.position.y);
			// A UI hit at 2.5 brings the cursor to that distance and scales it to distance / 12,
			// here about 0.21.
			scene.cursor.SetDistanceToUIObj (new UnityEngine.EventSystems.RaycastResult { gameObject = controller.controlsPanel, distance = 2.5f });
			Frame ();
			Near (new Vector3 (0, 1, 2.5f), scene.cursor.transform.position);
			Near (2.5f / 12, scene.cursor.transform.localScale.x);
			// The alternate mouse axis frees the cursor; three frames of large mouse movement push
			// it to the edge, which turns the player by a yaw between 0.1 and 60 degrees.
			Input.SetAxis ("MouseXAlt", 1);
			Frame ();
			for (int i = 0; i < 3; i++) {
				Input.SetAxis ("Mouse X", 20);
				Frame ();
			}
			Assert.False (scene.cursor.isCentered);
			Assert.InRange (scene.player.transform.rotation.eulerAngles.y, 0.1f, 60f);
		}

		[Fact]
		public void J17_GamepadCentresAndMouseFrees ()
		{
			// A gamepad axis centres the cursor, mouse input frees it, and Joystick1Button3
			// centres it again.
			Input.SetAxis ("Desktop_Left_X_Axis", 0.5f);
			Frame ();
			Assert.True (scene.cursor.isCentered);
			Input.SetAxis ("MouseYAlt", -1);
			Frame ();
			Assert.False (scene.cursor.isCentered);
			Frame ("Joystick1Button3");
			Assert.True (scene.cursor.isCentered);
		}

		[Fact]
		public void J18_KeyboardHoldsRecenterUntilFire2 ()
		{
			// While the keyboard is open, Recenter leaves the container at the origin and space
			// does not pause. Fire2 closes the keyboard but leaves the UI shown, after which
			// Recenter works again.
			controller.SetInputFieldActive ();
			Assert.True (controller.keyboardObj.activeSelf);
			Turn (90);
			Frame ("Recenter");
			Near (Vector3.zero, controller.container.transform.position);
			Frame ("space");
			Assert.DoesNotContain ("PauseVideo", Events);
			Frame ("Fire2");
			Assert.False (controller.keyboardObj.activeSelf);
			Assert.True (YouTubeController.uiActive && controller.controlsPanel.activeSelf);
			Frame ("Recenter");
			Near (new Vector3 (5, 0, 0), controller.container.transform.position);
		}

		[Fact]
		public void J19_EscapeQuits ()
		{
			bool quit = false;
			Action onQuit = () => quit = true;
			// quitting is a static event, so the handler is removed before the assert to keep it
			// out of later tests.
			Application.quitting += onQuit;
			Frame ("escape");
			Application.quitting -= onQuit;
			Assert.True (quit);
		}
	}
}
