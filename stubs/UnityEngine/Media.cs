// Stand-in for the Unity engine (not the engine): sound, animation and the old GUIText. Nothing is
// heard or drawn; each keeps its state where a caller can read it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public bool mute;
		public float volume = 1, pitch = 1;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value) { floats[name] = value; }

		public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0; }
	}

	// Straight lines between keys, held past the ends.
	public class AnimationCurve
	{
		readonly List<Vector3> keys = new List<Vector3>();

		public int AddKey(float time, float value)
		{
			int i = keys.FindIndex(k => k.x > time);
			if (i < 0)
				i = keys.Count;
			keys.Insert(i, new Vector3(time, value, 0));
			return i;
		}

		public float Evaluate(float time)
		{
			if (keys.Count == 0)
				return 0;
			if (time <= keys[0].x)
				return keys[0].y;
			for (int i = 1; i < keys.Count; i++)
				if (time <= keys[i].x)
					return Mathf.Lerp(keys[i - 1].y, keys[i].y, (time - keys[i - 1].x) / (keys[i].x - keys[i - 1].x));
			return keys[keys.Count - 1].y;
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}
}
