// Stand-in for the Unity engine (not the engine itself): camera projection, and plain data for what
// the engine would draw or play (renderers, lights, sound, animation, particles).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;

		float HalfHeight(float depth)
		{
			return orthographic ? orthographicSize : depth * Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / (float)System.Math.Cos(fieldOfView * Mathf.Deg2Rad / 2);
		}

		/// <summary>Pixels from the bottom left, and z the depth in front of the camera (negative behind it).</summary>
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float halfH = HalfHeight(System.Math.Abs(local.z)), halfW = halfH * Screen.width / Screen.height;
			if (halfH == 0) return new Vector3(Screen.width / 2f, Screen.height / 2f, local.z);
			return new Vector3((local.x / halfW + 1) / 2 * Screen.width, (local.y / halfH + 1) / 2 * Screen.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			float halfH = HalfHeight(System.Math.Abs(screen.z)), halfW = halfH * Screen.width / Screen.height;
			Vector3 local = new Vector3((screen.x / Screen.width * 2 - 1) * halfW, (screen.y / Screen.height * 2 - 1) * halfH, screen.z);
			return transform.position + transform.rotation * local;
		}
	}

	/// <summary>A blank box: its bounds are its transform's position and scale.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class Light : Behaviour { }
	public class Material : Object { }

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	/// <summary>Keeps what it would play; no sound is made.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool playOnAwake = true;
		public float maxDistance = 500;
		public float dopplerLevel = 1;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	public class AnimationClip : Object
	{
		public float length = 1;
	}

	public class AnimationState
	{
		public float speed = 1;
		public float time;
	}

	/// <summary>Keeps each state's speed and time; nothing is animated.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
				return s;
			}
		}
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}
}
