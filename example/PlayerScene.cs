// The engine's part: builds and wires the objects that the Unity scene holds. Sprites and materials are
// blank placeholders.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using YTVR;

namespace Example
{
	/// <summary>
	/// Built once per run: the constructor resets the stub engine first, then creates and wires
	/// every object before any frame runs, so each Awake, OnEnable and Start call sees a complete
	/// scene.
	/// </summary>
	public class PlayerScene
	{
		/// <summary>
		/// Layers that keep each eye's screen away from the other eye: the flat screen is on
		/// leftEyeLayer, its RightEyeScreen child is on rightEyeLayer, and each eye mask below
		/// clears the other eye's bit.
		/// </summary>
		public const int leftEyeLayer = 8, rightEyeLayer = 9;

		/// <summary>
		/// Handles kept for the host; Program reaches the search panel, page view, cursor,
		/// controller and player through them.
		/// </summary>
		public readonly GameObject player, flatScreen, sphereScreen;
		public readonly Camera camera;
		public readonly YouTubeController controller;
		public readonly YouTubeCursor cursor;
		public readonly CoherentUIView view;
		public readonly YouTubeSearch search;
		public readonly YouTubeSearchPanelController searchPanel;
		public readonly YouTubeQualityController quality;

		/// <summary>
		/// With worldPositionStays false the child keeps a zero local position under its parent. A
		/// null parent leaves the object at the scene root. Only roots are woken at the first
		/// frame, and waking a root wakes its children.
		/// </summary>
		static GameObject Make (string name, GameObject parent, params Type[] components)
		{
			var go = new GameObject (name, components);
			if (parent) go.transform.SetParent (parent.transform, false);
			return go;
		}

		/// <summary>
		/// Makes a child object holding a single component T and returns that component rather than
		/// the object.
		/// </summary>
		static T Add<T> (string name, GameObject parent) where T : Component
		{
			return Make (name, parent, typeof(T)).GetComponent<T> ();
		}

		static Sprite Blank (string name) { return new Sprite { name = name }; }

		public PlayerScene (string apiBaseUrl)
		{
			// Must come before anything is built: it clears the scene list, coroutines, prefabs
			// and input, and resets the frame count. Objects made afterwards get Awake and
			// OnEnable only at the first RunFrame, once all the wiring below is done.
			PlayerLoop.NewScene ();

			player = Make ("VRPlayer", null);
			camera = Add<Camera> ("Camera", player);
			camera.transform.localPosition = new Vector3 (0, 1, 0);

			// Every UI panel is a child of this canvas. Awake only runs for objects active in the
			// hierarchy, so the quality controller on the hidden QualityPanel stays unwoken.
			// FindObjectOfType also skips inactive objects, so YouTubeQualityController.singleton
			// finds nothing until that panel is shown.
			var container = Make ("Container", null, typeof(Canvas));
			var controls = Make ("ControlsPanel", container);
			var slider = Make ("SliderPanel", container);
			var searchObj = Make ("SearchPanel", container);
			var qualityObj = Make ("QualityPanel", container);
			var stereo = Make ("StereoscopyPanel", container);
			var keyboard = Make ("Keyboard", container);
			qualityObj.SetActive (false);
			stereo.SetActive (false);
			keyboard.SetActive (false);

			var cursorObj = Make ("Cursor", null, typeof(SpriteRenderer));
			cursor = cursorObj.AddComponent<YouTubeCursor> ();
			cursor.cursorCenter = Make ("CursorCenter", cursorObj);
			cursor.auxillaryCamera = camera;
			cursor.vrPlayerObj = player;
			// ~0 has all 32 bits set, so this mask admits every layer, including both eye layers.
			cursor.maxDistance = 12;
			cursor.rotationSpeed = 30;
			cursor.layerMask = ~0;

			// The flat screen holds the page view and a 16 by 8 by 0.1 box collider, 10 units
			// ahead and 1 unit up. This is the only box collider built here, so it is the only
			// thing the stub raycast can hit, and any mask used to hit it must include bit 8.
			flatScreen = Make ("FlatScreen", null, typeof(MeshRenderer), typeof(BoxCollider), typeof(CoherentUIView));
			flatScreen.layer = leftEyeLayer;
			flatScreen.transform.localPosition = new Vector3 (0, 1, 10);
			flatScreen.GetComponent<BoxCollider> ().size = new Vector3 (16, 8, 0.1f);
			view = flatScreen.GetComponent<CoherentUIView> ();
			// A right-eye renderer on layer 9, starting disabled. leftEyeMask hides it from the
			// left camera, and rightEyeMask hides the flat screen's layer 8 from the right camera.
			var rightEye = Add<MeshRenderer> ("RightEyeScreen", flatScreen);
			rightEye.gameObject.layer = rightEyeLayer;
			rightEye.enabled = false;
			// The sphere starts inactive, so only the flat screen takes part in frames and
			// raycasts until YouTubeScreen.SetScreenSphere swaps the two.
			sphereScreen = Make ("SphereScreen", null, typeof(MeshRenderer));
			sphereScreen.SetActive (false);
			var screenRenderer = flatScreen.GetComponent<MeshRenderer> ();
			screenRenderer.material = new Material (Shader.Find ("Unlit/Texture"));
			screenRenderer.enabled = false;

			// Controller, search and screen share one root object. Their Awake, which sets each
			// class's singleton, waits for the first frame. Until then YouTubeSearch.singleton and
			// YouTubeScreen.singleton fall back to FindObjectOfType, which finds them because the
			// root is active.
			var root = Make ("YTVR", null, typeof(YouTubeController), typeof(YouTubeSearch), typeof(YouTubeScreen));
			controller = root.GetComponent<YouTubeController> ();
			search = root.GetComponent<YouTubeSearch> ();
			// Request URLs are built by appending an endpoint such as "search?..." to this value,
			// so it must end with a slash.
			search.apiBaseUrl = apiBaseUrl;
			var screen = root.GetComponent<YouTubeScreen> ();
			screen.flatScreen = flatScreen;
			screen.sphereScreen = sphereScreen;
			quality = qualityObj.AddComponent<YouTubeQualityController> ();
			quality.currentQualityText = Add<Text> ("CurrentQuality", qualityObj);
			Make ("EventSystem", null, typeof(EventSystem));

			// contentObj gets a RectTransform so result entries can sit under it. Program's "click
			// N" presses its N-th child, and the status line counts its children.
			searchPanel = searchObj.AddComponent<YouTubeSearchPanelController> ();
			searchPanel.searchField = Add<InputField> ("SearchField", searchObj);
			searchPanel.contentObj = Make ("Content", searchObj, typeof(RectTransform));
			searchPanel.currentScreenTextObj = Add<Text> ("PageText", searchObj).gameObject;

			// Every reference is set before the first frame, so whatever the controller reads in
			// Awake, OnEnable or Start is already in place when RunFrame first calls them.
			var c = controller;
			c.youTubeCursor = cursorObj;
			c.worldCamera = camera;
			c.container = container;
			c.ytUICanvas = container.GetComponent<Canvas> ();
			c.qualityPanel = qualityObj;
			c.searchPanel = searchObj;
			c.controlsPanel = controls;
			c.sliderPanel = slider;
			c.stereoscopyPanel = stereo;
			c.qualityController = quality;
			c.timeText = Add<Text> ("TimeText", slider);
			c.seekerSlider = Add<Slider> ("SeekerSlider", slider);
			c.amountLoadedObj = Make ("AmountLoaded", slider);
			c.muteButtonImage = Add<Image> ("MuteButton", controls);
			c.playButtonImage = Add<Image> ("PlayButton", controls);
			c.aspectButtonImage = Add<Image> ("AspectButton", controls);
			c.loopButtonImage = Add<Image> ("LoopButton", controls);
			c.screenBtnText = Add<Text> ("ScreenButtonText", controls);
			c.threeDToggleText = Add<Text> ("ThreeDToggleText", stereo);
			c.swapEyesBtn = Add<Button> ("SwapEyesButton", stereo);
			c.swapEyesBtn.interactable = false;
			c.mutedSprite = Blank ("muted");
			c.unMutedSprite = Blank ("unmuted");
			c.playSprite = Blank ("play");
			c.pauseSprite = Blank ("pause");
			c.wideSprite = Blank ("wide");
			c.normalSprite = Blank ("normal");
			c.loopOnSprite = Blank ("loopOn");
			c.loopOffSprite = Blank ("loopOff");
			c.coherentView = view;
			c.youTubeScreenRenderer = screenRenderer;
			// Both screen-renderer fields point at the one renderer on the flat screen.
			c.mainScreenRenderer = screenRenderer;
			c.rightEyeRenderer = rightEye;
			c.keyboardObj = keyboard;
			// Both eye cameras are children of the main camera, so they follow its position and
			// rotation.
			c.leftEyeCam = Add<Camera> ("LeftEye", camera.gameObject);
			c.rightEyeCam = Add<Camera> ("RightEye", camera.gameObject);
			c.everythingMask = ~0;
			// Worked values: leftEyeMask = ~(1 << 9) = ~512 lets the left camera see every layer
			// but 9, and rightEyeMask = ~(1 << 8) = ~256 hides layer 8 from the right camera.
			c.leftEyeMask = ~(1 << rightEyeLayer);
			c.rightEyeMask = ~(1 << leftEyeLayer);
			c.steamRenderer = Add<SteamVR_Render> ("SteamVR", null);
			// Both SteamVR eye masks start at ~0, so each eye sees every layer.
			c.steamRenderer.leftMask = c.steamRenderer.rightMask = ~0;

			// The search-result template is built like any other object and then handed to
			// Resources.
			var entry = Make ("YouTubeVideoSearchListEntry", null, typeof(RectTransform), typeof(Button), typeof(YouTubeVideoSearchListEntry));
			var entryScript = entry.GetComponent<YouTubeVideoSearchListEntry> ();
			entryScript.videoNameText = Add<Text> ("Name", entry);
			entryScript.videoDescText = Add<Text> ("Description", entry);
			entryScript.thumbnailImage = Add<Image> ("Thumbnail", entry);
			// Must run last: Add removes the template and the children that exist at that moment
			// from the scene list. After that it gets no frames or raycasts, FindObjectOfType
			// never returns it, and only Resources.Load reaches it.
			Resources.Add ("YouTubeVideoSearchListEntry", entry);
		}
	}
}
