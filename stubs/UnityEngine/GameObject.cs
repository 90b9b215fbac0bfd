// Stand-in for UnityEngine.GameObject: active flags, components (GetComponent adds a missing one,
// as the scene or prefab would have held it, but on an object that the scene list says holds only
// the components it lists), the Unity 4 shortcut properties and Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public sealed class GameObject : Object {

		internal List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keep;		// DontDestroyOnLoad, on root objects
		internal bool asset;	// a prefab from Resources: in no scene
		internal string tagName = "Untagged";
		internal bool cover;	// the scene list's cover: catches the taps on what lies outside it
		internal bool only;		// holds only the components the scene list gives it
		Transform trans;

		public GameObject(string name) : this(name, false) {
		}

		internal GameObject(string name, bool isAsset) {
			this.name = name;
			asset = isAsset;
			trans = new Transform();
			trans.gameObject = this;
			components.Add(trans);
			if (!asset) Engine.roots.Add(this);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return tagName; } }
		public bool activeSelf { get { return activeSelfFlag; } }

		internal bool activeInHierarchy {
			get { return activeSelfFlag && !destroyed && (trans.parentTrans == null || trans.parentTrans.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			if (!was && activeInHierarchy) Engine.AwakeActive(this);
			else if (was && !activeInHierarchy) Engine.Disable(this);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			Engine.ClearSerializedFields(c);
			components.Add(c);
			if (activeInHierarchy) Engine.Awake(c);
			return c;
		}

		internal Component Existing(Type type) {
			return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		internal Component GetComponent(Type type) {
			return Existing(type) ?? (only ? null : AddComponent(type));
		}

		public T[] GetComponents<T>() where T : Component {
			return components.OfType<T>().Where(c => !c.destroyed).ToArray();
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return (Collider)Existing(typeof(Collider)) ?? AddComponent<BoxCollider>(); } }
		public Renderer renderer { get { return (Renderer)Existing(typeof(Renderer)) ?? AddComponent<MeshRenderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>
		/// An active object by name, or by a path of names ("objTank1/Body") that ends at it.
		/// Never creates one.
		/// </summary>
		public static GameObject Find(string name) {
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.AllObjects()) {
				if (!go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == parts[i]) {
					t = t.parentTrans;
					i--;
				}
				if (i < 0) return go;
			}
			return null;
		}
	}
}
