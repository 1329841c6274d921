// Stand-in for Unity's value types and services (UnityEngine.dll): vectors, time, screen, input, random,
// the log, PlayerPrefs (kept in a small text file), sound (prints the clip it plays), and the Android bridge
// (AndroidJavaClass), the stand-in for the ad, review and ranking plug-ins: it prints each call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 left {
			get { return new Vector3(-1f, 0f, 0f); }
		}

		public static Vector3 Scale(Vector3 a, Vector3 b) {
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator /(Vector3 a, float d) {
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}
	}

	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public static Quaternion identity {
			get { return new Quaternion { w = 1f }; }
		}

		/// <summary>
		/// Rotation by z, then x, then y degrees, as Unity's.
		/// </summary>
		public static Quaternion Euler(Vector3 euler) {
			double rx = euler.x * Math.PI / 360, ry = euler.y * Math.PI / 360, rz = euler.z * Math.PI / 360;
			float cx = (float)Math.Cos(rx), sx = (float)Math.Sin(rx), cy = (float)Math.Cos(ry), sy = (float)Math.Sin(ry);
			float cz = (float)Math.Cos(rz), sz = (float)Math.Sin(rz);
			return new Quaternion {
				x = cy * sx * cz + sy * cx * sz,
				y = sy * cx * cz - cy * sx * sz,
				z = cy * cx * sz - sy * sx * cz,
				w = cy * cx * cz + sy * sx * sz
			};
		}
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1f;
	}

	public static class Screen {
		public static int width = 1136;
		public static int height = 640;
	}

	public enum RuntimePlatform {
		Android
	}

	public static class Application {
		public static bool isEditor = false;
		/// <summary>
		/// Fixed to Android in this stub, unlike Unity, which reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
	}

	public enum KeyCode {
		None,
		Escape,
		Home
	}

	/// <summary>
	/// Input, set by the start for one frame.
	/// </summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseButtonDown;
		public static KeyCode keyHeld;

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && mouseButtonDown;
		}

		public static bool GetKey(KeyCode key) {
			return key == keyHeld;
		}
	}

	public static class Random {
		private static System.Random random = new System.Random();

		public static float value {
			get { return (float)random.NextDouble(); }
		}

		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// Kept in a text file of key=value lines: $PLAYERPREFS_FILE, or playerprefs.txt in the working folder.
	/// </summary>
	public static class PlayerPrefs {
		private static string path {
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; }
		}

		private static Dictionary<string, int> read() {
			if(!File.Exists(path)) {
				return new Dictionary<string, int>();
			}
			return File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
		}

		public static int GetInt(string key, int defaultValue) {
			int value;
			return read().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Dictionary<string, int> prefs = read();
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources {
		/// <summary>
		/// Does nothing here; Unity's unloads unreferenced assets and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() {
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void Play() {
			PlayOneShot(clip);
		}

		public void PlayOneShot(AudioClip sound) {
			if(sound != null) {
				Console.WriteLine("[sound] " + sound.name);
			}
		}
	}

	public class AndroidJavaObject {
		protected string className;

		public AndroidJavaObject(string className) {
			this.className = className;
		}

		/// <summary>
		/// Returns a new object named after the field instead of reading the Java field, as Unity's
		/// does.
		/// </summary>
		public T GetStatic<T>(string fieldName) {
			return (T)(object)new AndroidJavaObject(fieldName);
		}

		/// <summary>
		/// Only prints the call; Unity's invokes the Java static method.
		/// </summary>
		public void CallStatic(string methodName, params object[] args) {
			Console.WriteLine("[android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public override string ToString() {
			return className;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}
}
