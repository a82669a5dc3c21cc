// Stand-in for UnityEngine.ParticleSystem: no particles; keeps playing state, start values and the emission rate.
using System;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		MinMaxCurve m_rate = new MinMaxCurve(10f);
		[NonSerialized] bool m_playing;

		public bool isPlaying { get { return m_playing; } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		/// As in Unity, the child systems play and stop with this one unless told otherwise.
		public void Play(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.m_playing = true; }
		public void Stop(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.m_playing = false; }
		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
		}

		/// Writes through to its system, as Unity's module structs do.
		public struct EmissionModule
		{
			readonly ParticleSystem m_system;
			internal EmissionModule(ParticleSystem system) { m_system = system; }
			public MinMaxCurve rate { get { return m_system.m_rate; } set { m_system.m_rate = value; } }
		}
	}
}
