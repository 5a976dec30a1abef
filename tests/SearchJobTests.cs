/*
 * Search tests against a local Data API server on a free loopback port, with the scene using the
 * same base URL. Searches and loads take effect over later frames, so the tests run a few frames
 * before checking the entries, the page label, the scroll position and the page events.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using YouTubeApi;
using YTVR;

namespace Tests
{
	/// <summary>The search jobs against the Data API replacement, started on a free loopback port.</summary>
	public class SearchJobTests : SceneTest
	{
		/// <summary>
		/// Port 0 lets the system pick a free port; the probe is stopped so that the server can
		/// bind it.
		/// </summary>
		public static string FreeUrl ()
		{
			var probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop ();
			return "http://127.0.0.1:" + port + "/";
		}

		readonly ApiServer server;

		public SearchJobTests () : this (FreeUrl ()) { }

		/// <summary>
		/// The base constructor runs first, so the scene is built and woken before the server
		/// starts; requests only go out in later frames.
		/// </summary>
		SearchJobTests (string url) : base (url) { server = new ApiServer (url); }

		public override void Dispose ()
		{
			server.Dispose ();
			base.Dispose ();
		}

		void Frames (int count) { for (int i = 0; i < count; i++) Frame (); }

		/// <summary>
		/// Presses Return, then raises the field's end-of-edit as a finished edit would, and gives
		/// the request four frames.
		/// </summary>
		void TypeAndEnter (string text)
		{
			Input.Press ("Return");
			scene.searchPanel.searchField.text = text;
			scene.searchPanel.searchField.onEndEdit.Invoke (text);
			Frames (4);
		}

		List<YouTubeVideoSearchListEntry> Entries ()
		{
			return scene.searchPanel.contentObj.transform.Cast<Transform> ().Select (t => t.GetComponent<YouTubeVideoSearchListEntry> ()).ToList ();
		}

		string Page { get { return scene.searchPanel.currentScreenTextObj.GetComponent<Text> ().text; } }

		float ContentY { get { return scene.searchPanel.contentObj.GetComponent<RectTransform> ().anchoredPosition.y; } }

		[Fact]
		public void J13_SearchFillsAndReplacesTheList ()
		{
			// An end-of-edit without Return starts no search, so the list stays empty.
			scene.searchPanel.searchField.onEndEdit.Invoke ("volcano");
			Frames (4);
			Assert.Empty (Entries ());
			TypeAndEnter ("kitten");
			List<YouTubeVideoSearchListEntry> entries = Entries ();
			// The six kitten entries each get a 120-pixel-wide thumbnail, the width the server
			// reports.
			Assert.Equal (6, entries.Count);
			Assert.Equal ("Kitten Plays Piano", entries [0].videoNameText.text);
			Assert.Equal ("A grey kitten walks across the keys.", entries [0].videoDescText.text);
			Assert.All (entries, e => Assert.Equal (120, e.thumbnailImage.sprite.texture.width));
			Assert.Equal ("Page 1", Page);
			// Upper-case input still matches because the server ignores case; the new results
			// replace the six entries rather than adding to them.
			scene.searchPanel.searchField.text = "VOLCANO";
			scene.searchPanel.SearchButtonClick ();
			Frames (4);
			Assert.Equal (new[] { "Volcano Flyover 360", "Lava Lake at Night" }, Entries ().Select (e => e.videoNameText.text));
		}

		[Fact]
		public void J14_PagingThroughResults ()
		{
			TypeAndEnter ("kitten");
			scene.searchPanel.ScrollDownBtnClick ();
			// Six entries make two pages; page 2 scrolls content to 500, a further down stays
			// there, and up returns to 0.
			Assert.Equal (("Page 2", 500f), (Page, ContentY));
			scene.searchPanel.ScrollDownBtnClick ();
			Assert.Equal (("Page 2", 500f), (Page, ContentY));
			scene.searchPanel.ScrollUpBtnClick ();
			Assert.Equal (("Page 1", 0f), (Page, ContentY));
			// A manual scroll to 700 snaps to the nearest page, page 2 at 500, on ScrollUpdate.
			scene.searchPanel.contentObj.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 700);
			scene.searchPanel.ScrollUpdate ();
			Assert.Equal (("Page 2", 500f), (Page, ContentY));
		}

		[Fact]
		public void J15_ClickingAnEntryLoadsTheVideo ()
		{
			TypeAndEnter ("kitten");
			// Loading a video sets the view back to 1920 × 960 and 1080 even after 720 was chosen;
			// the 05:00 in the time text comes from the duration returned by the videos endpoint.
			controller.SetQuality ("720");
			Entries () [1].GetComponent<Button> ().onClick.Invoke ();
			Frames (2);
			Assert.Equal ("LoadVideo kit002", Events [^1]);
			Assert.True (controller.youTubeScreenRenderer.enabled);
			Assert.Equal ((1920u, 960u, 1080u), (scene.view.View.width, scene.view.View.height, controller.currentResolution));
			scene.view.View.Call ("UpdateTime", 30f);
			Assert.Equal ("00:30/05:00", controller.timeText.text);
		}

		[Fact]
		public void ErrorPaths ()
		{
			// An id the server does not know returns no items, so the duration stays zero.
			var unknown = new YouTubeVideo { id = "nothing" };
			controller.LoadNewVideo (unknown);
			Frames (2);
			Assert.Equal (System.TimeSpan.Zero, unknown.duration);

			scene.searchPanel.SearchYouTube ("kitten");
			// Waits for the results, then stops the server so the thumbnail downloads fail: errors
			// are logged, the six entries stay, and they have no sprite.
			for (int i = 0; i < 5 && !scene.search.freshSearchResults; i++) Frame ();
			server.Dispose ();
			Frames (2);
			Assert.Contains ("WWW Error", log.ToString ());
			Assert.Equal (6, Entries ().Count);
			Assert.Null (Entries () [0].thumbnailImage.sprite);

			// A search to the stopped server fails and leaves the earlier kitten list in place.
			scene.searchPanel.SearchYouTube ("volcano");
			Frames (4);
			Assert.Contains ("Search failed", log.ToString ());
			Assert.Equal ("Kitten Plays Piano", Entries () [0].videoNameText.text);
		}
	}
}
