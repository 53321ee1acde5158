// Stand-in for the Umeng analytics SDK and the server that serves its online parameters: events are
// printed, and the parameters come from OnlineConfig.txt (one `key=value` a line) in the current directory.
using System;
using System.Collections.Generic;

namespace Umeng
{
	public static class Analytics
	{
		static Dictionary<string, string> config = new Dictionary<string, string> ();

		public static void Event (string eventId)
		{
			Console.WriteLine ("umeng event: " + eventId);
		}

		public static void UpdateOnlineConfig ()
		{
			config = KeyValueFile.Read ("OnlineConfig.txt");
		}

		// Like the SDK, a missing key answers "".
		public static string GetConfigParamForKey (string key)
		{
			string value;
			return config.TryGetValue (key, out value) ? value : "";
		}
	}
}
