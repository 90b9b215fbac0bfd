/*
 * Bundles sit in one static dictionary: downloadAssetBundle, run as a coroutine, fetches through
 * WWW and stores the bundle, and getAssetBundle returns null until that download has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps downloaded asset bundles by url and version, so each is fetched once.
/// </summary>
public static class AssetBundleManager {

	private static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

	static string Key(string url, int version){
		// The version is appended to the url, so "b.unity3d" with version 3 gives "b.unity3d3".
		return url + version;
	}

	public static AssetBundle getAssetBundle(string url, int version){
		AssetBundle bundle;
		bundles.TryGetValue(Key(url, version), out bundle);
		return bundle;
	}

	public static IEnumerator downloadAssetBundle(string url, int version){
		if( bundles.ContainsKey(Key(url, version)) ){
			yield break;
		}
		WWW www = new WWW(url);
		yield return www;
		bundles[Key(url, version)] = www.assetBundle;
	}

	public static void Unload(string url, int version, bool allObjects){
		bundles.Remove(Key(url, version));
	}
}
