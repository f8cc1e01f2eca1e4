// Stand-in for the Unity engine's rendering, animation, particle and audio components, which hold the values
// the scripts set (nothing is drawn or heard), and the editor attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float depth, fieldOfView = 60f;
		// A plain perspective mapping: viewport (0..1, 0..1, distance) in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * Math.Max(l.z, 1e-3f), w = h * Screen.width / Screen.height;
			return new Vector3(0.5f + l.x / w / 2, 0.5f + l.y / h / 2, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * v.z, w = h * Screen.width / Screen.height;
			return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2 * w, (v.y - 0.5f) * 2 * h, v.z));
		}
	}

	public enum LightShadows { None, Soft }
	public class Light : Behaviour { public LightShadows shadows; }

	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Copies no pixels; Unity reads them from the screen into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}
	public class Sprite : Object { }
	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public void SetTextureOffset(string property, Vector2 offset) { mainTextureOffset = offset; }
	}

	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public Material[] materials = { new Material() };
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }

	// Holds the parameters the scripts set; triggers stay set until read by a test or the host.
	public class Animator : Behaviour
	{
		public float speed = 1f;
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public float pitch = 1f;
	}

	public class GUISkin : Object { }
	public static class GUI
	{
		public static GUISkin skin;
		/// <summary>
		/// Draws nothing and is never pressed; Unity's button returns true when it is clicked.
		/// </summary>
		public static bool Button(Rect position, string text) => false;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text = ""; public Color color = Color.white; }
}
