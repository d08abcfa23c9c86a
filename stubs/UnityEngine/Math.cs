// Stand-in for the Unity engine: the vector, rotation and colour values that the scripts use.
using System;

namespace UnityEngine {
	/// <summary>
	/// Its == is the record's exact field comparison, unlike Unity's Vector3, where == also holds
	/// for vectors within about 1e-5 of each other.
	/// </summary>
	public record struct Vector3 (float x, float y, float z) {
		// Lands exactly on target when it is within reach.
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
			var distance = (float)Math.Sqrt (dx * dx + dy * dy + dz * dz);
			if (distance <= maxDistanceDelta || distance == 0) {
				return target;
			}
			var step = maxDistanceDelta / distance;
			return new Vector3 (current.x + dx * step, current.y + dy * step, current.z + dz * step);
		}
	}

	public record struct Quaternion (float x, float y, float z, float w) {
		// Degrees, turned about z, then x, then y.
		public static Quaternion Euler (float x, float y, float z) {
			double h = Math.PI / 360, cx = Math.Cos (x * h), sx = Math.Sin (x * h), cy = Math.Cos (y * h), sy = Math.Sin (y * h), cz = Math.Cos (z * h), sz = Math.Sin (z * h);
			return new Quaternion ((float)(cy * sx * cz + sy * cx * sz), (float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz), (float)(cy * cx * cz + sy * sx * sz));
		}

		// Along the shorter arc; t is clamped to 0..1.
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			t = Math.Clamp (t, 0, 1);
			double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, wa = 1 - t, wb = t;
			if (dot < 0) {
				dot = -dot;
				wb = -t;
			}
			if (dot < 0.9995) {
				double angle = Math.Acos (dot), sin = Math.Sin (angle);
				wa = Math.Sin ((1 - t) * angle) / sin;
				wb = Math.Sign (wb) * Math.Sin (t * angle) / sin;
			}
			return new Quaternion ((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y), (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w));
		}
	}

	/// <summary>
	/// Exact == here too, where Unity's Color compares approximately.
	/// </summary>
	public record struct Color (float r, float g, float b, float a = 1) {
		public static Color black { get { return new Color (0, 0, 0); } }
		public static Color white { get { return new Color (1, 1, 1); } }
		public static Color grey { get { return new Color (0.5f, 0.5f, 0.5f); } }

		public static Color Lerp (Color a, Color b, float t) {
			t = Math.Clamp (t, 0, 1);
			return new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}
}
