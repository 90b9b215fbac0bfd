// Stand-in for the engine's player loop: the scene list (Scenes.txt beside the binary) builds each
// scene's objects and the prefabs it describes, frames of 1/30 s run Start, Update, the invokes and
// coroutines, and destroyed objects go at the end of the frame. The host drives it; nothing here draws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	internal static class Engine {

		internal class Scheduled {
			internal MonoBehaviour target;
			internal string method;
			internal float due;
			internal float repeat;
		}

		internal const float FrameTime = 1f / 30f;

		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Scheduled> invokes = new List<Scheduled>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static float clock;	// scaled game time
		internal static string pendingLevel;

		static Dictionary<string, List<string>> scenes;
		static Dictionary<string, List<string>> prefabs;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// Every object of the loaded scene and the kept ones, parents before children.
		/// </summary>
		internal static IEnumerable<GameObject> AllObjects() {
			foreach (GameObject root in roots.ToArray()) {
				foreach (GameObject go in Tree(root)) yield return go;
			}
		}

		internal static IEnumerable<GameObject> Tree(GameObject go) {
			yield return go;
			foreach (Transform c in go.transform.children.ToArray()) {
				foreach (GameObject d in Tree(c.gameObject)) yield return d;
			}
		}

		internal static MethodInfo Method(Type type, string name) {
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
			}
			methods[(type, name)] = m;
			return m;
		}

		/// <summary>
		/// Calls a message method by name, private ones too; an exception in it is logged, as the
		/// engine does, and the frame goes on.
		/// </summary>
		internal static void Call(Component target, string name) {
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return;
			try {
				m.Invoke(target, null);
			}
			catch (TargetInvocationException e) {
				Console.WriteLine("exception: " + e.InnerException);
			}
		}

		internal static void Awake(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake");
		}

		internal static void AwakeActive(GameObject go) {
			foreach (GameObject g in Tree(go).ToArray()) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray()) Awake(c);
			}
		}

		internal static void Disable(GameObject go) {
			foreach (GameObject g in Tree(go).ToArray()) {
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) {
					if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
				}
			}
		}

		/// <summary>
		/// Public array, List and string fields start empty, as the serializer leaves them.
		/// </summary>
		internal static void ClearSerializedFields(Component c) {
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(string)) f.SetValue(c, "");
				else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
		}

		internal static GameObject Clone(GameObject original, Transform parent) {
			GameObject copy = new GameObject(original.name);
			copy.activeSelfFlag = original.activeSelfFlag;
			copy.tagName = original.tagName;
			copy.only = original.only;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.localEulerAngles = original.transform.localEulerAngles;
			if (parent != null) copy.transform.parent = parent;
			foreach (Component c in original.components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = copy;
				ClearSerializedFields(n);
				copy.components.Add(n);
				n.values = c.values;
				if (c.values != null) foreach (string[] v in c.values) Assign(n, v[0], v[1]);
			}
			foreach (Transform child in original.transform.children) Clone(child.gameObject, copy.transform);
			return copy;
		}

		internal static void DestroyNow(Object obj) {
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = obj as Component;
				if ((object)c == null || c.destroyed) return;
				if (c.gameObject.activeInHierarchy && !(c is Transform)) Gone(c);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			if (go.destroyed) return;
			if (go.activeInHierarchy) Disable(go);
			foreach (GameObject g in Tree(go).ToArray()) {
				foreach (Component c in g.components) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken) Call(mb, "OnDestroy");
					c.destroyed = true;
				}
				g.destroyed = true;
				invokes.RemoveAll(i => i.target.gameObject == g);
				coroutines.RemoveAll(co => co.owner.gameObject == g);
			}
			if (go.transform.parentTrans != null) go.transform.parentTrans.children.Remove(go.transform);
			roots.Remove(go);
		}

		static void Gone(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || !mb.awoken) return;
			if (mb.enabled) Call(mb, "OnDisable");
			Call(mb, "OnDestroy");
			invokes.RemoveAll(i => i.target == mb);
		}

		internal static void Schedule(MonoBehaviour target, string method, float time, float repeat) {
			invokes.Add(new Scheduled { target = target, method = method, due = clock + time, repeat = repeat });
		}

		/// <summary>
		/// One frame: a pending scene load, Start of new components, Update, due invokes,
		/// coroutines, then the destroyed objects go.
		/// </summary>
		internal static void Frame() {
			if (pendingLevel != null) LoadNow();
			foreach (MonoBehaviour mb in Behaviours().Where(b => b.awoken && !b.started).ToArray()) {
				if (mb.IsDead || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				mb.started = true;
				Call(mb, "Start");
			}
			foreach (MonoBehaviour mb in Behaviours().Where(b => b.started).ToArray()) {
				if (!mb.IsDead && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");
			}
			clock += Time.deltaTime;
			foreach (Scheduled s in invokes.Where(i => i.due <= clock).OrderBy(i => i.due).ToArray()) {
				if (!invokes.Contains(s)) continue;
				if (s.repeat >= 0) s.due += Math.Max(s.repeat, FrameTime);
				else invokes.Remove(s);
				if (!s.target.IsDead) Call(s.target, s.method);
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.owner.IsDead) { coroutines.Remove(co); continue; }
				co.Step();
				if (co.done) coroutines.Remove(co);
			}
			EndFrame();
		}

		internal static void EndFrame() {
			while (destroyQueue.Count > 0) {
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
			if (pendingLevel != null) LoadNow();
		}

		static IEnumerable<MonoBehaviour> Behaviours() {
			return AllObjects().SelectMany(g => g.components).OfType<MonoBehaviour>();
		}

		/// <summary>
		/// Destroys every object not kept by DontDestroyOnLoad, then builds the scene's objects
		/// from the scene list and wakes the active ones.
		/// </summary>
		static void LoadNow() {
			string level = pendingLevel;
			pendingLevel = null;
			if (scenes == null) ReadScenes();
			if (!scenes.ContainsKey(level)) {
				Console.WriteLine("error: no scene " + level + " in the scene list");
				return;
			}
			foreach (GameObject root in roots.ToArray()) {
				if (!root.keep) DestroyNow(root);
			}
			Application.level = level;
			List<GameObject> made = Build(scenes[level], MakePath);
			Console.WriteLine("scene: " + level);
			foreach (GameObject go in made) {
				if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) Awake(c);
			}
		}

		/// <summary>
		/// The prefab that the scene list describes at this Resources path, built anew, or null.
		/// </summary>
		internal static GameObject Prefab(string path) {
			if (scenes == null) ReadScenes();
			List<string> lines;
			if (!prefabs.TryGetValue(path, out lines)) return null;
			GameObject root = new GameObject(Path.GetFileName(path), true);
			Build(lines, p => p.Contains('/') ? root.transform.Find(p.Substring(p.IndexOf('/') + 1)).gameObject : root);
			return root;
		}

		/// <summary>
		/// Makes the objects of a scene's or prefab's lines, their components, flags and values (set
		/// once every object is made, so a reference may name one listed later).
		/// </summary>
		static List<GameObject> Build(List<string> lines, Func<string, GameObject> makePath) {
			List<GameObject> made = new List<GameObject>();
			List<Action> assignments = new List<Action>();
			foreach (string line in lines) {
				List<string> words = Words(line);
				GameObject go = makePath(words[0]);
				made.Add(go);
				Component last = null;
				foreach (string word in words.Skip(1)) {
					if (word == "inactive") go.activeSelfFlag = false;
					else if (word == "cover") go.cover = true;
					else if (word == "only") go.only = true;
					else if (word.StartsWith("tag=")) go.tagName = word.Substring(4);
					else if (word.Contains('=')) {
						Component c = last;
						string[] v = word.Split('=', 2);
						c.values = c.values ?? new List<string[]>();
						c.values.Add(v);
						assignments.Add(() => Assign(c, v[0], v[1]));
					}
					else {
						Type type = typeof(Engine).Assembly.GetType(word);
						if (type == null) throw new InvalidOperationException("Scenes.txt: no component " + word);
						last = (Component)Activator.CreateInstance(type);
						last.gameObject = go;
						ClearSerializedFields(last);
						go.components.Add(last);
					}
				}
			}
			foreach (Action assign in assignments) assign();
			return made;
		}

		/// <summary>
		/// A line's path (in double quotes where a name holds a space), then its other words.
		/// </summary>
		static List<string> Words(string line) {
			List<string> words = new List<string>();
			if (line.StartsWith("\"")) {
				int end = line.IndexOf('"', 1);
				words.Add(line.Substring(1, end - 1));
				line = line.Substring(end + 1);
			}
			words.AddRange(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
			return words;
		}

		/// <summary>
		/// Sets a field or property as the scene or prefab held it: a GameObject by its path in the
		/// scene, an enum by name, a number or flag from its text.
		/// </summary>
		static void Assign(Component c, string member, string text) {
			FieldInfo f = c.GetType().GetField(member);
			PropertyInfo p = c.GetType().GetProperty(member);
			if (f == null && p == null) throw new InvalidOperationException("Scenes.txt: no member " + member + " on " + c.GetType());
			Type type = f != null ? f.FieldType : p.PropertyType;
			object value = type == typeof(GameObject) ? MakePath(text)
				: type.IsEnum ? Enum.Parse(type, text)
				: Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			if (f != null) f.SetValue(c, value);
			else p.SetValue(c, value);
		}

		static GameObject MakePath(string path) {
			Transform parent = null;
			GameObject go = null;
			foreach (string part in path.Split('/')) {
				IEnumerable<GameObject> level = parent == null ? roots.Where(r => !r.keep) : parent.children.Select(c => c.gameObject);
				go = level.FirstOrDefault(g => g.name == part && !g.destroyed);
				if (go == null) {
					go = new GameObject(part);
					if (parent != null) go.transform.parent = parent;
				}
				parent = go.transform;
			}
			return go;
		}

		/// <summary>
		/// Scenes.txt: "scene NAME" starts a scene, "prefab PATH" what Resources.Load gives for that
		/// path (its lines' paths start at the prefab's root). Each following line is an object path,
		/// then its components by type name, each followed by its values as "member=value";
		/// "inactive", "tag=T", "cover" (in front of the rest: while shown, it catches the taps on
		/// all that lies outside it) and "only" (holds only the components listed). '#' starts a comment.
		/// </summary>
		static void ReadScenes() {
			scenes = new Dictionary<string, List<string>>();
			prefabs = new Dictionary<string, List<string>>();
			List<string> cur = null;
			foreach (string raw in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Scenes.txt"))) {
				string line = raw.Split('#')[0].Trim();
				if (line.Length == 0) continue;
				if (line.StartsWith("scene ")) scenes[line.Substring(6).Trim()] = cur = new List<string>();
				else if (line.StartsWith("prefab ")) prefabs[line.Substring(7).Trim()] = cur = new List<string>();
				else cur.Add(line);
			}
		}
	}
}
