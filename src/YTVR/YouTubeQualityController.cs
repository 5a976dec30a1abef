using UnityEngine;
using UnityEngine.UI;

namespace YTVR
{
	/// <summary>
	/// Shows on the quality panel the quality level that the player page reports.
	/// </summary>
	public class YouTubeQualityController : MonoBehaviour
	{
		private static YouTubeQualityController _singleton;

		public static YouTubeQualityController singleton {
			get {
				if (_singleton == null) {
					_singleton = FindObjectOfType<YouTubeQualityController> ();
				}
				return _singleton;
			}
		}

		public Text currentQualityText;

		private void Awake ()
		{
			_singleton = this;
		}

		public void QualityLevelChanged (string newQuality)
		{
			currentQualityText.text = newQuality;
		}
	}
}
