// Stand-in for the Unity engine's maths, transforms, cameras and sphere-collider physics.
// A plain stand-in written for these scripts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		/// <summary>
		/// A zero vector gives NaN components here; Unity's normalized returns the zero vector.
		/// </summary>
		internal Vector3 normalized => this / (float)Math.Sqrt(Dot(this, this));
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion
	{
		/// <summary>
		/// Holds no rotation data, so identity is only the default value; Unity's identity is (0,
		/// 0, 0, 1).
		/// </summary>
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red => new Color(1, 0, 0);
		public static Color blue => new Color(0, 0, 1);
		public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
		public static Color green => new Color(0, 1, 0);
		public static Color cyan => new Color(0, 1, 1);
		public static Color white => new Color(1, 1, 1);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Abs(float f) => Math.Abs(f);
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
		public static float Sign(float f) => f >= 0 ? 1 : -1;
		internal static float Clamp01(float t) => t < 0 ? 0 : t > 1 ? 1 : t;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		static float Repeat(float t, float length) => t - (float)Math.Floor(t / length) * length;

		// The shortest way round from a to b.
		public static float LerpAngle(float a, float b, float t)
		{
			float delta = Repeat(b - a, 360);
			if (delta > 180) delta -= 360;
			return a + delta * Clamp01(t);
		}

		public static float PingPong(float t, float length) => length - Math.Abs(Repeat(t, length * 2) - length);

		// Smooth gradient noise: hashed unit gradients on the integer grid, blended with a quintic curve.
		public static float PerlinNoise(float x, float y)
		{
			int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
			float fx = x - x0, fy = y - y0;
			float u = Fade(fx), v = Fade(fy);
			float n0 = Lerp(Gradient(x0, y0, fx, fy), Gradient(x0 + 1, y0, fx - 1, fy), u);
			float n1 = Lerp(Gradient(x0, y0 + 1, fx, fy - 1), Gradient(x0 + 1, y0 + 1, fx - 1, fy - 1), u);
			return Clamp01(0.5f + 0.7071f * Lerp(n0, n1, v));
		}

		static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);

		static float Gradient(int ix, int iy, float dx, float dy)
		{
			uint h = (uint)(ix * 374761393 + iy * 668265263);
			h = (h ^ (h >> 13)) * 1274126177;
			double angle = (h ^ (h >> 16)) % 360 * Math.PI / 180;
			return (float)(Math.Cos(angle) * dx + Math.Sin(angle) * dy);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		/// <summary>
		/// Stored with no link to the parent, so moving a parent leaves its children where they
		/// are, unlike Unity.
		/// </summary>
		public Vector3 position { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
		public Transform parent { get; private set; }
		public Vector3 forward => Turn(Vector3.forward);

		public void SetParent(Transform p)
		{
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}

		/// <summary>
		/// Adds angles without wrapping, so they can go negative or past 360; Unity composes
		/// rotations and reads localEulerAngles back in 0 to 360.
		/// </summary>
		public void Rotate(Vector3 eulers) => localEulerAngles += eulers;
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		public void Translate(float x, float y, float z) => position += Turn(new Vector3(x, y, z));

		// Turns v by the angles as Unity orders them: z, then x, then y.
		internal Vector3 Turn(Vector3 v)
		{
			double ax = localEulerAngles.x * Math.PI / 180, ay = localEulerAngles.y * Math.PI / 180, az = localEulerAngles.z * Math.PI / 180;
			double x = v.x * Math.Cos(az) - v.y * Math.Sin(az), y = v.x * Math.Sin(az) + v.y * Math.Cos(az), z = v.z;
			double y2 = y * Math.Cos(ax) - z * Math.Sin(ax), z2 = y * Math.Sin(ax) + z * Math.Cos(ax);
			return new Vector3((float)(x * Math.Cos(ay) + z2 * Math.Sin(ay)), (float)y2, (float)(-x * Math.Sin(ay) + z2 * Math.Cos(ay)));
		}

		internal void CopyFrom(Transform t)
		{
			position = t.position;
			localEulerAngles = t.localEulerAngles;
			localScale = t.localScale;
			SetParent(t.parent);
			t.SetParent(null);
			foreach (var child in t.children.ToArray()) child.SetParent(this);
		}
	}

	public class RectTransform : Transform { }

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public class Collider : Component { }

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public static class Physics
	{
		/// <summary>
		/// Uses mask -1, every layer; Unity's default mask skips Ignore Raycast, and Unity hits
		/// every collider shape, not only spheres.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, -1);

		// The nearest sphere collider of an active object in the mask that the ray enters within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			foreach (var s in Host.components.OfType<SphereCollider>())
			{
				if (!s.gameObject.activeInHierarchy || (layerMask & (1 << s.gameObject.layer)) == 0) continue;
				Vector3 oc = ray.origin - s.transform.position;
				float b = Vector3.Dot(oc, ray.direction), c = Vector3.Dot(oc, oc) - s.radius * s.radius;
				if (b * b - c < 0) continue;
				float enter = -b - (float)Math.Sqrt(b * b - c);
				if (enter >= 0 && enter <= nearest)
				{
					nearest = enter;
					hitInfo.collider = s;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Camera : Component
	{
		// The camera on the object tagged MainCamera, else the first.
		public static Camera main
		{
			get
			{
				var cams = Host.components.OfType<Camera>().Where(c => c.gameObject.activeInHierarchy).ToList();
				// Unity gives null when no enabled camera is tagged MainCamera.
				return cams.FirstOrDefault(c => c.tag == "MainCamera") ?? cams.FirstOrDefault();
			}
		}

		// Vertical field of view 60 degrees over the screen; y grows upward from the bottom.
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float half = (float)Math.Tan(Math.PI / 6) / (Screen.height / 2f);
			var local = new Vector3((pos.x - Screen.width / 2f) * half, (pos.y - Screen.height / 2f) * half, 1);
			return new Ray(transform.position, transform.Turn(local));
		}
	}
}
