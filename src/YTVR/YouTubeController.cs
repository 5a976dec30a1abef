using UnityEngine;
using UnityEngine.UI;

namespace YTVR
{

	/// <summary>
	/// Central controller for the player UI, playback state and stereo modes; other scripts reach
	/// it through the static singleton.
	/// </summary>
	public class YouTubeController : MonoBehaviour
	{

		public enum YouTubeScreenSize
		{
			highres,
			hd1080,
			hd720,
			small
		}

		public enum YouTubeUIPanel
		{
			QualityPanel,
			stereoscopyPanel,
			ControlsPanel}

		;

		public enum StereoMode
		{
			Off,
			OverUnder,
			SBS,
			UnderOver,
			SBSRL}

		;

		private static YouTubeController _singleton;

		/// <summary>
		/// Falls back to a scene search only when accessed before Awake has assigned the instance.
		/// </summary>
		public static YouTubeController singleton {
			get {
				if (_singleton == null) {
					_singleton = FindObjectOfType<YouTubeController> ();
				}
				return _singleton;
			}
		}

		/// <summary>
		/// Static, so it is shared by every instance and outlives scene reloads; Start may
		/// overwrite it from startUIActive.
		/// </summary>
		public static bool uiActive = true;

		public bool startUIActive = true;

		public YouTubeUIPanel currentPanel;

		public YouTubeScreenSize currentScreenSize;
		public bool isExtraWide = true;
		public YouTubeVideo currentVideo;
		public Text timeText;

		//	Keep track of play time
		public System.TimeSpan currentPlayTime;

		//	The cursor
		public bool waitingForDetails;
		public GameObject youTubeCursor;
		public Camera worldCamera;
		public GameObject container;

		public Canvas ytUICanvas;

		//	Panels
		public GameObject qualityPanel;
		public GameObject searchPanel;
		public GameObject controlsPanel;
		public GameObject sliderPanel;
		public GameObject stereoscopyPanel;

		//	Quality
		public YouTubeQualityController qualityController;

		//	Mute
		public Image muteButtonImage;
		public Sprite mutedSprite;
		public Sprite unMutedSprite;
		public bool isMuted;

		//	Play/Pause
		public Image playButtonImage;
		public Sprite playSprite;
		public Sprite pauseSprite;
		public bool isPaused = false;

		//	Aspect
		public Image aspectButtonImage;
		public Sprite wideSprite;
		public Sprite normalSprite;

		//	Quality
		public uint currentResolution;

		//	Looping
		public Image loopButtonImage;
		public Sprite loopOnSprite;
		public Sprite loopOffSprite;
		public bool isLooping;

		//	Spherical flat button
		public Text screenBtnText;
		public bool is360;

		//	Time Slider
		public Slider seekerSlider;
		public GameObject amountLoadedObj;

		public CoherentUIView coherentView;

		//	YouTube Screen
		public MeshRenderer youTubeScreenRenderer;

		//	Keyboard
		public GameObject keyboardObj;
		public bool keyboardActive;
		bool isInputFieldActive = false;

		//	Stereoscopic
		public StereoMode stereoMode;
		public Camera leftEyeCam;
		public Camera rightEyeCam;

		public LayerMask everythingMask;
		public LayerMask rightEyeMask;
		public LayerMask leftEyeMask;

		public MeshRenderer mainScreenRenderer;
		public MeshRenderer rightEyeRenderer;
		public Material coherentMaterial;

		public Text threeDToggleText;
		public SteamVR_Render steamRenderer;
		public Button swapEyesBtn;
		public bool isSteamVRBuild;

		/// <summary>
		/// Assigning in Awake makes the singleton available to other scripts' Start methods.
		/// </summary>
		private void Awake ()
		{
			_singleton = this;
		}

		// Use this for initialization
		void Start ()
		{
			
			currentPanel = YouTubeUIPanel.ControlsPanel;

			//	make sure the UI starts in the correct state
			if (!startUIActive) {
				uiActive = false;
				DeactivateUI ();
			}

			//	Setup CoherentUI Bindings
			coherentView.Listener.ReadyForBindings += delegate(int frameId, string path, bool isMainFrame) {

				//	Give us back the playtime
				coherentView.View.BindCall ("UpdateTime", (System.Action<float>)UpdateTime);

				coherentView.View.BindCall ("UpdatePercentLoaded", (System.Action<float>)UpdatePercentLoaded);

				//	Triggered when the YT playback has ended
				coherentView.View.BindCall ("PlaybackEnded", (System.Action)PlaybackEnded);

				//	Send us back the available quality levels
				coherentView.View.BindCall ("SetAvailableQualityLevels", (System.Action<string[]>)SetAvailableQualityLevels);

				//	Send us back the quality level for the cinema screen
				coherentView.View.BindCall ("QualityLevelChanged", (System.Action<string>)qualityController.QualityLevelChanged);
			};

			//	initialize the YouTube Screen variables
			currentScreenSize = YouTubeScreenSize.hd1080;
			isExtraWide = true;
		}

		// Called once per frame
		void Update ()
		{
			
			// Toggle UI On or Off
			bool thisKeyboardActive = singleton.keyboardObj.activeSelf;
			// The keyboard check comes first so Fire2 closes the keyboard without also toggling
			// the whole UI in the same frame.
			if (thisKeyboardActive && Input.GetButtonUp ("Fire2")) {

				singleton.SetInputFieldInactive ();
				singleton.keyboardObj.SetActive (false);
				singleton.keyboardActive = false;
			} else if (Input.GetButtonUp ("Fire2") && uiActive == false) {
				
				// Enable the UI
				ActivateUI ();
			} else if (Input.GetButtonUp ("Fire2") && uiActive == true) {
				
				//	disable the UI
				DeactivateUI ();
			}

			//	recenter
			//	disable the recenter when the input field is active, because the space bar is used as a shortcut for recenter
			if (Input.GetButtonDown ("Recenter") && isInputFieldActive == false) {
				// Skipped while an input field is active, because the space bar doubles as the
				// recenter shortcut.
				Recenter ();

			}
				

			//	This is gross, but fixes issues with searching and having details not be reset
			if (waitingForDetails) {
				
				// waitingForDetails stays set until the search reports fresh results, then both
				// flags are cleared together.
				if (YouTubeSearch.singleton.freshSearchResults) {
					
					waitingForDetails = false;
					YouTubeSearch.singleton.freshSearchResults = false;
					
				}

			}


			// Like recenter, space does not toggle play while an input field is active.
			if (Input.GetKeyDown ("space") && isInputFieldActive == false) {
				PlayToggle ();
			}

			if (Input.GetKeyDown ("left")) {

				// Seeks back 5 seconds, clamped at zero; at 3.7s played this gives (int)(-1.3) =
				// -1, which is raised to 0.
				int backTime = (int)(currentPlayTime.TotalSeconds - 5);
				if (backTime < 0) {
					backTime = 0;
				}
				SeekToTime (backTime);
			}
				
			if (Input.GetKeyDown ("right")) {

				// Seeks forward 5 seconds; if that passes the end, it lands one second before the
				// end, e.g. 298s on a 300s video gives 299.
				int forwardTime = (int)(currentPlayTime.TotalSeconds + 5);

				if (forwardTime > currentVideo.duration.TotalSeconds) {
					forwardTime = (int)(currentVideo.duration.TotalSeconds - 1);
				}
				SeekToTime (forwardTime);
			}

			if (Input.GetKeyDown ("escape")) {
				Application.Quit ();
			}

			//	Reposition the YouTube Cursor
			if (Input.GetKeyDown (KeyCode.Joystick1Button0) ||
			    Input.GetKeyDown (KeyCode.Joystick1Button1) ||
			    Input.GetKeyDown (KeyCode.Joystick1Button2) ||
			    Input.GetKeyDown (KeyCode.Joystick1Button3) ||
			    Input.GetKeyDown (KeyCode.Joystick1Button4) ||
			    Input.GetAxis ("Desktop_Left_X_Axis") != 0 ||
			    Input.GetAxis ("Desktop_Right_X_Axis") != 0 ||
			    Input.GetAxis ("Desktop_Left_Y_Axis") != 0 ||
			    Input.GetAxis ("Desktop_Right_Y_Axis") != 0) {
				// Any gamepad button or stick input locks the cursor to the view centre; mouse
				// movement releases it for free pointing.
				YouTubeCursor.singleton.isCentered = true;
			} else if (Input.GetAxis ("MouseXAlt") != 0 || Input.GetAxis ("MouseYAlt") != 0) {
				YouTubeCursor.singleton.isCentered = false;
			}
		}

		public void ActivateUI ()
		{
			controlsPanel.SetActive (true);
			sliderPanel.SetActive (true);
			searchPanel.SetActive (true);
			youTubeCursor.SetActive (true);
			uiActive = true;

			// Recentering on show places the panels in front of wherever the user is now looking.
			Recenter ();
		}

		public void DeactivateUI ()
		{
			qualityPanel.SetActive (false);
			stereoscopyPanel.SetActive (false);
			controlsPanel.SetActive (false);
			sliderPanel.SetActive (false);
			searchPanel.SetActive (false);
			youTubeCursor.SetActive (false);
			uiActive = false;
		}


		//	 <summary>
		//	 Recenters the YouTube UI
		//	 </summary>
		public void Recenter ()
		{
			//	Position the YouTube UI container
			Vector3 projectedForward = new Vector3 (worldCamera.transform.forward.x, 0, worldCamera.transform.forward.z);

			Ray projectedForwardRay = new Ray (worldCamera.transform.position, projectedForward);

			Vector3 newContainerPosition = projectedForwardRay.GetPoint (5f);

			// The container is pinned to y = 0 so it sits at floor level whatever the head height.
			newContainerPosition.y = 0;
			container.transform.position = newContainerPosition;

			// Container Rotation Y
			Vector3 newRotation = (container.transform.position - worldCamera.transform.position);
			newRotation.y = 0;
			// Only the yaw is taken from the camera towards the container, so the UI turns its back
			// to the viewer along the flattened forward.
			container.transform.rotation = Quaternion.LookRotation (newRotation);

			//	Cinema Screen
			Vector3 screenPosition = projectedForwardRay.GetPoint (10f);

			YouTubeScreen.singleton.RecenterFlat (screenPosition, newRotation);
		}

		/// <summary>
		/// Activate or deactivates the search panel on top of the current panel
		/// </summary>
		public void ToggleSearchPanel ()
		{
			// Only one of the search, quality and stereoscopy panels is shown at a time.
			if (searchPanel.activeSelf) {
				searchPanel.SetActive (false);
			} else {

				//	Only one can be active at a time
				if (qualityPanel.activeSelf) {
					qualityPanel.SetActive (false);
				}

				//	Only one can be active at a time
				if (stereoscopyPanel.activeSelf) {
					stereoscopyPanel.SetActive (false);
				}

				searchPanel.SetActive (true);
			}
		}

		/// <summary>
		/// Turns the quality panel on or off
		/// </summary>
		public void ToggleQualityPanel ()
		{
			if (qualityPanel.activeSelf) {

				// Make sure we're back to controls
				qualityPanel.SetActive (false);
				// Closing the quality panel always brings the search panel back.
				searchPanel.SetActive (true);
			} else {

				//	Only one can be active at a time
				if (searchPanel.activeSelf) {
					searchPanel.SetActive (false);
				}

				//	Make sure the panel is off
				if (keyboardObj.activeSelf) {
					keyboardObj.SetActive (false);
				}

				//	Only one can be active at a time
				if (stereoscopyPanel.activeSelf) {
					stereoscopyPanel.SetActive (false);
				}

				qualityPanel.SetActive (true);
			}

		}

		/// <summary>
		/// Sets the quality to something from a string
		/// </summary>
		/// <param name="resolutionStr">Resolution string.</param>
		public void SetQuality (string resolutionStr)
		{
			uint resolution = 1080;
			// On a parse failure TryParse sets resolution to 0, so the 1080 is put back.
			if (!uint.TryParse (resolutionStr, out resolution)) {
				resolution = 1080;
			}

			//	Store it locally
			currentResolution = resolution;

			//	Register with the size controller
			uint width = resolution;
			// Dividing by 0.5625 (9/16) gives the 16:9 long side; 1080 yields 1920.
			uint height = (uint)(resolution / 0.5625);

			float aspectModifier = 1.125f;

			//	Tweak width if we are extra wide.
			if (isExtraWide) {
				// Extra wide divides by 1.125 to turn 16:9 into 18:9; 1080 yields 960, so the view
				// is 1920x960.
				width = (uint)(resolution / aspectModifier);
			}
			// Resize receives height first, so the larger derived value is passed as the first
			// argument.
			coherentView.Resize ((int)height, (int)width);

			// The view was resized, so the current stereo mode's texture split is applied again;
			// the swapped modes reapply the base split and then swap.
			if (stereoMode == StereoMode.OverUnder) {
				StereoscopicUpDown ();
			} else if (stereoMode == StereoMode.UnderOver) {
				StereoscopicUpDown ();
				SwapEyes ();
			} else if (stereoMode == StereoMode.SBS) {
				StereoscopicLeftRight ();
			} else if (stereoMode == StereoMode.SBSRL) {
				StereoscopicLeftRight ();
				SwapEyes ();
			}

			//	Make the string to pass to the controller
			string qualityStr = "hd1080";
			// These map a pixel resolution to the quality names the web player expects; unknown
			// values log an error and send hd1080.
			switch (resolution) {
			case 2160:
					qualityStr = "highres";
					break;
			case 1440:
					qualityStr = "hd1440";
					break;
			case 1080:
					qualityStr = "hd1080";
					break;
			case 720:
					qualityStr = "hd720";
					break;
			case 480:
					qualityStr = "large";
					break;
			case 360:
					qualityStr = "medium";
					break;
			default:
					Debug.LogError ("Problem setting qualiy: Resolution not found");
					break;
			}

			coherentView.View.TriggerEvent ("SetQuality", height, width, qualityStr);
		}

		/// <summary>
		/// Sets the available quality levels from the info passed in.
		/// </summary>
		/// <param name="levels">Levels.</param>
		public void SetAvailableQualityLevels (string[] levels)
		{
			//	this checks the passed in levels and the highest 
			string highestValue = string.Empty;

			if (levels.Length > 1 && levels[0] == "highres") {
					highestValue = levels[1];
			}
		}

		public void QualityLevelChanged (string newQuality)
		{
			Debug.Log ("Quality level changed to " + newQuality);
		}

		/// <summary>
		/// Toggles the aspect ratio:
		///  non-widescreen - will result in the cinemar screen being 16:9
		///  extra wide - turns 16:9 into 18:9, hiding the black pixels
		/// </summary>
		public void ToggleAspectRatio ()
		{
			//	Register with the size controller
			uint width = currentResolution;
			// Uses the same derivation as SetQuality: 1080 gives 1920, or 960 when extra wide.
			uint height = (uint)(currentResolution / 0.5625);

			float aspectModifier = 1.125f;

			//	Widescreen mode, adjust ratio
			if (isExtraWide) {
				// The flag is flipped here, so width is divided only when switching into
				// extra-wide mode.
				isExtraWide = false;
				aspectButtonImage.sprite = wideSprite;
			} else {
				isExtraWide = true;
				aspectButtonImage.sprite = normalSprite;

				width = (uint)(currentResolution / aspectModifier);
			}

			coherentView.View.Resize (height, width);

			coherentView.View.TriggerEvent ("SetHeight", width);
		}


		public void LoadNewVideo (YouTubeVideo videoToLoad)
		{
			if (!youTubeScreenRenderer.enabled) {
				youTubeScreenRenderer.enabled = true;
			}

			YouTubeScreen.singleton.LoadNewVideo (videoToLoad.id);
			currentVideo = videoToLoad;

			//	grab the details here without a search term
			YouTubeSearch.singleton.GetVideoDetails (videoToLoad);

			//	Make sure the icon is set
			playButtonImage.sprite = pauseSprite;
			isPaused = false;

			// Every new video restarts at 1080 extra wide, matching the 1920x960 size sent to the
			// view.
			isExtraWide = true;

			//	reset back to regular size
			coherentView.View.Resize(1920, 960);
			currentResolution = 1080;

			aspectButtonImage.sprite = wideSprite;

		}

		/// <summary>
		/// Seeks the time of the youtube video.
		/// </summary>
		public void MouseUpSeekerSlider ()
		{
			// The slider value is a 0 to 1 fraction of the duration; 0.25 on a 240s video seeks to
			// 60s.
			int secondsToGo = (int)(System.Convert.ToSingle (currentVideo.duration.TotalSeconds) * seekerSlider.value);

			currentPlayTime = System.TimeSpan.FromSeconds (secondsToGo);

			SeekToTime (secondsToGo);
		}

		private void GetTime ()
		{
			coherentView.View.TriggerEvent ("GetTime");
		}

		private void UpdateTime (float seconds)
		{


			currentPlayTime = System.TimeSpan.FromSeconds (seconds);

			//	Set the value on the slider
			seekerSlider.value = (float)(currentPlayTime.TotalSeconds / currentVideo.duration.TotalSeconds);

			// Videos of an hour or more show hours too, e.g. 1:05:00.
			string timeFormat = currentVideo.duration.TotalHours >= 1 ? "H:mm:ss" : "mm:ss";
			timeText.text = new System.DateTime (currentPlayTime.Ticks).ToString (timeFormat) + "/" + new System.DateTime (currentVideo.duration.Ticks).ToString (timeFormat);


		}

		private void UpdatePercentLoaded (float percentLoaded)
		{
			//	just set the anchor size for now
			Vector3 anchorLocalScale = amountLoadedObj.transform.localScale;
			// percentLoaded drives the x scale directly, so the bar's full length matches a value
			// of 1.
			anchorLocalScale.x = percentLoaded;
			amountLoadedObj.transform.localScale = anchorLocalScale;
		}

		private void PlaybackEnded ()
		{
			if (isLooping) {
				// Looping simply restarts playback when the player reports the end.
				coherentView.View.TriggerEvent ("PlayVideo");
			}
		}

		public void LoopToggle ()
		{
			if (isLooping) {
				loopButtonImage.sprite = loopOffSprite;
				isLooping = false;
			} else {
				loopButtonImage.sprite = loopOnSprite;
				isLooping = true;
			}
		}

		public void MuteToggle ()
		{
			if (isMuted) {
				coherentView.View.TriggerEvent ("UnMute");
				muteButtonImage.sprite = unMutedSprite;
				isMuted = false;
			} else {
				coherentView.View.TriggerEvent ("Mute");
				muteButtonImage.sprite = mutedSprite;
				isMuted = true;
			}

		}

		public void PlayToggle ()
		{
			if (isPaused) {
				coherentView.View.TriggerEvent ("PlayVideo");
				playButtonImage.sprite = pauseSprite;
				isPaused = false;
			} else {
				coherentView.View.TriggerEvent ("PauseVideo");
				playButtonImage.sprite = playSprite;
				isPaused = true;
			}
		}

		public void ScreenToggle ()
		{
			if (is360) {
				is360 = false;
				YouTubeScreen.singleton.SetScreenFlat ();
				screenBtnText.text = "Set Sphere";
			} else {
				is360 = true;
				YouTubeScreen.singleton.SetScreenSphere ();
				screenBtnText.text = "Set Flat";
			}
		}

		public void SeekToTime (int time)
		{
			coherentView.View.TriggerEvent ("SeekTime", time);
		}

		#region Quality Panel


		public void ClickQuality ()
		{
			controlsPanel.SetActive (false);
			qualityPanel.SetActive (true);
		}

		public void ClickReturnToControls ()
		{
			controlsPanel.SetActive (true);
			sliderPanel.SetActive (true);
			searchPanel.SetActive (true);
			qualityPanel.SetActive (false);
		}

		#endregion

		#region Keyboard

		/// <summary>
		/// webInputField is not read; every call opens the keyboard and stops space from
		/// recentering.
		/// </summary>
		public void SetInputFieldActive (bool webInputField = false)
		{
			isInputFieldActive = true;
			keyboardObj.SetActive(true);
			keyboardActive = true;
		}

		public void SetInputFieldInactive ()
		{
			isInputFieldActive = false;
		}

		#endregion

		#region Stereoscopic

		public void ToggleStereoscopic ()
		{
			if (stereoMode != StereoMode.Off) {
				StereoscopicOff ();
			} else {
				StereoscopicUpDown ();
			}

		}


		public void StereoscopicUpDown ()
		{
			//	On first activation of stereoscopic, set the initial material
			if (coherentMaterial == null) {
				coherentMaterial = mainScreenRenderer.material;
			}
				
			// A new right-eye material is built on every activation, copying the current texture
			// from the main material.
			Material rightEyeMaterial = new Material (Shader.Find ("Diffuse"));
			rightEyeMaterial.CopyPropertiesFromMaterial (coherentMaterial);
			rightEyeRenderer.material = rightEyeMaterial;

			//	Top part of texture
			rightEyeMaterial.mainTextureOffset = new Vector2 (0, 0);
			rightEyeMaterial.mainTextureScale = new Vector2 (1, 0.5f);

			//	Dowm part of texture
			coherentMaterial.mainTextureOffset = new Vector2 (0, 0.5f);
			coherentMaterial.mainTextureScale = new Vector2 (1, 0.5f);

			// Per-eye camera masks make each eye see only its own screen renderer.
			steamRenderer.leftMask = leftEyeMask;
			steamRenderer.rightMask = rightEyeMask;

			rightEyeRenderer.enabled = true;

			stereoMode = StereoMode.OverUnder;
			swapEyesBtn.interactable = true;
		}

		public void StereoscopicLeftRight ()
		{
			//	On first activation of stereoscopic, set the initial material
			if (coherentMaterial == null) {
				coherentMaterial = mainScreenRenderer.material;
			}

			Material rightEyeMaterial = new Material (Shader.Find ("Diffuse"));
			rightEyeMaterial.CopyPropertiesFromMaterial (coherentMaterial);
			rightEyeRenderer.material = rightEyeMaterial;

			//	Right half of texture
			rightEyeMaterial.mainTextureOffset = new Vector2 (0.5f, 0f);
			rightEyeMaterial.mainTextureScale = new Vector2 (0.5f, 1);

			//	Left half of texture
			coherentMaterial.mainTextureOffset = new Vector2 (0, 0f);
			coherentMaterial.mainTextureScale = new Vector2 (0.5f, 1);

			steamRenderer.leftMask = leftEyeMask;
			steamRenderer.rightMask = rightEyeMask;

			rightEyeRenderer.enabled = true;

			stereoMode = StereoMode.SBS;
			swapEyesBtn.interactable = true;
		}

		/// <summary>
		/// This expects coherentMaterial to have been cached by a stereo mode; it is null if stereo
		/// was never turned on and the field is left empty.
		/// </summary>
		public void StereoscopicOff ()
		{

			stereoMode = StereoMode.Off;

			coherentMaterial.mainTextureOffset = new Vector2 (0, 0);
			coherentMaterial.mainTextureScale = new Vector2 (1, 1);

			rightEyeRenderer.enabled = false;

			// Both eyes return to the full mask so the single main screen is visible to each.
			steamRenderer.leftMask = everythingMask;
			steamRenderer.rightMask = everythingMask;
			swapEyesBtn.interactable = false;
		}

		public void SwapEyes ()
		{
			//	Right left
			if (stereoMode == StereoMode.SBS) {
				//	Right eye - left half
				rightEyeRenderer.material.mainTextureOffset = new Vector2 (0, 0);
				rightEyeRenderer.material.mainTextureScale = new Vector2 (0.5f, 1);

				//	Left eye - right half
				coherentMaterial.mainTextureOffset = new Vector2 (0.5f, 0f);
				coherentMaterial.mainTextureScale = new Vector2 (0.5f, 1);

				stereoMode = StereoMode.SBSRL;
			} else if (stereoMode == StereoMode.OverUnder) {
   				//	Move the offset down
				rightEyeRenderer.material.mainTextureOffset = new Vector2 (0, 0.5f);
				rightEyeRenderer.material.mainTextureScale = new Vector2 (1, 0.5f);

				//	Right eye - up
				coherentMaterial.mainTextureOffset = new Vector2 (0, 0f);
				coherentMaterial.mainTextureScale = new Vector2 (1, 0.5f);

				stereoMode = StereoMode.UnderOver;

			} else if (stereoMode == StereoMode.SBSRL) {
				//	Right Left
				rightEyeRenderer.material.mainTextureOffset = new Vector2 (0.5f, 0);
				rightEyeRenderer.material.mainTextureScale = new Vector2 (0.5f, 1);

				//	Left Right
				coherentMaterial.mainTextureOffset = new Vector2 (0, 0f);
				coherentMaterial.mainTextureScale = new Vector2 (0.5f, 1);

				stereoMode = StereoMode.SBS;
			} else if (stereoMode == StereoMode.UnderOver) {
				//	Right bottom
				rightEyeRenderer.material.mainTextureOffset = new Vector2 (0, 0);
				rightEyeRenderer.material.mainTextureScale = new Vector2 (1, 0.5f);

				//	Left top
				coherentMaterial.mainTextureOffset = new Vector2 (0, 0.5f);
				coherentMaterial.mainTextureScale = new Vector2 (1, 0.5f);

				stereoMode = StereoMode.OverUnder;

			}
		}

		public void ToggleSterescopyPanel() {
			if (stereoscopyPanel.activeSelf) {
				stereoscopyPanel.SetActive (false);
				searchPanel.SetActive (true);
			} else {

				//	Only one can be active at a time
				if (searchPanel.activeSelf) {
					searchPanel.SetActive (false);
				}

				//	Only one can be active at a time
				if (qualityPanel.activeSelf) {
					qualityPanel.SetActive (false);
				}

				//	Make sure the panel is off
				if (keyboardObj.activeSelf) {
					keyboardObj.SetActive (false);
				}

				stereoscopyPanel.SetActive (true);
			}
		}

		#endregion
	}
}
