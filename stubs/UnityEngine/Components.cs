// Stands in for the engine's rendering, animation, audio, particle, camera and light components. They keep
// state only (nothing is drawn or heard); animations run for their clip's length and then send their end event.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		/// <summary>
		/// Any name gives a shader in this stub, made on first request and kept for later ones,
		/// unlike Unity, which returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s))
			{
				s = new Shader { name = name };
				shaders[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			shader = source.shader;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool ownMaterial;

		internal override void CopyState()
		{
			ownMaterial = false;
		}

		// The first use makes this renderer's own copy, as with the engine.
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					sharedMaterial = sharedMaterial == null ? new Material(Shader.Find("Diffuse")) : new Material(sharedMaterial);
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				ownMaterial = true;
			}
		}

		public Material[] materials
		{
			// Always a single material here, where Unity returns every material on the renderer.
			get { return new[] { material }; }
			set { material = value.Length > 0 ? value[0] : null; }
		}

		public Bounds bounds
		{
			// Centred on the transform with its lossy scale as size in this stub, where Unity
			// gives the world-space bounds of the rendered mesh.
			get { return new Bounds(transform.position, transform.lossyScale); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[2];
		internal float startWidth = 1, endWidth = 1;
		internal Color startColor = Color.white, endColor = Color.white;

		internal override void CopyState()
		{
			base.CopyState();
			positions = (Vector3[])positions.Clone();
		}

		public void SetVertexCount(int count)
		{
			Array.Resize(ref positions, count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			return positions[index];
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}
	}

	public class AnimationClip : Object
	{
		public float length;
		// The method sent to the animated object when the clip ends (may be null).
		public string endEvent;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1;
		public bool enabled;
		public WrapMode wrapMode;

		public float length { get { return clip.length; } }

	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		internal override void CopyState()
		{
			states = states.ToDictionary(s => s.Key, s => new AnimationState { name = s.Value.name, clip = s.Value.clip, wrapMode = s.Value.wrapMode });
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode };
			if (this.clip == null)
				this.clip = clip;
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				return states.TryGetValue(name, out s) ? s : null;
			}
		}

		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }

		public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play()
		{
			if (clip == null)
				return false;
			AnimationState s = states.Values.FirstOrDefault(st => st.clip == clip);
			return s != null && Play(s.name);
		}

		// Starts the clip from its beginning and stops the others.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in states.Values)
				other.enabled = false;
			s.time = 0;
			s.enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values)
			{
				s.enabled = false;
				s.time = 0;
			}
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
			{
				s.enabled = false;
				s.time = 0;
			}
		}

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.Values.ToList())
			{
				if (!s.enabled)
					continue;
				s.time += dt * s.speed;
				if (s.time < s.clip.length)
					continue;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				// PingPong wraps the same as Loop in this stub, where Unity plays the clip
				// backwards on every other pass.
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
					s.time = s.clip.length > 0 ? s.time % s.clip.length : 0;
				else if (mode != WrapMode.ClampForever)
				{
					s.enabled = false;
					s.time = 0;
				}
				if (!string.IsNullOrEmpty(s.clip.endEvent))
					gameObject.SendMessage(s.clip.endEvent, null, SendMessageOptions.RequireReceiver);
			}
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) : this(time, value, 0, 0) { }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys.OrderBy(k => k.time).ToArray();
		}

		public int length { get { return keys.Length; } }

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, 0), new Keyframe(timeEnd, valueEnd, 0, 0));
		}

		// Hermite interpolation between the keys around the time; clamped outside them.
		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0;
			if (time <= keys[0].time)
				return keys[0].value;
			if (time >= keys[keys.Length - 1].time)
				return keys[keys.Length - 1].value;
			int i = 0;
			while (time > keys[i + 1].time)
				i++;
			Keyframe a = keys[i], b = keys[i + 1];
			float span = b.time - a.time;
			float t = (time - a.time) / span;
			float t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * span * a.outTangent
				+ (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * span * b.inTangent;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// Plays nothing: a clip "plays" for its length (game time), or for ever when looping.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float minVolume;
		public float maxVolume = 1;
		public float pitch = 1;
		public bool loop;
		bool playing;
		float startedAt;

		public bool isPlaying
		{
			get
			{
				if (!playing || clip == null)
					return false;
				return loop || Time.time < startedAt + clip.length / Math.Max(Math.Abs(pitch), 0.01f);
			}
		}

		public void Play()
		{
			if (clip == null)
				return;
			playing = true;
			startedAt = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}

		/// <summary>
		/// Both overloads ignore their arguments and do nothing, where Unity plays the clip once
		/// alongside whatever is already playing.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	// Emits nothing visible; keeps how long its last particles would live, for ParticleAnimator.autodestruct.
	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public float maxEnergy = 3;
		public float maxEmission = 50;
		float aliveUntil;
		bool hadParticles;

		/// <summary>
		/// Only 1 or 0 in this stub, where Unity gives the number of live particles.
		/// </summary>
		public int particleCount { get { return hadParticles && Time.time < aliveUntil ? 1 : 0; } }

		public void Emit()
		{
			hadParticles = true;
			aliveUntil = Time.time + maxEnergy;
		}

		public void Emit(int count)
		{
			if (count > 0)
				Emit();
		}

		internal void Tick()
		{
			if (enabled && emit && maxEmission > 0)
				Emit();
			ParticleAnimator animator = GetComponent<ParticleAnimator>();
			if (animator != null && animator.autodestruct && hadParticles && particleCount == 0)
				Destroy(gameObject);
		}
	}

	public class ParticleAnimator : Component
	{
		public Vector3 force;
		public bool autodestruct;
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0);

		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1;
	}
}
