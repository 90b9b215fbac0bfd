using UnityEngine;

/// <summary>
/// Finds a named descendant of a UI root and returns its component; the buttons are found this way.
/// </summary>
public static class UIHelper {

	/// <summary>
	/// The first descendant called childName (inactive ones too when includeInactive), depth first.
	/// A child the scene doesn't hold comes from Transform.Find.
	/// </summary>
	public static T GetComponentInChildren<T>(GameObject root, string childName, bool includeInactive = false) where T : Component {
		Transform found = FindChild(root.transform, childName, includeInactive);
		if( found == null ){
			found = root.transform.Find(childName);
		}
		return found.GetComponent<T>();
	}

	static Transform FindChild(Transform parent, string childName, bool includeInactive){
		foreach( Transform child in parent ){
			if( !includeInactive && !child.gameObject.activeSelf ){
				continue;
			}
			if( child.name == childName ){
				return child;
			}
			Transform found = FindChild(child, childName, includeInactive);
			if( found != null ){
				return found;
			}
		}
		return null;
	}
}
