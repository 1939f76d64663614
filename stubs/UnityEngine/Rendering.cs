// A stand-in for the Unity engine: camera, light, renderer, material, particles and sound, with
// only the members the game calls. Nothing is drawn or heard; state is kept so it can be read.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	// A pinhole camera at its transform: 60 degrees of view over a 1280 by 720 screen.
	public class Camera : Behaviour {
		const float width = 1280f, height = 720f;
		static readonly float focal = height / 2f / (float)Math.Tan(30.0 * Math.PI / 180.0);

		public static Camera main {
			get {
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.tag == "MainCamera")
						return c;
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 local = new Vector3((position.x - width / 2f) / focal, (position.y - height / 2f) / focal, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(width / 2f + focal * l.x / l.z, height / 2f + focal * l.y / l.z, l.z);
		}
	}

	public class Light : Behaviour {
		public float intensity = 1f;
		public float range = 10f;
	}

	public class Material {
		public Color color = Color.white;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly HashSet<string> keywords = new HashSet<string>();

		public Material() { }
		public Material(Material source) {
			color = source.color;
			colors = new Dictionary<string, Color>(source.colors);
			keywords = new HashSet<string>(source.keywords);
		}

		public void EnableKeyword(string keyword) { keywords.Add(keyword); }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : new Color(0f, 0f, 0f, 0f); }
	}

	// material gives this renderer its own copy of the shared material on first use.
	public class Renderer : Component {
		public Material sharedMaterial;
		[NonSerialized] Material instance;

		public Material material {
			get {
				if (instance == null)
					instance = new Material(sharedMaterial);
				return instance;
			}
		}
	}

	public static class DynamicGI {
		// There is no global illumination here.
		public static void SetEmissive(Renderer renderer, Color color) { }
	}

	public class ParticleSystem : Component {
		public float startSize = 1f;
		public float startSpeed = 5f;
		public float startLifetime = 5f;
		public bool isPlaying;

		public void Clear() { isPlaying = false; }
		public void Play() { isPlaying = true; }
	}

	// There is no sound device: Play counts the times played.
	public class AudioSource : Behaviour {
		public float pitch = 1f;
		public int timesPlayed;

		public void Play() { timesPlayed++; }
	}
}
