// The start: what the engine's host does for the game here. It loads the first scene, Init, runs
// frames and takes typed commands, one a line, from standard input:
//   click NAME        a tap on a button (onPress true, onPress false, onClick)
//   type NAME TEXT    sets the UIInput's value
//   tap NAME          a tap on a 3D object (the raycast hits it, then UICamera.onClick)
//   wait SECONDS      runs frames for that much game time
//   look              prints the scene, each active label's path and text, and any open popup
//   quit
// NAME is an object's name or path; where several active objects of one name lie side by side, the
// second and later are NAME#2, NAME#3. While a cover of the scene list is shown (the Login terms, a
// BlockingPanel), only what lies inside it or in an open popup box takes a tap. Scene loads, popups,
// opened URLs and the game's log lines are printed as they happen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class Host {

	string popup;

	public static void Main(string[] args) {
		Host host = new Host();
		host.Start();
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			host.Execute(line);
		}
	}

	public void Start() {
		Application.LoadLevel("Init");
		Frames(1);
	}

	public void Execute(string line) {
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		string command = words[0];
		string name = words.Length > 1 ? words[1] : "";
		try {
			if (command == "wait") {
				Frames((int)Math.Round(float.Parse(name, System.Globalization.CultureInfo.InvariantCulture) / Engine.FrameTime));
			}
			else if (command == "look") {
				Look();
			}
			else if (command == "click" || command == "type" || command == "tap") {
				GameObject go = Find(name);
				if (go == null) {
					Console.WriteLine("error: no active " + name);
					return;
				}
				if (Covered(go)) {
					Console.WriteLine("covered: " + name);
					return;
				}
				if (command == "type") go.GetComponent<UIInput>().value = words.Length > 2 ? words[2] : "";
				else if (command == "tap") Tap(go);
				else Click(go);
				Frames(1);
			}
			else {
				Console.WriteLine("error: unknown command " + command);
			}
		}
		catch (Exception e) {
			Console.WriteLine("exception: " + e);
		}
	}

	/// <summary>
	/// Each active object's name as the commands take it: of several with one name side by side
	/// (one parent), the second and later get "#2", "#3", in the order look lists them.
	/// </summary>
	static Dictionary<GameObject, string> Names() {
		Dictionary<GameObject, string> names = new Dictionary<GameObject, string>();
		Dictionary<(Transform, string), int> count = new Dictionary<(Transform, string), int>();
		foreach (GameObject go in Engine.AllObjects().Where(g => g.activeInHierarchy)) {
			int n = count.GetValueOrDefault((go.transform.parent, go.name)) + 1;
			count[(go.transform.parent, go.name)] = n;
			names[go] = n == 1 ? go.name : go.name + "#" + n;
		}
		return names;
	}

	/// <summary>
	/// The first active object whose path ends in NAME's parts, each a name or a NAME#N.
	/// </summary>
	static GameObject Find(string name) {
		Dictionary<GameObject, string> names = Names();
		string[] parts = name.Trim('/').Split('/');
		return names.Keys.FirstOrDefault(go => {
			Transform t = go.transform;
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent) {
				if (t == null || (parts[i] != t.name && parts[i] != names[t.gameObject])) return false;
			}
			return true;
		});
	}

	/// <summary>
	/// A shown cover catches the tap unless the object lies inside it or in an open popup box.
	/// </summary>
	static bool Covered(GameObject go) {
		PopupBoxCtrl box = (PopupBoxCtrl)UnityEngine.Object.FindObjectOfType(typeof(PopupBoxCtrl));
		return !(box != null && Inside(go, box.gameObject))
			&& Engine.AllObjects().Any(cover => cover.cover && cover.activeInHierarchy && !Inside(go, cover));
	}

	static bool Inside(GameObject go, GameObject outer) {
		for (Transform t = go.transform; t != null; t = t.parent) {
			if (t.gameObject == outer) return true;
		}
		return false;
	}

	/// <summary>
	/// A button with a disabled collider takes no tap.
	/// </summary>
	void Click(GameObject go) {
		Collider collider = (Collider)go.Existing(typeof(Collider));
		if (collider != null && !collider.enabled) {
			Console.WriteLine("disabled: " + go.name);
			return;
		}
		UIEventListener listener = (UIEventListener)go.Existing(typeof(UIEventListener));
		UICamera.isOverUI = true;
		if (listener != null && listener.onPress != null) listener.onPress(go, true);
		if (listener != null && listener.onPress != null) listener.onPress(go, false);
		if (UICamera.onClick != null) UICamera.onClick(go);
		if (listener != null && listener.onClick != null) listener.onClick(go);
	}

	void Tap(GameObject go) {
		UICamera.isOverUI = false;
		Input.tapped = go;
		if (UICamera.onClick != null) UICamera.onClick(go);
		Input.tapped = null;
	}

	void Frames(int count) {
		for (int i = 0; i < count; i++) {
			Engine.Frame();
			CheckPopup();
		}
	}

	/// <summary>
	/// Prints the popup's message when one opens.
	/// </summary>
	void CheckPopup() {
		string text = OpenPopup();
		if (text != null && text != popup) Console.WriteLine("popup: " + text);
		popup = text;
	}

	static string OpenPopup() {
		PopupBoxCtrl box = (PopupBoxCtrl)UnityEngine.Object.FindObjectOfType(typeof(PopupBoxCtrl));
		return box == null ? null : Plain(box.transform.Find("PopupBox/MsgLabel").GetComponent<UILabel>().text);
	}

	void Look() {
		Console.WriteLine("scene: " + Application.loadedLevelName);
		Dictionary<GameObject, string> names = Names();
		foreach (GameObject go in names.Keys) {
			UILabel label = (UILabel)go.Existing(typeof(UILabel));
			if (label != null && !string.IsNullOrEmpty(label.text)) Console.WriteLine("label " + PathOf(go.transform, names) + ": " + Plain(label.text));
		}
		string text = OpenPopup();
		if (text != null) Console.WriteLine("popup: " + text);
	}

	static string PathOf(Transform t, Dictionary<GameObject, string> names) {
		string name = names[t.gameObject];
		return t.parent == null ? name : PathOf(t.parent, names) + "/" + name;
	}

	/// <summary>
	/// A label's text without NGUI colour codes, on one line.
	/// </summary>
	static string Plain(string text) {
		return Regex.Replace(text ?? "", @"\[[0-9a-fA-F]{6}\]|\[-\]", "").Replace("\r", "").Replace("\n", " | ");
	}
}
