/*
 * Builds a table of background definitions from the JSON/BgDB text resource, where each array
 * entry gives an id, a prefab name and a run of numbered decorations. LoadStaticData fills
 * BgInfoDic under each id, and a repeated id makes Dictionary.Add throw.
 */
using UnityEngine;
using System.Collections.Generic;

using SimpleJSON;

public class BgDB
{
	public class DecoInfo
	{
		public string prefabName;
		public Vector3 pos;
	};

	public class BgInfo
	{
		public int id;
		public string prefabName;
		public List<DecoInfo> deco = new List<DecoInfo> ();
	};
	
	public Dictionary<int, BgInfo> BgInfoDic = new Dictionary<int, BgInfo>();

	public void LoadStaticData()
	{
		JSONNode N = new JSONClass();
		TextAsset txtFile = (TextAsset)Resources.Load("JSON/BgDB");
		N = SimpleJSON.JSONNode.Parse(txtFile.ToString());
				
		for(int i=0; i<N.Count; i++)
		{
			BgInfo bgInfo = new BgInfo ();
			bgInfo.id = N [i] ["id"].AsInt;
			bgInfo.prefabName = N [i] ["prefabName"];

			int deco_id = 0;
			// Decoration keys are numbered from 0 and read until the first missing or empty
			// deco{n}_Prefab. With deco0 and deco1 present and deco2 absent, two decorations load,
			// and a later deco3 is never reached.
			while(true)
			{
				string s = N [i] ["deco" + deco_id + "_Prefab"];
				if(s == null || s.Length == 0) break;
			
				DecoInfo decoInfo = new DecoInfo();
				decoInfo.prefabName = N [i] ["deco" + deco_id + "_Prefab"];
				decoInfo.pos = new Vector3(
					N [i] ["posX" + deco_id].AsFloat, 
					N [i] ["posY" + deco_id].AsFloat, 
					N [i] ["posZ" + deco_id].AsFloat );
				bgInfo.deco.Add(decoInfo);
				deco_id++;
			}

			BgInfoDic.Add(bgInfo.id, bgInfo );
		}
	}
}
