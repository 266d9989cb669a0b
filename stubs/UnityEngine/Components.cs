// Stand-in for the Unity engine's screen and sound components and assets (Camera, SpriteRenderer,
// MeshRenderer, Sprite, Animator, AudioSource, AudioClip, AudioListener, Texture2D): plain state,
// nothing is drawn or heard.
using System;
using System.Buffers.Binary;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Animator : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Pause()
		{
			isPlaying = false;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	public class AudioListener
	{
		public static float volume = 1;
	}

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }

		/// <summary>
		/// The size read from a PNG's header, or null when the bytes are no PNG.
		/// </summary>
		internal static Texture2D FromPng(byte[] data)
		{
			byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data == null || data.Length < 24)
				return null;
			for (int i = 0; i < signature.Length; i++)
				if (data[i] != signature[i])
					return null;
			return new Texture2D { width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20)) };
		}
	}
}
