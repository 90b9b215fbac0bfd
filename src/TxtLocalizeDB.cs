/*
 * Picks a game language, stores it in PlayerPrefs on first run, and loads that language's text
 * table into a dictionary from string id to localized text.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class TxtLocalizeDB : MonoBehaviour
{
    public class TxtLocalizeInfo
    {
        public string id;
        public string txt;
    }
    public Dictionary<string, TxtLocalizeInfo> TxtLocalizeInfoDic = new Dictionary<string, TxtLocalizeInfo>();

    public void LoadStaticData()
    {
        JSONNode n = new JSONClass();

        // This runs only when no language has been saved yet: a Korean system language selects
        // Kor, and every other system language selects Eng.
        if(PlayerPrefs.HasKey("language") == false)
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                PlayerPrefs.SetInt("language", (int)GAME_LANGUAGE_TYPE.Kor);
            }
            else
            {
                PlayerPrefs.SetInt("language", (int)GAME_LANGUAGE_TYPE.Eng);
            }
        }

        // Any stored value other than Kor falls through to the English file.
        if (PlayerPrefs.GetInt("language") == (int)GAME_LANGUAGE_TYPE.Kor)
        {
            TextAsset textAsset = (TextAsset)Resources.Load("JSON/Txt_kor");
            n = JSONNode.Parse(textAsset.ToString());

            for (int i = 0; i < n.Count; i++)
            {
                TxtLocalizeInfo info = new TxtLocalizeInfo();
                info.id = n[i]["id"];
                info.txt = n[i]["txt"];

                TxtLocalizeInfoDic.Add(info.id, info);
            }
        }
        else
        {
            TextAsset textAsset = (TextAsset)Resources.Load("JSON/Txt_eng");
            n = JSONNode.Parse(textAsset.ToString());

            for (int i = 0; i < n.Count; i++)
            {
                TxtLocalizeInfo info = new TxtLocalizeInfo();
                // The English file uses term and definition as its keys where the Korean file uses
                // id and txt, so both files fill the same fields.
                info.id = n[i]["term"];
                info.txt = n[i]["definition"];

                TxtLocalizeInfoDic.Add(info.id, info);
            }
        }
    }
}
