// Stand-in for the Unity engine's drawn things: materials, renderers, lights, sprites and particles.
// A plain stand-in written for these scripts: there is no renderer, they hold what the code sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string name, Color value) => colors[name] = value;
		public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : new Color(0, 0, 0, 0);
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0;
	}

	public class Renderer : Component
	{
		Material own;
		/// <summary>
		/// The first read makes a blank material named after the object, whereas Unity copies the
		/// shared material.
		/// </summary>
		public Material material { get => own ?? (own = new Material { name = name }); set => own = value; }
	}

	public class Light : Component
	{
		public Color color = Color.white;
		public float intensity = 1;
		public float range = 10;
	}

	public class Sprite : Object { }

	public enum ParticleSystemEmissionType { Time }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public float startLifetime = 5;
		public Color startColor = Color.white;
		public float startSize = 1;
		float radius;
		ParticleSystemEmissionType emissionType;
		MinMaxCurve rate;

		/// <summary>
		/// Play only sets the flag, and no particles are made, unlike Unity.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public ShapeModule shape => new ShapeModule { system = this };
		public EmissionModule emission => new EmissionModule { system = this };

		public struct ShapeModule
		{
			internal ParticleSystem system;
			public float radius { get => system.radius; set => system.radius = value; }
		}

		public struct EmissionModule
		{
			internal ParticleSystem system;
			public ParticleSystemEmissionType type { get => system.emissionType; set => system.emissionType = value; }
			public MinMaxCurve rate { get => system.rate; set => system.rate = value; }
		}

		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
		}

		public struct Particle { }
	}

	public struct Particle { }

	public class ParticleEmitter : Component
	{
		public Particle[] particles = new Particle[0];
	}

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation;
		public Vector3 rndForce;
	}
}
