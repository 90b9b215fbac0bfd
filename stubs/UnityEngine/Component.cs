// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the message methods (Awake,
// Start, Update, OnDisable, OnDestroy) are called by name like Unity's, and Invoke, InvokeRepeating,
// CancelInvoke and StartCoroutine run on the simulated clock. A MonoBehaviour made with `new` is a
// plain data holder with no object.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Component : Object {

		internal GameObject gameObjectRef;
		internal List<string[]> values;	// the members the scene list sets, set again on each copy

		public GameObject gameObject { get { return gameObjectRef; } internal set { gameObjectRef = value; } }
		public Transform transform { get { return gameObjectRef.transform; } }
		public Animation animation { get { return gameObjectRef.animation; } }
		public Renderer renderer { get { return gameObjectRef.renderer; } }

		public T GetComponent<T>() where T : Component {
			return gameObjectRef.GetComponent<T>();
		}
	}

	public class Behaviour : Component {

		internal bool enabledFlag = true;

		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (!value && gameObject != null && gameObject.activeInHierarchy) Engine.Call(this, "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {

		internal bool awoken;
		internal bool started;

		public void Invoke(string methodName, float time) {
			Engine.Schedule(this, methodName, time, -1);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.Schedule(this, methodName, time, repeatRate);
		}

		public void CancelInvoke(string methodName) {
			Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine co = new Coroutine(this, routine);
			co.Step();
			if (!co.done) Engine.coroutines.Add(co);
			return co;
		}
	}

	/// <summary>
	/// A running coroutine: steps once a frame, waits for a yielded coroutine or download.
	/// </summary>
	public sealed class Coroutine {

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		internal void Step() {
			Coroutine waitCo = routine.Current as Coroutine;
			WWW waitWww = routine.Current as WWW;
			if ((waitCo != null && !waitCo.done) || (waitWww != null && !waitWww.isDone)) return;
			done = !routine.MoveNext();
		}
	}
}
