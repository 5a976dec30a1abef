// Stands in for the video service's Data API v3, which these machines cannot reach: a small local
// server with the search and videos endpoints and thumbnails, answering from the catalogue beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace YouTubeApi
{
	public class CatalogueVideo
	{
		public string id, title, description, channel, date, duration;
	}

	public class ApiServer : IDisposable
	{
		static readonly JsonSerializerOptions fields = new JsonSerializerOptions { IncludeFields = true };
		readonly HttpListener listener = new HttpListener ();
		readonly string baseUrl, basePath;
		readonly List<CatalogueVideo> catalogue;
		readonly byte[] thumbnail;

		/// <summary>Serves baseUrl, which ends with a slash.</summary>
		public ApiServer (string baseUrl)
		{
			this.baseUrl = baseUrl;
			basePath = new Uri (baseUrl).AbsolutePath;
			catalogue = JsonSerializer.Deserialize<List<CatalogueVideo>> (Resource ("catalogue.json"), fields);
			thumbnail = Resource ("thumbnail.png");
			listener.Prefixes.Add (baseUrl);
			listener.Start ();
			new Thread (Serve) { IsBackground = true }.Start ();
		}

		static byte[] Resource (string name)
		{
			var bytes = new MemoryStream ();
			typeof(ApiServer).Assembly.GetManifestResourceStream (name).CopyTo (bytes);
			return bytes.ToArray ();
		}

		void Serve ()
		{
			while (listener.IsListening) {
				HttpListenerContext context;
				try {
					context = listener.GetContext ();
				} catch (Exception) {
					return;
				}
				using (HttpListenerResponse response = context.Response) {
					byte[] body = Answer (context.Request, response);
					response.OutputStream.Write (body, 0, body.Length);
				}
			}
		}

		byte[] Answer (HttpListenerRequest request, HttpListenerResponse response)
		{
			string path = request.Url.AbsolutePath;
			string query = request.QueryString ["q"] ?? "", ids = request.QueryString ["id"] ?? "";
			object answer;
			// Unlike the Data API, whose search and videos calls need a key and a part parameter,
			// any request is answered here without them; search keeps every entry whose title or
			// description contains each word of q, ignoring case, and takes at most maxResults.
			if (path == basePath + "search") {
				string[] words = query.Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
				int max = int.TryParse (request.QueryString ["maxResults"], out int m) ? m : 5;
				answer = new { items = catalogue.Where (v => words.All (w => Contains (v.title, w) || Contains (v.description, w))).Take (max)
					.Select (v => new { id = new { videoId = v.id }, snippet = new {
							publishedAt = v.date, title = v.title, description = v.description, channelTitle = v.channel,
							thumbnails = new { @default = new { url = baseUrl + "thumbnails/" + v.id + ".png", width = 120, height = 90 } }
						}
					})
				};
			} else if (path == basePath + "videos") {
				answer = new { items = catalogue.Where (v => ids.Split (',').Contains (v.id))
					.Select (v => new { id = v.id, contentDetails = new { duration = v.duration } })
				};
			} else if (path.StartsWith (basePath + "thumbnails/") && path.EndsWith (".png")) {
				// Every thumbnail path gives the same image, whatever the video id in it.
				response.ContentType = "image/png";
				return thumbnail;
			} else {
				response.StatusCode = 404;
				return Encoding.UTF8.GetBytes ("not found");
			}
			response.ContentType = "application/json";
			return JsonSerializer.SerializeToUtf8Bytes (answer);
		}

		static bool Contains (string text, string word) { return text.Contains (word, StringComparison.OrdinalIgnoreCase); }

		public void Dispose () { listener.Close (); }

		/// <summary>Serves the URL given as the argument until the process is stopped.</summary>
		public static void Main (string[] args)
		{
			string url = args.Length > 0 ? args [0] : "http://127.0.0.1:8089/";
			using (new ApiServer (url)) {
				Console.WriteLine ("Data API replacement serving " + url);
				Thread.Sleep (Timeout.Infinite);
			}
		}
	}
}
