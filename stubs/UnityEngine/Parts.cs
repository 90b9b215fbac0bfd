// Stand-in for the engine's scene parts: camera and the tap raycast (the host names the tapped
// object; the ray hits it when it has an enabled collider), colliders, rigidbodies, renderers,
// animation, audio and particles (they keep what is set on them; a clip that isn't there plays at
// once to its end), and asset bundles (no downloads here).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public sealed class Camera : Behaviour {

		/// <summary>
		/// The first camera of an active object.
		/// </summary>
		public static Camera main {
			get { return (Camera)Object.FindObjectOfType(typeof(Camera)); }
		}

		public Ray ScreenPointToRay(Vector3 position) {
			return new Ray { target = Input.tapped };
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			return position;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return position;
		}
	}

	public struct Ray {
		internal GameObject target;
	}

	public struct RaycastHit {
		public Collider collider { get; internal set; }
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			if (ray.target == null || !ray.target.activeInHierarchy) return false;
			Collider c = (Collider)ray.target.Existing(typeof(Collider));
			if (c == null || !c.enabled) return false;
			hitInfo.collider = c;
			return true;
		}
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public sealed class BoxCollider : Collider {
	}

	public enum RigidbodyConstraints {
		None = 0,
		FreezePositionY = 4,
		FreezeAll = 126,
	}

	public sealed class Rigidbody : Component {
		public RigidbodyConstraints constraints { get; set; }
	}

	public class Material : Object {
		public Color color { get; set; }
	}

	public class Renderer : Component {
		Material mat = new Material();

		public Material material { get { return mat; } }
	}

	public class MeshRenderer : Renderer {
	}

	public sealed class AnimationState {
		public float normalizedTime { get; set; }
		public float speed { get; set; } = 1f;
	}

	public sealed class AnimationClip : Object {
	}

	public sealed class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public bool isPlaying { get { return false; } }

		public AnimationState this[string name] {
			get {
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		public bool Play(string animation) {
			this[animation].normalizedTime = 1f;
			return true;
		}

		public void Stop() {
		}
	}

	public class AudioClip : Object {
	}

	public sealed class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		public void Play() {
		}

		public void Stop() {
		}

		public void PlayOneShot(AudioClip clip) {
		}
	}

	public sealed class ParticleSystem : Component {
		public bool loop { get; set; }
		public float startDelay { get; set; }
		public float time { get; set; }

		public void Play() {
		}

		public void Stop() {
		}
	}

	public sealed class AssetBundle : Object {
		public Object Load(string name, System.Type type) {
			return Resources.Load(name);
		}

		public void Unload(bool unloadAllLoadedObjects) {
		}
	}

	/// <summary>
	/// A download that is done at once and holds nothing: there is no asset server here.
	/// </summary>
	public sealed class WWW {
		public WWW(string url) {
		}

		public bool isDone { get { return true; } }
		public string error { get { return null; } }
		public byte[] bytes { get { return new byte[0]; } }
		public AssetBundle assetBundle { get { return new AssetBundle(); } }
	}
}
