// Stand-in for NGUI's UIGrid, UIScrollView and UIDragScrollView: a grid keeps its children in the order they were added.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour {
	const float cellWidth = 200f;	// NGUI's default cell, one row

	readonly List<Transform> cells = new List<Transform>();

	/// <summary>Parents the child under the grid and puts it last (again, if it was in).</summary>
	public void AddChild(Transform trans) {
		trans.parent = transform;
		cells.Remove(trans);
		cells.Add(trans);
	}

	/// <summary>Takes the child out of the layout; like NGUI's, it stays parented.</summary>
	public bool RemoveChild(Transform t) {
		return cells.Remove(t);
	}

	/// <summary>
	/// Forgets children destroyed or moved elsewhere and lines the active ones up one cell apart, in
	/// order.
	/// </summary>
	public virtual void Reposition() {
		cells.RemoveAll(t => t == null || t.parent != transform);
		int i = 0;
		foreach (Transform t in cells) {
			if (t.gameObject.activeSelf) t.localPosition = new Vector3(cellWidth * i++, 0f, 0f);
		}
	}
}

public class UIScrollView : MonoBehaviour {
}

public class UIDragScrollView : MonoBehaviour {
	public UIScrollView scrollView;
}
