// Stand-in for the Unity engine's sound, art, animation, particles, cameras and 2D physics: they keep
// the values set on them and draw or play nothing. Also the coroutine yield instructions.
using System;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop or Pause is called, even with no clip set or after a
		/// non-looping clip would have finished; in Unity it turns false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Always returns an empty array here, whereas Unity returns the texture's pixels encoded
		/// as a PNG file.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	/// <summary>A blank sprite: art is not shipped.</summary>
	public class Sprite : Object
	{
		public Rect rect;
		public Vector2 pivot;
		public Bounds bounds;
		public Texture2D texture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public class RuntimeAnimatorController : Object { }

	/// <summary>Keeps the parameters set on it; no clip runs and no animation event fires.</summary>
	public class Animator : Behaviour
	{
		readonly System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;

		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters.Remove(name); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
		public void Rebind() { parameters.Clear(); }
		public void Play(string stateName) { parameters["state"] = stateName; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Clear() { }
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return FindObjectOfType<Camera>(); } }
		/// <summary>
		/// Returns the screen point unchanged, whereas Unity maps it through the camera's view and
		/// projection into world space.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
	}

	public class Collider2D : Behaviour { }

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	/// <summary>Nothing is hit: there are no colliders without the scene file.</summary>
	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return new RaycastHit2D(); }
	}

	public struct LayerMask
	{
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "FrontEfc" };
		public int value;
		public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (var n in layerNames)
			{
				int i = NameToLayer(n);
				if (i >= 0) mask |= 1 << i;
			}
			return mask;
		}
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}
}
