// Stand-in for the Unity engine (stubs/UnityEngine): sound, particles, light, materials, textures
// and the immediate GUI keep their fields and flags only. Nothing plays or renders; what OnGUI drew
// is kept for the host to read (Host.drawn).
using System;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Shader : Object { }

	// Each renderer holds its own material, copied along with it.
	[Serializable]
	public class Material
	{
		public Shader shader;
		public Color color = new Color(1, 1, 1);
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture2D : Object
	{
		public int width;
		public int height;
		public TextureWrapMode wrapMode;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public enum ScaleMode { StretchToFill }

	[Serializable]
	public class GUIStyle
	{
		public string name;
		public int fontSize;
	}

	// One thing that OnGUI drew in the last frame.
	public class GUIItem
	{
		public string kind;
		public Rect rect;
		public string text;
		public Texture2D texture;
		public int depth;
		public GUIStyle style;
	}

	public static class GUI
	{
		public static int depth;
		static string nextControlName;

		public static void DrawTexture(Rect position, Texture2D image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		public static void DrawTexture(Rect position, Texture2D image, ScaleMode scaleMode)
		{
			Host.drawn.Add(new GUIItem { kind = "Texture", rect = position, texture = image, depth = depth });
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			nextControlName = null;
			Host.drawn.Add(new GUIItem { kind = "Label", rect = position, text = text, depth = depth, style = style });
		}

		public static void SetNextControlName(string name) { nextControlName = name; }

		// Returns the text, or what the host typed into this control, cut to maxLength.
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			string control = nextControlName;
			nextControlName = null;
			string typed;
			if (control != null && Host.typed.TryGetValue(control, out typed))
			{
				Host.typed.Remove(control);
				text = typed;
			}
			if (text != null && text.Length > maxLength) text = text.Substring(0, maxLength);
			Host.drawn.Add(new GUIItem { kind = "TextField", rect = position, text = text, depth = depth, style = style });
			return text;
		}
	}
}
