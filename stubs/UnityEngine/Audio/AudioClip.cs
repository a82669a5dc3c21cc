// Stand-in for UnityEngine.AudioClip: a named clip with a length and no sound data.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		AudioClip() { }
		public float length { get; private set; }
		public int frequency { get; private set; }
		public int samples { get; private set; }

		/// stand-in only: a blank clip of the given length (44100 Hz), for scenes built in code.
		public static AudioClip Create(string name, float lengthSeconds)
		{
			return new AudioClip { name = name, length = lengthSeconds, frequency = 44100, samples = Mathf.RoundToInt(lengthSeconds * 44100f) };
		}
	}
}
