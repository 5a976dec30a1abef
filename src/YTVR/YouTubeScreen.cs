using UnityEngine;

namespace YTVR
{
	/// <summary>
	/// The cinema screen: a flat screen placed in front of the viewer, or a sphere around them for 360
	/// video, both showing the player page.
	/// </summary>
	public class YouTubeScreen : MonoBehaviour
	{
		private static YouTubeScreen _singleton;

		public static YouTubeScreen singleton {
			get {
				if (_singleton == null) {
					_singleton = FindObjectOfType<YouTubeScreen> ();
				}
				return _singleton;
			}
		}

		public GameObject flatScreen;
		public GameObject sphereScreen;

		private void Awake ()
		{
			_singleton = this;
		}

		public void RecenterFlat (Vector3 position, Vector3 direction)
		{
			flatScreen.transform.position = position;
			flatScreen.transform.rotation = Quaternion.LookRotation (direction);
		}

		public void SetScreenFlat ()
		{
			flatScreen.SetActive (true);
			sphereScreen.SetActive (false);
		}

		public void SetScreenSphere ()
		{
			sphereScreen.SetActive (true);
			flatScreen.SetActive (false);
		}

		public void LoadNewVideo (string videoId)
		{
			YouTubeController.singleton.coherentView.View.TriggerEvent ("LoadVideo", videoId);
		}
	}
}
