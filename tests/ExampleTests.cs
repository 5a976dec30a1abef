/*
 * Runs the example program against a local search server and checks its printed frames. Standard
 * input is replaced by a script, one line per frame: a blank line runs a bare frame, and the other
 * lines send page calls, key presses, typing, clicks or controller calls. The test expects a
 * search for volcano to list two entries, a click on the second to load vol002, and a reported
 * time of 30 seconds to move the slider. Escape must end the run before the script's last line is
 * read.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using YouTubeApi;
using YTVR;

namespace Tests
{
	public class ExampleTests
	{
		[Fact]
		public void MainRunsOneFramePerLineUntilEscape ()
		{
			string url = SearchJobTests.FreeUrl ();
			TextReader input = Console.In;
			TextWriter output = Console.Out;
			var printed = new StringWriter ();
			// uiActive is static, so a value left by an earlier test would carry into this run.
			YouTubeController.uiActive = true;
			using (new ApiServer (url)) {
				// Eleven lines come before and include "press escape", so eleven frames are
				// expected; "not read" would make a twelfth if escape did not stop the loop.
				Console.SetIn (new StringReader ("\npage ready\npress Return; type volcano\n\n\n\nclick 2\n\npage UpdateTime 30\n" +
				"call YouTubeController.ToggleQualityPanel\npress escape\nnot read\n"));
				Console.SetOut (printed);
				// Console streams are restored even if Main throws, so later tests print to the
				// real console.
				try {
					Example.Program.Main (new[] { url });
				} finally {
					Console.SetIn (input);
					Console.SetOut (output);
				}
			}
			// Blank lines are dropped so that only printed content is counted.
			string[] lines = printed.ToString ().Split (Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
			Assert.Equal (11, lines.Count (l => l.StartsWith ("frame ")));
			Assert.Contains ("[page] LoadVideo vol002", lines);
			// Frame 5 is two bare frames after typing at frame 3 and shows the two volcano results
			// on page 1, with no video loaded yet.
			Assert.Contains ("frame 5 | panels ControlsPanel,SliderPanel,SearchPanel | video -  | time - | slider 0.00 loaded 1.00 | playing extra-wide | res 0 " +
				"| stereo Off | flat | Page 1 entries 2 | cursor (0.00, 1.00, 9.95) free hit FlatScreen | yaw 0.0", lines);
			// 30 s of a 630 s video gives 30 / 630 ≈ 0.048, printed as 0.05; lines[^1] being frame
			// 11 shows nothing is printed after the escape frame.
			Assert.Equal ("frame 11 | panels ControlsPanel,SliderPanel,QualityPanel | video vol002 00:10:30 | time 00:30/10:30 | slider 0.05 loaded 1.00 " +
				"| playing extra-wide | res 1080 | stereo Off | flat | Page 1 entries 2 | cursor (0.00, 1.00, 9.95) free hit FlatScreen | yaw 0.0", lines [^1]);
		}
	}
}
