// Stand-in for Unity's maths and colours: Vector3, Quaternion, Color, Gradient and Mathf, as src/ calls them.
namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color yellow { get { return new Color(1, 1, 0); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color Lerp (Color x, Color y, float t) {
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
	}

	public struct GradientColorKey { public Color color; public float time; }
	public struct GradientAlphaKey { public float alpha; public float time; }

	/// <summary>
	/// Blends linearly between the keys, which are given in time order; outside them the end keys hold.
	/// </summary>
	public class Gradient {
		GradientColorKey[] colorKeys;
		GradientAlphaKey[] alphaKeys;

		public void SetKeys (GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) {
			this.colorKeys = colorKeys;
			this.alphaKeys = alphaKeys;
		}

		public Color Evaluate (float time) {
			int c = 1, a = 1;
			while (c < colorKeys.Length - 1 && time > colorKeys[c].time) c++;
			while (a < alphaKeys.Length - 1 && time > alphaKeys[a].time) a++;
			GradientColorKey c0 = colorKeys[c - 1], c1 = colorKeys[c];
			GradientAlphaKey a0 = alphaKeys[a - 1], a1 = alphaKeys[a];
			Color result = Color.Lerp(c0.color, c1.color, (time - c0.time) / (c1.time - c0.time));
			result.a = Mathf.Lerp(a0.alpha, a1.alpha, (time - a0.time) / (a1.time - a0.time));
			return result;
		}
	}

	public static class Mathf {
		public static float Clamp01 (float t) { return t < 0 ? 0 : t > 1 ? 1 : t; }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		/// <summary>
		/// C#'s % keeps the sign of t, so a negative t gives a negative result here; Unity's
		/// PingPong stays between 0 and length, e.g. t -1 with length 2 gives 1 there and -1 here.
		/// </summary>
		public static float PingPong (float t, float length) {
			float m = t % (2 * length);
			return m > length ? 2 * length - m : m;
		}
	}
}
