// Stand-in helper: reads the `key=value` text files that the PlayerPrefs and Umeng stand-ins keep
// in the current directory; a missing file holds nothing.
using System.Collections.Generic;
using System.IO;

static class KeyValueFile
{
	public static Dictionary<string, string> Read (string path)
	{
		var values = new Dictionary<string, string> ();
		if (!File.Exists (path))
			return values;
		foreach (string line in File.ReadAllLines (path)) {
			int eq = line.IndexOf ('=');
			if (eq > 0)
				values [line.Substring (0, eq)] = line.Substring (eq + 1);
		}
		return values;
	}
}
