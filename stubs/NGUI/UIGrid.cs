// Stand-in for NGUI's UIGrid, UIScrollView and UIDragScrollView: a grid keeps its children in the order they were added, or by name when set to sort.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour {
	public enum Sorting { None, Alphabetic }

	const float cellWidth = 200f;	// NGUI's default cell, one row

	/// <summary>NGUI's inspector setting: None keeps the order added, Alphabetic orders by name.</summary>
	public Sorting sorting = Sorting.None;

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
	/// order: the order added, or by name when sorting (equal names keep the order added).
	/// </summary>
	public virtual void Reposition() {
		cells.RemoveAll(t => t == null || t.parent != transform);
		int i = 0;
		foreach (Transform t in sorting == Sorting.Alphabetic ? cells.OrderBy(c => c.name, StringComparer.Ordinal) : (IEnumerable<Transform>)cells) {
			if (t.gameObject.activeSelf) t.localPosition = new Vector3(cellWidth * i++, 0f, 0f);
		}
	}
}

public class UIScrollView : MonoBehaviour {
}

public class UIDragScrollView : MonoBehaviour {
	public UIScrollView scrollView;
}
