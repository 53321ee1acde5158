// Stand-in for the parts of the Unity engine that the scripts call. The host (the example, a test)
// plays the engine: it sets Time.time and Input.releasedKey each frame and calls the scripts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The device's storage: int values in PlayerPrefs.txt in the current directory, read on each
	// get and written on each set, so that they last from one launch to the next.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";

		public static int GetInt (string key, int defaultValue)
		{
			string text;
			int value;
			return KeyValueFile.Read (file).TryGetValue (key, out text) && int.TryParse (text, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			var values = KeyValueFile.Read (file);
			values [key] = value.ToString ();
			File.WriteAllLines (file, values.Select (pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		public static float Range (float min, float max)
		{
			return min + (float)random.NextDouble () * (max - min);
		}

		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}
	}

	public static class Time
	{
		public static float time;
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		public static KeyCode? releasedKey;

		public static bool GetKeyUp (KeyCode key)
		{
			return releasedKey == key;
		}
	}

	public class MonoBehaviour
	{
	}

	// The JNI bridge: a Java class name resolves to the stand-in type of that full name in stubs/.
	public class AndroidJavaClass
	{
		readonly Type type;

		public AndroidJavaClass (string className)
		{
			type = typeof (AndroidJavaClass).Assembly.GetType (className, true);
		}

		public T GetStatic<T> (string fieldName)
		{
			FieldInfo field = type.GetField (fieldName) ?? throw new MissingFieldException (type.FullName, fieldName);
			return (T)(object)new AndroidJavaObject (field.GetValue (null));
		}
	}

	public class AndroidJavaObject
	{
		readonly object target;

		public AndroidJavaObject (object target)
		{
			this.target = target;
		}

		public void Call (string methodName, params object[] args)
		{
			Call<object> (methodName, args);
		}

		public T Call<T> (string methodName, params object[] args)
		{
			MethodInfo method = target.GetType ().GetMethod (methodName) ?? throw new MissingMethodException (target.GetType ().FullName, methodName);
			return (T)method.Invoke (target, args);
		}
	}
}
