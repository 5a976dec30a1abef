/*
 * Issues Data API requests as coroutines. Search asks for up to 20 video results; when the answer
 * arrives it swaps in a new latestResultsList and raises freshSearchResults. GetVideoDetails fills
 * one video's duration in place. Both build the URL from apiBaseUrl, the endpoint, the escaped
 * query and apiKey. On an error either one logs it and stops, leaving earlier results untouched.
 * The private serializable classes at the end mirror just the JSON fields that are read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace YTVR
{
	/// <summary>
	/// Asks the video service's Data API v3 for search results and video details.
	/// </summary>
	public class YouTubeSearch : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake; before that, the getter falls back to the first active YouTubeSearch in
		/// the scene.
		/// </summary>
		private static YouTubeSearch _singleton;

		public static YouTubeSearch singleton {
			get {
				if (_singleton == null) {
					_singleton = FindObjectOfType<YouTubeSearch> ();
				}
				return _singleton;
			}
		}

		//	Replaced by each search; the search panel reads and clears it
		public static List<YouTubeVideo> latestResultsList = new List<YouTubeVideo> ();

		/// <summary>
		/// Set only after a successful search and never cleared in this class, so whoever takes
		/// latestResultsList must reset it.
		/// </summary>
		public bool freshSearchResults;

		//	Data API
		public string apiBaseUrl = "https://www.googleapis.com/youtube/v3/";
		public string apiKey = "";

		private void Awake ()
		{
			_singleton = this;
		}

		public void Search (string searchText)
		{
			// The coroutine's first step sends the request now; the answer is handled on a later
			// frame. Overlapping searches each replace the list when they finish, so the last
			// answer to arrive wins.
			StartCoroutine (RunSearch (searchText));
		}

		public void GetVideoDetails (YouTubeVideo video)
		{
			StartCoroutine (RunVideoDetails (video));
		}

		IEnumerator RunSearch (string searchText)
		{
			// A null searchText becomes an empty q. "cats & dogs" is escaped to cats%20%26%20dogs,
			// so the ampersand cannot end the parameter early.
			WWW www = new WWW (apiBaseUrl + "search?part=snippet&type=video&maxResults=20&q=" +
			          System.Uri.EscapeDataString (searchText ?? "") + "&key=" + apiKey);
			yield return www;

			// On failure the previous list and flag stay as they were.
			if (www.error != null) {
				Debug.LogError ("Search failed: " + www.error);
				yield break;
			}

			SearchListResponse response = JsonUtility.FromJson<SearchListResponse> (www.text);
			List<YouTubeVideo> results = new List<YouTubeVideo> ();
			foreach (SearchResult item in response.items) {
				results.Add (new YouTubeVideo {
					id = item.id.videoId,
					name = item.snippet.title,
					desc = item.snippet.description,
					thumbnailUrl = item.snippet.thumbnails.@default.url,
					publishedDate = item.snippet.publishedAt,
					channelTitle = item.snippet.channelTitle
				});
			}

			// The list is replaced rather than extended, and the flag is set after it, so a reader
			// that sees the flag gets the complete list.
			latestResultsList = results;
			freshSearchResults = true;
		}

		IEnumerator RunVideoDetails (YouTubeVideo video)
		{
			WWW www = new WWW (apiBaseUrl + "videos?part=contentDetails&id=" + System.Uri.EscapeDataString (video.id) + "&key=" + apiKey);
			yield return www;

			if (www.error != null) {
				Debug.LogError ("Video details failed: " + www.error);
				yield break;
			}

			VideoListResponse response = JsonUtility.FromJson<VideoListResponse> (www.text);
			// An empty items array, as for an id the API does not know, leaves the duration
			// unchanged. XmlConvert turns PT1H2M3S into 01:02:03.
			if (response.items.Length > 0) {
				//	ISO 8601, e.g. PT4M13S
				video.duration = System.Xml.XmlConvert.ToTimeSpan (response.items [0].contentDetails.duration);
			}
		}

		//	The parts of the Data API's answers that are read
		[System.Serializable] class SearchListResponse { public SearchResult[] items; }
		[System.Serializable] class SearchResult { public ResultId id; public Snippet snippet; }
		[System.Serializable] class ResultId { public string videoId; }
		[System.Serializable] class Snippet { public string title, description, channelTitle, publishedAt; public Thumbnails thumbnails; }
		/// <summary>
		/// The @ lets the C# keyword default serve as the field name, matching the JSON key
		/// "default".
		/// </summary>
		[System.Serializable] class Thumbnails { public Thumbnail @default; }
		[System.Serializable] class Thumbnail { public string url; }
		[System.Serializable] class VideoListResponse { public VideoResource[] items; }
		[System.Serializable] class VideoResource { public ContentDetails contentDetails; }
		[System.Serializable] class ContentDetails { public string duration; }
	}
}
