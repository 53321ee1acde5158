// Plays the engine's part: refreshes AdController at launch as the game does, starts the Quit script,
// then runs one frame for each line of standard input (a KeyCode name releases that key, the name of
// a public static AdController method without parameters calls it).
using System;
using System.Diagnostics;
using System.Reflection;
using AdPlugController;
using com.unity3d.player;
using UnityEngine;

class Program
{
	static void Main ()
	{
		AdController.refreshAdController ();
		var quit = new Quit ();
		invoke (quit, "Start");
		var clock = Stopwatch.StartNew ();
		string line;
		while (!UnityPlayer.calls.Contains ("exitGame") && (line = Console.ReadLine ()) != null) {
			line = line.Trim ();
			Time.time = (float)clock.Elapsed.TotalSeconds;
			MethodInfo method = typeof (AdController).GetMethod (line, BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes);
			if (Enum.IsDefined (typeof (KeyCode), line))
				Input.releasedKey = Enum.Parse<KeyCode> (line);
			else if (method != null) {
				object result = method.Invoke (null, null);
				if (method.ReturnType != typeof (void))
					Console.WriteLine (result);
			} else
				Console.WriteLine ("unknown: " + line);
			invoke (quit, "Update");
			Input.releasedKey = null;
		}
	}

	// The engine calls a script's private Start and Update by name.
	static void invoke (MonoBehaviour script, string name)
	{
		script.GetType ().GetMethod (name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke (script, null);
	}
}
