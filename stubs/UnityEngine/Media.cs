// Stand-in for the Unity engine's media: renderers, materials, textures, animations and audio.
// Nothing is drawn or heard; what is played is logged.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color;
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public bool HasProperty(string propertyName) { return properties.ContainsKey(propertyName); }
		public void SetTexture(string propertyName, Texture texture) { properties[propertyName] = texture; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}

	public class Animation : Behaviour
	{
		public void Play(string clip) { Debug.Log("Animation " + gameObject.name + ": " + clip); }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;

		public void Play() { isPlaying = true; }
		/// <summary>
		/// The body is empty, so nothing is played or logged, where Unity plays the clip once.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void Stop() { isPlaying = false; }
	}
}
