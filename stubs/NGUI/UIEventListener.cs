// Stand-in for NGUI's input hooks: UIEventListener (per-object onClick/onPress) and UICamera (the global click hook).
using UnityEngine;

/// <summary>
/// Holds an object's button delegates; the host calls onPress(true), onPress(false), then onClick
/// for a tap on the object.
/// </summary>
public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	/// <summary>The listener on go, added if it has none.</summary>
	public static UIEventListener Get(GameObject go) {
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

/// <summary>
/// onClick hears every tap; isOverUI is set by the host: true for a button click, false for a tap
/// on a 3D object.
/// </summary>
public class UICamera : MonoBehaviour {
	public delegate void VoidDelegate(GameObject go);

	public static VoidDelegate onClick;

	public static bool isOverUI { get; set; }

	public static Camera mainCamera { get { return Camera.main; } }
}
