// Stand-in for UnityEngine.Transform: the hierarchy, positions (world = parent + local, with no
// rotation or scale applied), and Find by path, which makes a child that no scene or prefab here
// holds.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Transform : Component, IEnumerable {

		internal Transform parentTrans;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localEulerAngles;
		public Quaternion localRotation;

		public Transform parent {
			get { return parentTrans; }
			set {
				bool was = gameObject.activeInHierarchy;
				if (parentTrans != null) parentTrans.children.Remove(this);
				else Engine.roots.Remove(gameObject);
				parentTrans = value;
				if (value != null) {
					value.children.Add(this);
					gameObject.keep = false;
				}
				else if (!gameObject.asset) Engine.roots.Add(gameObject);
				if (!was && gameObject.activeInHierarchy) Engine.AwakeActive(gameObject);
				else if (was && !gameObject.activeInHierarchy) Engine.Disable(gameObject);
			}
		}

		internal Transform root { get { return parentTrans == null ? this : parentTrans.root; } }

		public Vector3 position {
			// World position is the parent's position plus the local one, with no parent rotation
			// or scale applied, unlike Unity.
			get { return parentTrans == null ? localPosition : parentTrans.position + localPosition; }
			set { localPosition = parentTrans == null ? value : value + parentTrans.position * -1f; }
		}

		public Quaternion rotation {
			get { return localRotation; }
			set { localRotation = value; }
		}

		public void Translate(Vector3 translation) {
			localPosition += translation;
		}

		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = t.children.Find(c => c.gameObject.name == part && !c.gameObject.destroyed);
				// A missing child is created here and returned, where Unity's Transform.Find
				// returns null.
				if (next == null) {
					next = new GameObject(part, gameObject.asset).transform;
					next.parent = t;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) {
			return Find(name);
		}

		public void DetachChildren() {
			foreach (Transform c in children.ToArray()) c.parent = null;
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}
}
