// Stand-in for Unity's time, input, device, sound, camera and resource calls, with the hooks that the example sets and reads.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float time, realtimeSinceStartup, deltaTime = 1f / 60;
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static Vector3 acceleration;
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		// The key held down during the next frame only.
		internal static KeyCode? keyDown;

		public static float GetAxis (string axisName) { return axes.GetValueOrDefault(axisName); }
		public static bool GetKeyDown (KeyCode key) { return keyDown == key; }
	}

	public enum RuntimePlatform { Android, WindowsPlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.Android;
		internal static bool quitCalled;
		public static void Quit () { quitCalled = true; }
	}

	public static class Handheld {
		internal static int vibrations;
		public static void Vibrate () { vibrations++; }
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public class AudioClip : Object {}

	public class AudioSource : Component {
		internal static List<string> played = new List<string>();
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { played.Add(clip.name); }
		// Nothing plays through the source itself, so there is nothing to stop.
		public void Stop () {}
	}

	public class Animation : Component {}

	public enum CameraClearFlags { SolidColor }

	public class Camera : Component {
		public CameraClearFlags clearFlags;
		public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }
	}

	public class RPC : System.Attribute {}

	public static class Resources {
		static List<GameObject> prefabs = new List<GameObject>();

		// Takes a prefab out of the running scene and keeps it for Load.
		internal static void Add (GameObject prefab) {
			foreach (GameObject g in prefab.Tree()) GameObject.scene.Remove(g);
			prefabs.Add(prefab);
		}
		public static Object Load (string path) { return prefabs.FirstOrDefault(p => p.name == path); }
	}
}
