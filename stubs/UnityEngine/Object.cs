// Stand-in for UnityEngine.Object: names, fake null for destroyed objects, and the statics the
// scripts call unqualified (Instantiate, Destroy, DontDestroyOnLoad, FindObjectOfType).
using System;
using System.Linq;

namespace UnityEngine {

	public class Object {

		internal bool destroyed;
		string objName;

		public string name {
			get { GameObject go = Owner; return (object)go != null ? go.name : objName; }
			set { GameObject go = Owner; if ((object)go != null) go.name = value; else objName = value; }
		}

		GameObject Owner { get { Component c = this as Component; return (object)c != null ? c.gameObject : null; } }

		internal bool IsDead { get { GameObject go = Owner; return destroyed || ((object)go != null && go.destroyed); } }

		public static bool operator ==(Object x, Object y) {
			bool xNull = (object)x == null || x.IsDead;
			bool yNull = (object)y == null || y.IsDead;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) {
			return !(x == y);
		}

		public override bool Equals(object other) {
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Copies a GameObject and its children into the loaded scene, named "name(Clone)"; the
		/// components are new ones of the same types, with the values the scene list gives them.
		/// </summary>
		public static Object Instantiate(Object original) {
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Engine.Clone(go, null);
			copy.name = go.name + "(Clone)";
			Engine.AwakeActive(copy);
			if (original is Component) return copy.GetComponent(original.GetType());
			return copy;
		}

		/// <summary>
		/// Destruction happens at the end of the frame; until then the object still compares
		/// unequal to null.
		/// </summary>
		public static void Destroy(Object obj) {
			if ((object)obj != null) Engine.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(Object obj) {
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keep = true;
		}

		/// <summary>
		/// The first component of the type on an active object of the scene.
		/// </summary>
		public static Object FindObjectOfType(Type type) {
			return Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c) && !c.IsDead);
		}
	}
}
